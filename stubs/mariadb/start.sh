#!/bin/bash
# Stand-in for the product's RDBMS (the Oracle/SQL Server reached through ODBC): MariaDB from Debian.
# Initialises and starts the server as root in the background if it is not running, then creates
# database pwsync and user pwsync/pwsync with all rights on it. Safe to run again.
set -e
SOCK=/run/mysqld/mysqld.sock
if ! mariadb-admin --socket=$SOCK ping >/dev/null 2>&1; then
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=root --datadir=/var/lib/mysql >/tmp/pwsync-mariadb-init.log 2>&1
  mkdir -p /run/mysqld
  nohup mariadbd --user=root --datadir=/var/lib/mysql --socket=$SOCK --bind-address=127.0.0.1 --port=3306 \
    >/tmp/pwsync-mariadb.log 2>&1 &
  for i in $(seq 1 60); do
    mariadb-admin --socket=$SOCK ping >/dev/null 2>&1 && break
    sleep 0.5
  done
fi
mariadb --socket=$SOCK -u root <<'SQL'
CREATE DATABASE IF NOT EXISTS pwsync;
CREATE USER IF NOT EXISTS 'pwsync'@'localhost' IDENTIFIED BY 'pwsync';
CREATE USER IF NOT EXISTS 'pwsync'@'127.0.0.1' IDENTIFIED BY 'pwsync';
GRANT ALL PRIVILEGES ON pwsync.* TO 'pwsync'@'localhost';
GRANT ALL PRIVILEGES ON pwsync.* TO 'pwsync'@'127.0.0.1';
SQL
echo "mariadb: database pwsync, user pwsync/pwsync on $SOCK and 127.0.0.1:3306"
