#!/usr/bin/env bash
# Starts the SQL Server stand-in (not SQL Server) and the MariaDB that does its work: MariaDB in a
# private data folder (.run/ at the project root) on a free loopback port, db/ loaded anew into
# database dbo, then the stand-in on a free loopback port. Writes the connection string that the
# tests and the example read to .run/connection.txt. stop.sh stops both.
set -eu
root=$(cd "$(dirname "$0")/../.." && pwd)
run="$root/.run"
mkdir -p "$run"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v mariadbd >/dev/null || need="$need mariadb-server"
if [ -n "$need" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
bash "$root/stubs/SqlServer/stop.sh" 2>/dev/null || true
dotnet build "$root/stubs/SqlServer/SqlServerStandIn.csproj" -nologo -v q >"$run/build.log" || { cat "$run/build.log"; exit 1; }

free_port() {
    while :; do
        p=$((20000 + RANDOM % 20000))
        (echo >"/dev/tcp/127.0.0.1/$p") 2>/dev/null || { echo "$p"; return; }
    done
}
me=$(id -un)
port=$(free_port)
cat >"$run/my.cnf" <<EOF
[mariadbd]
datadir=$run/mariadb
socket=$run/mariadb.sock
pid-file=$run/mariadb.pid
log-error=$run/mariadb.err
port=$port
bind-address=127.0.0.1
skip-name-resolve
lower_case_table_names=1
character-set-server=utf8mb4
collation-server=utf8mb4_general_ci
EOF
if [ ! -d "$run/mariadb/mysql" ]; then
    mariadb-install-db --defaults-file="$run/my.cnf" --user="$me" --auth-root-authentication-method=socket \
        --auth-root-socket-user="$me" >"$run/install.log" 2>&1 || { cat "$run/install.log"; exit 1; }
fi
mariadbd --defaults-file="$run/my.cnf" --user="$me" >/dev/null 2>&1 &
sql() { mariadb --socket="$run/mariadb.sock" -u "$me" "$@"; }
for _ in $(seq 120); do
    sql -e "SELECT 1" >/dev/null 2>&1 && break
    sleep 0.5
done
sql -e "DROP DATABASE IF EXISTS dbo; CREATE DATABASE dbo CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'dal'@'127.0.0.1' IDENTIFIED BY 'dal-stand-in';
GRANT ALL ON dbo.* TO 'dal'@'127.0.0.1';"
for f in "$root"/db/*.sql; do
    [ -e "$f" ] && sql dbo <"$f"
done

rm -f "$run/standin.port"
mono "$root/stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe" 0 "$port" "$run/standin.port" >"$run/standin.log" 2>&1 &
echo $! >"$run/standin.pid"
for _ in $(seq 100); do
    [ -s "$run/standin.port" ] && break
    sleep 0.2
done
[ -s "$run/standin.port" ] || { cat "$run/standin.log"; exit 1; }
echo "Data Source=127.0.0.1,$(cat "$run/standin.port");Initial Catalog=dbo;User ID=dal;Password=dal-stand-in" >"$run/connection.txt"
cat "$run/connection.txt"
