#!/bin/bash
# Stand-in for an OpenLDAP target directory (the facade's "openLDAPV3" target type): a second slapd from
# Debian on ldap://localhost:1389/, suffix dc=target,dc=local (admin cn=admin,dc=target,dc=local / secret),
# standard schemas, people under ou=People (target.ldif). The facade finds it through an OpenLDAP target
# entry in the AD stand-in (targettype strOpenLDAPPath=LDAP://localhost:1389/ou=People,dc=target,dc=local;...).
# Idempotent: does nothing when it already answers. Data lives in $PWSYNC_OPENLDAP_DIR (default /var/tmp/pwsync-openldap).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
run="${PWSYNC_OPENLDAP_DIR:-/var/tmp/pwsync-openldap}"
if ldapsearch -x -H ldap://localhost:1389/ -b dc=target,dc=local -s base dn >/dev/null 2>&1; then
	exit 0
fi
mkdir -p "$run/db"
cat > "$run/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/nis.schema
include /etc/ldap/schema/inetorgperson.schema
modulepath /usr/lib/ldap
moduleload back_mdb
pidfile $run/slapd.pid
argsfile $run/slapd.args
database mdb
suffix "dc=target,dc=local"
rootdn "cn=admin,dc=target,dc=local"
rootpw secret
directory $run/db
access to * by * read
CONF
if [ ! -e "$run/db/data.mdb" ]; then
	slapadd -f "$run/slapd.conf" -l "$here/target.ldif"
fi
slapd -f "$run/slapd.conf" -h ldap://localhost:1389/
for i in $(seq 50); do
	ldapsearch -x -H ldap://localhost:1389/ -b dc=target,dc=local -s base dn >/dev/null 2>&1 && exit 0
	sleep 0.2
done
echo "slapd did not answer on ldap://localhost:1389/" >&2
exit 1
