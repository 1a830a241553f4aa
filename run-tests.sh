#!/usr/bin/env bash
# The test command: builds the library and its tests, starts (installing them where missing)
# MariaDB and the SQL Server stand-in (stubs/SqlServer), runs the xunit tests under Mono
# with the connection string in DAL_CONNECTION_STRING, stops what it started, and ends with the
# line "N passed, N failed".
set -u
cd "$(dirname "$0")"
dotnet build tests/DAL.Tests.csproj -nologo -v q || exit 1
trap 'bash stubs/SqlServer/stop.sh' EXIT
bash stubs/SqlServer/start.sh >/dev/null || exit 1
export DAL_CONNECTION_STRING
DAL_CONNECTION_STRING=$(cat .run/connection.txt)

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=tests/bin/Debug/net48
rm -f "$out/results.xml"
(cd "$out" && MONO_IOMAP=all mono "$runner" DAL.Tests.dll -xml results.xml)
rc=$?

summary=$(grep -o '<assembly [^>]*' "$out/results.xml" 2>/dev/null)
count() { printf '%s' "$summary" | sed -n "s/.* $1=\"\([0-9]*\)\".*/\1/p"; }
passed=$(count passed); failed=$(count failed); errors=$(count errors)
[ -z "$passed" ] && { passed=0; failed=1; }
failed=$(( ${failed:-0} + ${errors:-0} ))
[ "$rc" -ne 0 ] && [ "$failed" -eq 0 ] && failed=1
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
