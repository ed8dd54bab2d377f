#!/usr/bin/env bash
# Starts PostgreSQL on this machine and loads db/*.sql, in name order, into a new database.
# Usage: scripts/db.sh [database]   (default: hrpayroll; the role hrpayroll/hrpayroll owns it)
set -euo pipefail
cd "$(dirname "$0")/.."
DB="${1:-hrpayroll}"
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -q -h 127.0.0.1; do sleep 1; done
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }
psql_admin "-c \"DO \\\$\\\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'hrpayroll') THEN CREATE ROLE hrpayroll LOGIN PASSWORD 'hrpayroll'; END IF; END\\\$\\\$;\""
psql_admin "-c 'DROP DATABASE IF EXISTS $DB WITH (FORCE)' -c 'CREATE DATABASE $DB OWNER hrpayroll'"
for f in db/*.sql; do
  PGPASSWORD=hrpayroll psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U hrpayroll -d "$DB" -f "$f"
done
