#!/bin/sh
# Stand-in for Google's Directory API and OAuth token endpoint: builds stubs/google (GoogleStandIn.exe)
# if needed and runs it with mono in the background on http://127.0.0.1:8088/ (users kept in memory).
# The code reaches it with PWSYNC_GOOGLE_API=http://127.0.0.1:8088.
# usage: stubs/google/start.sh [prefix]   (service-account certificates: $PWSYNC_GOOGLE_KEYS/<email>.pem, or keys:upload)
PREFIX="${1:-${PWSYNC_GOOGLE_PREFIX:-http://127.0.0.1:8088/}}"
DIR="${PWSYNC_GOOGLE_DIR:-/tmp/pwsync-google}"
HERE="$(cd "$(dirname "$0")" && pwd)"
EXE="$HERE/bin/Debug/net48/GoogleStandIn.exe"
mkdir -p "$DIR"
if [ -f "$DIR/google.pid" ] && kill -0 "$(cat "$DIR/google.pid")" 2>/dev/null; then
  echo "Google stand-in already running (pid $(cat "$DIR/google.pid"))"; exit 0
fi
if [ ! -f "$EXE" ] || [ "$HERE/Program.cs" -nt "$EXE" ]; then
  dotnet build "$HERE/GoogleStandIn.csproj" -nologo -v q >"$DIR/build.log" 2>&1 || { echo "Google stand-in build failed; see $DIR/build.log" >&2; exit 1; }
fi
nohup mono "$EXE" "$PREFIX" >"$DIR/google.log" 2>&1 &
echo $! >"$DIR/google.pid"
for i in 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20; do
  curl -s -o /dev/null "${PREFIX}admin/directory/v1/users" && { echo "Google stand-in on $PREFIX, log $DIR/google.log (pid $(cat "$DIR/google.pid"))"; exit 0; }
  sleep 0.3
done
echo "Google stand-in did not start; see $DIR/google.log" >&2; exit 1
