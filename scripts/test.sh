#!/usr/bin/env bash
# Builds every part, loads the schema into a fresh test database and runs every test project.
# HR_TEST_DB names another database than hrpayroll_test (the test configs are pointed at it).
# Ends with one line: N passed, N failed.
set -euo pipefail
cd "$(dirname "$0")/.."
DB="${HR_TEST_DB:-hrpayroll_test}"
scripts/db.sh "$DB"
status=0 passed=0 failed=0
for project in tests/*/*.Tests.csproj; do
  dotnet build -nologo -v q "$project"
  [ "$DB" = hrpayroll_test ] || sed -i "s/Database=hrpayroll_test;/Database=$DB;/" "$(dirname "$project")"/bin/Debug/net48/*.dll.config
  log="$(dirname "$project")/test.log"
  dotnet test -nologo --no-build "$project" | tee "$log" || status=1
  summary="$(grep -E 'Failed: +[0-9]+, Passed: +[0-9]+' "$log" | tail -1)"
  passed=$((passed + $(echo "$summary" | sed -E 's/.*Passed: +([0-9]+).*/\1/;t;s/.*/0/')))
  failed=$((failed + $(echo "$summary" | sed -E 's/.*Failed: +([0-9]+).*/\1/;t;s/.*/0/')))
done
echo "$passed passed, $failed failed"
exit $status
