#!/usr/bin/env bash
# Builds the web site, loads the schema into a fresh database hrpayroll and serves the site with
# mono-fastcgi-server4 behind nginx on http://127.0.0.1:8080/ in the background. A running instance is stopped first.
# Logs and pid files go to the run folder (HR_RUN_DIR, default /tmp/hrpayroll-site).
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT="$(pwd)"
RUN="${HR_RUN_DIR:-/tmp/hrpayroll-site}"
mkdir -p "$RUN"

# Stop a previous instance.
if [ -f "$RUN/nginx.pid" ]; then
  nginx -p "$RUN/" -c "$ROOT/scripts/nginx.conf" -s stop 2>/dev/null || true
  rm -f "$RUN/nginx.pid"
fi
if [ -f "$RUN/fastcgi.pid" ]; then
  pid="$(cat "$RUN/fastcgi.pid")"
  kill "$pid" 2>/dev/null || true
  for _ in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
  rm -f "$RUN/fastcgi.pid"
fi

dotnet build -nologo -v q 002_DaldaNex/DaldaNex.csproj
scripts/db.sh hrpayroll

cd 002_DaldaNex
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$ROOT/002_DaldaNex" /socket=tcp:127.0.0.1:9000 \
  /loglevels=Standard /logfile="$RUN/fastcgi.log" > "$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
cd "$ROOT"
nginx -p "$RUN/" -c "$ROOT/scripts/nginx.conf"

# Wait until the log on page answers (the first request compiles the pages).
for _ in $(seq 1 60); do
  if curl -fsS -o /dev/null http://127.0.0.1:8080/LogOnNew.aspx; then
    echo "Site running on http://127.0.0.1:8080/"
    exit 0
  fi
  sleep 2
done
echo "The site did not answer; see $RUN/fastcgi.out and $RUN/nginx-error.log" >&2
exit 1
