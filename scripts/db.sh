#!/usr/bin/env bash
# Starts a private MariaDB on 127.0.0.1:3307 with its data under $RUN_DIR/mariadb (stopping the one a
# previous run left); on the first start it creates the database and user snomtastic and loads the schema
# and seed rows from solnetro.snomtastic.data/sql/ (delete $RUN_DIR/mariadb to start again from them).
# The programs connect with: Server=127.0.0.1;Port=3307;Database=snomtastic;User ID=snomtastic;Password=snomtastic
set -euo pipefail
cd "$(dirname "$0")/.."
DIR="${RUN_DIR:-$PWD/.run}/mariadb"
SOCK="$DIR/mysqld.sock"
mkdir -p "$DIR"

if [ -f "$DIR/mysqld.pid" ] && kill -0 "$(cat "$DIR/mysqld.pid")" 2>/dev/null; then
  mariadb-admin --no-defaults --socket="$SOCK" -uroot shutdown 2> /dev/null || true
fi
if [ ! -d "$DIR/data/mysql" ]; then
  mariadb-install-db --no-defaults --datadir="$DIR/data" --user="$(id -un)" --auth-root-authentication-method=normal \
    --skip-test-db > "$DIR/install.log" 2>&1
fi
setsid mariadbd --no-defaults --datadir="$DIR/data" --socket="$SOCK" --pid-file="$DIR/mysqld.pid" \
  --log-error="$DIR/error.log" --bind-address=127.0.0.1 --port=3307 --skip-name-resolve --user="$(id -un)" \
  --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci < /dev/null > /dev/null 2>&1 &

for _ in $(seq 60); do
  mariadb-admin --no-defaults --socket="$SOCK" -uroot ping > /dev/null 2>&1 && break
  sleep 1
done
sql() { mariadb --no-defaults --socket="$SOCK" -uroot "$@"; }
[ -d "$DIR/data/snomtastic" ] && { echo "MariaDB on 127.0.0.1:3307, database snomtastic kept"; exit 0; }
sql <<'SQL'
CREATE DATABASE snomtastic;
CREATE USER 'snomtastic'@'127.0.0.1' IDENTIFIED BY 'snomtastic';
GRANT ALL ON snomtastic.* TO 'snomtastic'@'127.0.0.1';
SQL
sql snomtastic < solnetro.snomtastic.data/sql/schema.sql
sql snomtastic < solnetro.snomtastic.data/sql/seed.sql
echo "MariaDB on 127.0.0.1:3307, database snomtastic loaded"
