#!/usr/bin/env bash
# Starts the tray program (solnetro.snomtastic.systray) for a directory user (default alice), against what scripts/start.sh runs.
# It needs a display; with none: xvfb-run -a bash scripts/tray.sh [user]
# First it writes the tray's settings into Mono's registry (files under ~/.mono/registry and /etc/mono/registry):
# under the machine key UserServiceURL (the phone site) and ValidateInterval (seconds, TRAY_INTERVAL, default 60);
# under the user key UserName (the user's UPN) and UserSID (read from the directory), which stand in for the
# Windows sign-in that Mono lacks. UCCAPI_CALLER=sip:bob@example.test makes the UCC API stand-in raise an incoming
# instant-messaging session from that caller 5 s after the tray starts.
set -euo pipefail
cd "$(dirname "$0")/.."
user="${1:-alice}"
sid=$(samba-tool user show "$user" -s "${RUN_DIR:-$PWD/.run}/samba/etc/smb.conf" --attributes=objectSid | sed -n 's/^objectSid: //p')
csharp -e "Microsoft.Win32.RegistryKey m = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"Software\SOLNETRO\Snomtastic\");
m.SetValue(\"UserServiceURL\", \"http://127.0.0.1:8080/phone/\");
m.SetValue(\"ValidateInterval\", \"${TRAY_INTERVAL:-60}\");
Microsoft.Win32.RegistryKey u = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\SOLNETRO\Snomtastic\");
u.SetValue(\"UserName\", \"$user@example.test\");
u.SetValue(\"UserSID\", \"$sid\");"
exec mono solnetro.snomtastic.systray/bin/Debug/solnetro.snomtastic.systray.exe
