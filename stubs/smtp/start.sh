#!/bin/sh
# Stand-in for an SMTP server: starts stubs/smtp/smtp_stub.py in the background.
# usage: stubs/smtp/start.sh [port] [folder]   (defaults 2525, /tmp/pwsync-smtp; each message -> <folder>/*.eml)
PORT="${1:-${PWSYNC_SMTP_PORT:-2525}}"
DIR="${2:-${PWSYNC_SMTP_DIR:-/tmp/pwsync-smtp}}"
HERE="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$DIR"
if [ -f "$DIR/smtp.pid" ] && kill -0 "$(cat "$DIR/smtp.pid")" 2>/dev/null; then
  echo "SMTP stand-in already running (pid $(cat "$DIR/smtp.pid"))"; exit 0
fi
nohup python3 "$HERE/smtp_stub.py" --port "$PORT" --dir "$DIR" >"$DIR/smtp.log" 2>&1 &
echo $! >"$DIR/smtp.pid"
for i in 1 2 3 4 5 6 7 8 9 10; do
  python3 -c "import socket,sys; socket.create_connection(('127.0.0.1', $PORT), 1)" 2>/dev/null && { echo "SMTP stand-in on 127.0.0.1:$PORT, messages in $DIR (pid $(cat "$DIR/smtp.pid"))"; exit 0; }
  sleep 0.3
done
echo "SMTP stand-in did not start; see $DIR/smtp.log" >&2; exit 1
