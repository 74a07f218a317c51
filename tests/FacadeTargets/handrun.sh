#!/bin/bash
# Hand run of the facade's Google, RDBMS and OpenLDAP jobs (handrun.csx) against the stand-ins
# (bash stubs/start.sh, which starts the OpenLDAP target too). Makes the table pwsync.facade_users and a
# service-account key for the Google stand-in, then runs handrun.csx with Mono's csharp.
set -e
repo="$(cd "$(dirname "$0")/../.." && pwd)"
bin="$repo/005_PWSyncFacadeWindowsService/bin/Debug/net48"
export ODBCSYSINI="$repo/stubs/odbc" PWSYNC_GOOGLE_API=http://127.0.0.1:8088 MONO_EVENTLOG_TYPE=local:/tmp/pwsync-eventlog
export RUN="$(date +%s)" KEYS="$(mktemp -d)"
mariadb --socket=/run/mysqld/mysqld.sock -u pwsync -ppwsync pwsync <<'SQL'
CREATE TABLE IF NOT EXISTS facade_users (login VARCHAR(64) PRIMARY KEY, pw VARCHAR(128), mail VARCHAR(128), active INT DEFAULT 1);
DELETE FROM facade_users;
INSERT INTO facade_users VALUES ('alice','x','alice@old.example',1),('bob','y','bob@old.example',1),('admin','z','admin@old.example',1);
SQL
(cd "$KEYS" && openssl req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=pwsync-runs -keyout k.pem -out c.pem 2>/dev/null &&
 openssl pkcs12 -export -inkey k.pem -in c.pem -out sa.p12 -passout pass:notasecret -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1)
cd "$bin"
csharp -r:PWSyncFacadeWindowsService.exe -r:PWSyncEntity.dll -r:FenleRo.Utils.dll -r:System.Data -r:System.DirectoryServices "$repo/tests/FacadeTargets/handrun.csx" 2>&1 | grep -v CS0105
echo "table pwsync.facade_users after the run:"
mariadb --socket=/run/mysqld/mysqld.sock -u pwsync -ppwsync pwsync -e "SELECT * FROM facade_users ORDER BY login"
