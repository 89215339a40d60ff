#!/usr/bin/env bash
# Starts the web host (stopping the one a previous run left): Debian's fastcgi-mono-server4 on 127.0.0.1:9000
# serving the ASP.NET applications in APPS, behind nginx on 127.0.0.1:8080 (AppConfig siteRoot), which also serves
# /firmware/ as static files from $RUN_DIR/firmware/. State and logs under $RUN_DIR/web.
# A loop (its process group in fastcgi-loop.pid) starts fastcgi-mono-server4 again whenever it ends: Mono's directory
# client can bring it down when the garbage collector finalizes a connection. fastcgi.log keeps what each run printed.
set -euo pipefail
cd "$(dirname "$0")/.."
RUN_DIR="${RUN_DIR:-$PWD/.run}"
DIR="$RUN_DIR/web"
APPS="/phone:$PWD/solnetro.snomtastic/phone,/admin:$PWD/solnetro.snomtastic.admin"
export MONO_IOMAP=all
mkdir -p "$DIR" "$RUN_DIR/firmware"

# Each is stopped with its process group: the loop with its server, a server started before the loop, nginx.
for p in fastcgi-loop fastcgi nginx; do
  pid=$(cat "$DIR/$p.pid" 2> /dev/null || true)
  if [ -n "$pid" ] && kill -- "-$pid" 2> /dev/null; then
    while kill -0 -- "-$pid" 2> /dev/null; do sleep 0.2; done
  fi
done

set -m
(
  set +e
  cd "$DIR"  # where Mono writes its mono_crash.*.json
  while :; do
    fastcgi-mono-server4 --applications="$APPS" --socket=tcp:127.0.0.1:9000 &
    echo $! > "$DIR/fastcgi.pid"
    wait $!
    echo "fastcgi-mono-server4 ended with exit code $? at $(date '+%F %T'); starting it again"
    sleep 1
  done
) < /dev/null > "$DIR/fastcgi.log" 2>&1 &
echo $! > "$DIR/fastcgi-loop.pid"
set +m

cat > "$DIR/nginx.conf" <<CONF
pid $DIR/nginx.pid;
error_log $DIR/error.log;
events {}
http {
  access_log $DIR/access.log;
  client_body_temp_path $DIR/body;
  fastcgi_temp_path $DIR/fastcgi;
  proxy_temp_path $DIR/proxy;
  scgi_temp_path $DIR/scgi;
  uwsgi_temp_path $DIR/uwsgi;
  include /etc/nginx/mime.types;
  server {
    listen 127.0.0.1:8080;
    location /firmware/ { alias $RUN_DIR/firmware/; }
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -p "$DIR" -c "$DIR/nginx.conf"

# The first request compiles the pages.
for _ in $(seq 120); do
  [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/phone/phone.aspx)" = 200 ] && break
  sleep 1
done
echo "Web host on 127.0.0.1:8080 (fastcgi-mono-server4 on 127.0.0.1:9000): $APPS"
