#!/bin/bash
set -e
cd "$(dirname "$0")"
dotnet build src
service mariadb start
mariadb < src/App_Data/DemoData.sql
[ -f src/App_Data/aspnetdb.sqlite ] || sqlite3 src/App_Data/aspnetdb.sqlite < src/App_Data/aspnetdb.sql
mkdir -p run/tmp
pkill -f fastcgi-mono-server4 || true
nginx -p "$PWD/run/" -c ../nginx.conf -e error.log -s stop 2>/dev/null || true
setsid fastcgi-mono-server4 --applications=/:src --socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 < /dev/null &
nginx -p "$PWD/run/" -c ../nginx.conf -e error.log
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
