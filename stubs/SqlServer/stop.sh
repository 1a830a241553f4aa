#!/usr/bin/env bash
# Stops the SQL Server stand-in and the MariaDB that start.sh started.
run="$(cd "$(dirname "$0")/../.." && pwd)/.run"
[ -s "$run/standin.pid" ] && kill "$(cat "$run/standin.pid")" 2>/dev/null
rm -f "$run/standin.pid" "$run/connection.txt"
if [ -s "$run/mariadb.pid" ]; then
    pid=$(cat "$run/mariadb.pid")
    kill "$pid" 2>/dev/null
    for _ in $(seq 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
fi
exit 0
