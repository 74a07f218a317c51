#!/bin/bash
# Stand-in for Active Directory: slapd from Debian on ldap://localhost:389/, suffix dc=pwsync,dc=local
# (admin cn=admin,dc=pwsync,dc=local / secret; anonymous may read and write, as calls with empty
# credentials do), schema pwsync.schema, base entries base.ldif, root DSE rootdse.ldif.
# Idempotent: does nothing when it already answers. Data lives in $PWSYNC_LDAP_DIR (default /var/tmp/pwsync-slapd).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
run="${PWSYNC_LDAP_DIR:-/var/tmp/pwsync-slapd}"
if ldapsearch -x -H ldap://localhost:389/ -b dc=pwsync,dc=local -s base dn >/dev/null 2>&1; then
	exit 0
fi
mkdir -p "$run/db"
cat > "$run/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
include $here/pwsync.schema
modulepath /usr/lib/ldap
moduleload back_mdb
moduleload memberof
moduleload ppolicy
pidfile $run/slapd.pid
argsfile $run/slapd.args
rootDSE $here/rootdse.ldif
allow bind_anon_cred update_anon
database mdb
suffix "dc=pwsync,dc=local"
rootdn "cn=admin,dc=pwsync,dc=local"
rootpw secret
directory $run/db
access to * by * write
overlay memberof
memberof-group-oc group
memberof-member-ad member
memberof-memberof-ad memberOf
memberof-refint true
overlay ppolicy
ppolicy_default "cn=default,CN=Configuration,dc=pwsync,dc=local"
ppolicy_hash_cleartext
CONF
if [ ! -e "$run/db/data.mdb" ]; then
	slapadd -f "$run/slapd.conf" -l "$here/base.ldif"
fi
slapd -f "$run/slapd.conf" -h ldap://localhost:389/
for i in $(seq 50); do
	ldapsearch -x -H ldap://localhost:389/ -b dc=pwsync,dc=local -s base dn >/dev/null 2>&1 && exit 0
	sleep 0.2
done
echo "slapd did not answer on ldap://localhost:389/" >&2
exit 1
