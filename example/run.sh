#!/usr/bin/env bash
# Starts MariaDB and the SQL Server stand-in (stubs/SqlServer), runs the example under Mono with
# the connection string that the start script wrote, and stops them again.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/example/Example.csproj" -nologo -v q >/dev/null || exit 1
trap 'bash "$root/stubs/SqlServer/stop.sh"' EXIT
bash "$root/stubs/SqlServer/start.sh" >/dev/null || exit 1
export DAL_CONNECTION_STRING
DAL_CONNECTION_STRING=$(cat "$root/.run/connection.txt")
cd "$root/example/bin/Debug/net48" && MONO_IOMAP=all mono Example.exe
