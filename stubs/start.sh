#!/bin/bash
# Starts every stand-in that the tests and runs use (each script is idempotent):
# slapd (Active Directory and an OpenLDAP target), MariaDB (RDBMS), the Google Directory API and the SMTP receiver.
set -e
cd "$(dirname "$0")"
for s in ldap openldap mariadb google smtp; do
	bash "$s/start.sh"
done
