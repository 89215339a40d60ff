#!/usr/bin/env bash
# Starts the phone stand-in (stubs/phone/phone.py, stopping the one a previous run left): HTTPS on 127.0.0.1:443
# with a self-signed certificate made once under $RUN_DIR/phone, checking the user http_user (seeded "admin") and
# the password below, which is stored into AppConfig http_pass encrypted by the application's own code. Each request
# the phone gets is logged to $RUN_DIR/phone-requests.log.
set -euo pipefail
cd "$(dirname "$0")/.."
RUN_DIR="${RUN_DIR:-$PWD/.run}"
DIR="$RUN_DIR/phone"
HTTP_PASS='Phone-Passw0rd'
mkdir -p "$DIR"

pid=$(cat "$DIR/phone.pid" 2> /dev/null || true)
if [ -n "$pid" ] && kill "$pid" 2> /dev/null; then
  while kill -0 "$pid" 2> /dev/null; do sleep 0.2; done
fi
if [ ! -f "$DIR/cert.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=127.0.0.1 \
    -keyout "$DIR/key.pem" -out "$DIR/cert.pem" 2> /dev/null
fi
SECRET_http_pass="$HTTP_PASS" csharp -r:solnetro.snomtastic/phone/bin/solnetro.snomtastic.data.dll scripts/secrets.cs

setsid python3 stubs/phone/phone.py "$DIR/cert.pem" "$DIR/key.pem" "$RUN_DIR/phone-requests.log" \
  "$(mariadb --no-defaults --socket="$RUN_DIR/mariadb/mysqld.sock" -uroot -N snomtastic \
     -e "SELECT Value FROM AppConfigs WHERE Name = 'http_user'")" "$HTTP_PASS" < /dev/null > "$DIR/phone.log" 2>&1 &
echo $! > "$DIR/phone.pid"
for _ in $(seq 30); do
  kill -0 "$(cat "$DIR/phone.pid")" 2>/dev/null || { cat "$DIR/phone.log"; exit 1; }
  curl -sk -o /dev/null https://127.0.0.1/ && break
  sleep 0.5
done
echo "Phone stand-in on https://127.0.0.1:443, requests logged to $RUN_DIR/phone-requests.log"
