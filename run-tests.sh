#!/usr/bin/env bash
# The test command: installs what a fresh Debian machine lacks, builds the library and its tests,
# runs the xunit tests under Mono, and ends with the line "N passed, N failed".
set -u
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
if [ -n "$need" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null || exit 1
fi
dotnet build tests/DAL.Tests.csproj -nologo -v q || exit 1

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
