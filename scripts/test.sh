#!/usr/bin/env bash
# Builds every part, loads the schema into a fresh test database and runs every test project.
# HR_TEST_DB names another database than hrpayroll_test (the test configs are pointed at it).
set -euo pipefail
cd "$(dirname "$0")/.."
DB="${HR_TEST_DB:-hrpayroll_test}"
scripts/db.sh "$DB"
status=0
for project in tests/*/*.Tests.csproj; do
  dotnet build -nologo -v q "$project"
  [ "$DB" = hrpayroll_test ] || sed -i "s/Database=hrpayroll_test;/Database=$DB;/" "$(dirname "$project")"/bin/Debug/net48/*.dll.config
  dotnet test -nologo --no-build "$project" || status=1
done
exit $status
