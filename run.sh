#!/usr/bin/env bash
# Sets this machine up and runs the tests (./run.sh test) or the program (./run.sh start).
# It installs the Debian packages it needs, starts the database stand-in (stubs/db) and, when
# DISPLAY is unset, an X display (Xvfb).
set -e
cd "$(dirname "$0")"
need=""
for p in mono-complete xvfb unixodbc odbc-mariadb mariadb-server xdg-utils mupdf xdotool; do
	dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
bash stubs/db/start-db.sh
export MONO_IOMAP=all ODBCSYSINI="$PWD/stubs/db"
if [ -z "$DISPLAY" ]; then
	n=99
	while [ -e /tmp/.X11-unix/X$n ]; do n=$((n + 1)); done
	Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 &
	export DISPLAY=:$n
	for i in $(seq 1 20); do [ -e /tmp/.X11-unix/X$n ] && break; sleep 0.5; done
fi
case "$1" in
	test)
		dotnet test DocuPagePro.slnx
		;;
	start)
		dotnet build DocuPagePro.slnx >/dev/null
		mono DocuPagePro/bin/Debug/net48/DocuPagePro.exe
		;;
	*)
		echo "usage: ./run.sh test|start" >&2
		exit 2
		;;
esac
