#!/usr/bin/env bash
# Starts Active Directory (stopping the one a previous run left): a Samba AD DC, realm EXAMPLE.TEST, domain EXAMPLE,
# serving LDAP only on 127.0.0.1:389, with its state under $RUN_DIR/samba. When that folder is new the domain is
# provisioned with the users alice, bob and carol (disabled), passwords Alice-Passw0rd, Bob-Passw0rd, Carol-Passw0rd
# (userPrincipalName alice@example.test ...). The Administrator's password is stored into AppConfig adPassword,
# encrypted by the application's own code; adRoot, adLogin and adFilter are seeded by
# solnetro.snomtastic.data/sql/seed.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
DIR="${RUN_DIR:-$PWD/.run}/samba"
CONF="$DIR/etc/smb.conf"
ADMIN_PASS='Adm1n-Passw0rd'

pid=$(cat "$DIR/samba.pid" 2> /dev/null || true)
if [ -n "$pid" ] && kill "$pid" 2> /dev/null; then
  while kill -0 "$pid" 2> /dev/null; do sleep 0.2; done
fi
if [ ! -f "$DIR/provisioned" ]; then
  rm -rf "$DIR"
  mkdir -p "$DIR"
  samba-tool domain provision --targetdir="$DIR" --realm=EXAMPLE.TEST --domain=EXAMPLE --server-role=dc \
    --dns-backend=NONE --adminpass="$ADMIN_PASS" --host-ip=127.0.0.1 --option="interfaces=lo" \
    --option="bind interfaces only=yes" > "$DIR/provision.log" 2>&1
  sed -i '/^\[global\]/a\\tldap server require strong auth = no' "$CONF"
  for user in alice bob carol; do
    samba-tool user create "$user" "${user^}-Passw0rd" -s "$CONF" >> "$DIR/provision.log"
  done
  samba-tool user disable carol -s "$CONF" >> "$DIR/provision.log"
  touch "$DIR/provisioned"
fi
setsid samba -s "$CONF" -i --option="server services=ldap" --option="pid directory=$DIR" \
  < /dev/null > "$DIR/samba.log" 2>&1 &
# The first start makes the LDAP server's TLS keys, which takes a while.
for _ in $(seq 120); do
  (exec 3<> /dev/tcp/127.0.0.1/389) 2> /dev/null && break
  sleep 1
done
SECRET_adPassword="$ADMIN_PASS" csharp -r:solnetro.snomtastic/phone/bin/solnetro.snomtastic.data.dll scripts/secrets.cs
echo "Samba AD DC (EXAMPLE.TEST) LDAP on 127.0.0.1:389"
