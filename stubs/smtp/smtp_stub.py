#!/usr/bin/env python3
"""Stand-in for an SMTP server: a small SMTP receiver (EHLO/HELO, AUTH accepted, MAIL, RCPT, DATA,
RSET, NOOP, QUIT) that stores each message it receives as one .eml file in a folder, with the
envelope sender and recipients as X-Envelope-From / X-Envelope-To header lines on top.

usage: smtp_stub.py [--host 127.0.0.1] [--port 2525] [--dir /tmp/pwsync-smtp]
"""
import argparse
import os
import socketserver
import time


class Handler(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode())
        self.wfile.flush()

    def handle(self):
        self.reply("220 localhost SMTP stand-in ready")
        sender, rcpts = "", []
        while True:
            raw = self.rfile.readline()
            if not raw:
                return
            line = raw.decode("utf-8", "replace").rstrip("\r\n")
            cmd = line[:4].upper()
            if cmd == "EHLO":
                self.reply("250-localhost")
                self.reply("250-AUTH PLAIN LOGIN")
                self.reply("250 8BITMIME")
            elif cmd == "HELO":
                self.reply("250 localhost")
            elif cmd == "AUTH":
                parts = line.split()
                if len(parts) == 2 and parts[1].upper() == "LOGIN":
                    self.reply("334 VXNlcm5hbWU6")
                    self.rfile.readline()
                    self.reply("334 UGFzc3dvcmQ6")
                    self.rfile.readline()
                elif len(parts) == 2:
                    self.reply("334 ")
                    self.rfile.readline()
                self.reply("235 Authentication succeeded")
            elif cmd == "MAIL":
                sender, rcpts = line.split(":", 1)[1].strip(), []
                self.reply("250 OK")
            elif cmd == "RCPT":
                rcpts.append(line.split(":", 1)[1].strip())
                self.reply("250 OK")
            elif cmd == "DATA":
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                data = []
                while True:
                    l = self.rfile.readline()
                    if not l or l.rstrip(b"\r\n") == b".":
                        break
                    data.append(l[1:] if l.startswith(b"..") else l)
                self.store(sender, rcpts, b"".join(data))
                self.reply("250 OK stored")
            elif cmd == "RSET":
                sender, rcpts = "", []
                self.reply("250 OK")
            elif cmd == "QUIT":
                self.reply("221 Bye")
                return
            else:
                self.reply("250 OK")

    def store(self, sender, rcpts, body):
        name = "%d-%d.eml" % (time.time_ns(), os.getpid())
        tmp = os.path.join(self.server.folder, name + ".tmp")
        with open(tmp, "wb") as f:
            f.write(("X-Envelope-From: %s\r\nX-Envelope-To: %s\r\n" % (sender, ", ".join(rcpts))).encode())
            f.write(body)
        os.rename(tmp, os.path.join(self.server.folder, name))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    p = argparse.ArgumentParser()
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, default=2525)
    p.add_argument("--dir", default="/tmp/pwsync-smtp")
    a = p.parse_args()
    os.makedirs(a.dir, exist_ok=True)
    srv = Server((a.host, a.port), Handler)
    srv.folder = a.dir
    srv.serve_forever()
