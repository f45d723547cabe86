#!/usr/bin/env bash
# Installs what the library needs (Mono, xvfb, Firebird 3), starts the Firebird server
# and makes the database from schema.sql with the login of the default connection string.
# Safe to run again.
set -e
here=$(cd "$(dirname "$0")" && pwd)
db=/var/lib/firebird/3.0/data/norravio.fdb
export DEBIAN_FRONTEND=noninteractive

need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb"
command -v isql-fb >/dev/null || need="$need firebird3.0-server"
if [ -n "$need" ]; then
    apt-get update -q
    apt-get install -y -q $need
fi

listening() { (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null; }
if ! listening; then
    mkdir -p /run/firebird3.0 && chown firebird:firebird /run/firebird3.0
    su -s /bin/sh firebird -c '/usr/sbin/fbguard -daemon -forever'
    for i in $(seq 30); do listening && break; sleep 1; done
fi

if [ ! -f "$db" ]; then
    . /etc/firebird/3.0/SYSDBA.password
    { echo "CREATE DATABASE 'localhost:$db' DEFAULT CHARACTER SET UTF8;"
      cat "$here/schema.sql"
      echo "CREATE OR ALTER USER NORRAVIO PASSWORD 'norravio';"
      for t in LOCKS EMERGENCYKEYS NORRAVIOUSERS; do echo "GRANT ALL ON $t TO USER NORRAVIO;"; done
      echo "COMMIT;"
    } | isql-fb -q -user SYSDBA -password "$ISC_PASSWORD"
fi
