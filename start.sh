#!/bin/bash
# Starts the site at http://127.0.0.1:8080/PledgeNSDLShowResponse.aspx: MariaDB with the schema, fastcgi-mono-server4 and nginx
set -e
cd "$(dirname "$0")"
service mariadb start >/dev/null
mysql < db/schema.sql
nginx -p "$PWD/" -c nginx.conf -s stop 2>/dev/null || true
pkill -f "fastcgi-mono-server4.exe /applications=/:$PWD/src" || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > fastcgi.log 2>&1 &
for i in $(seq 30); do (: < /dev/tcp/127.0.0.1/9000) 2>/dev/null && break; sleep 1; done
nginx -p "$PWD/" -c nginx.conf
