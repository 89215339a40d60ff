#!/usr/bin/env python3
"""Stand-in for an IP desk phone's HTTPS command interface (a device, which cannot be had here).

Serves HTTPS on 127.0.0.1:443 with the given certificate. A request must carry HTTP basic credentials equal to
the phone's admin user and password (AppConfig http_user and the plain http_pass); it gets 200, else 401 with a
Basic challenge. Each request is appended to the log file as one line, "<status> <path>", so that the re-register,
reboot and reset commands and the tray's off-hook request can be seen arriving.

Usage: phone.py CERT_FILE KEY_FILE LOG_FILE USER PASSWORD
"""
import base64
import ssl
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

cert, key, log, user, password = sys.argv[1:6]
expected = "Basic " + base64.b64encode(f"{user}:{password}".encode()).decode()


class Phone(BaseHTTPRequestHandler):
    def do_GET(self):
        status = 200 if self.headers.get("Authorization") == expected else 401
        with open(log, "a") as f:
            f.write(f"{status} {self.path}\n")
        self.send_response(status)
        if status == 401:
            self.send_header("WWW-Authenticate", 'Basic realm="phone"')
        self.send_header("Content-Length", "0")
        self.end_headers()

    do_POST = do_GET


server = ThreadingHTTPServer(("127.0.0.1", 443), Phone)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(cert, key)
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
