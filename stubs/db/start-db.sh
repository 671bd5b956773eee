#!/usr/bin/env bash
# STAND-IN: starts the MariaDB server that stands for the program's Access database, or finds it
# running. On first use it creates the data folder, the database from DocuPagePro/DocupagePro.sql
# and an anonymous account on 127.0.0.1 with rights on that database only, which the ODBC driver
# uses (the connection string names no server, user or database).
set -e
here=$(cd "$(dirname "$0")" && pwd)
data="$here/data"
sock=/run/mysqld/mysqld.sock
mkdir -p /run/mysqld
if ! mariadb-admin --socket="$sock" ping >/dev/null 2>&1; then
	if [ ! -d "$data/mysql" ]; then
		mariadb-install-db --datadir="$data" --user="$(id -un)" >/dev/null
	fi
	mariadbd --defaults-file="$here/my.cnf" --datadir="$data" --user="$(id -un)" >"$here/mariadb.log" 2>&1 &
	for i in $(seq 1 60); do
		mariadb-admin --socket="$sock" ping >/dev/null 2>&1 && break
		sleep 1
	done
fi
if ! mariadb --socket="$sock" -e 'USE docupagepro' >/dev/null 2>&1; then
	mariadb --socket="$sock" -e 'CREATE DATABASE docupagepro'
	mariadb --socket="$sock" docupagepro < "$here/../../DocuPagePro/DocupagePro.sql"
	mariadb --socket="$sock" -e "CREATE USER IF NOT EXISTS ''@'127.0.0.1'; GRANT ALL ON docupagepro.* TO ''@'127.0.0.1'"
fi
