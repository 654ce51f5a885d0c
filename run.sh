#!/bin/bash
# eMIS: installs what is missing, prepares MariaDB, builds, serves the example site, runs the tests.
#   ./run.sh test   install, database, build, start the site, run tests/, stop the site
#   ./run.sh site   install, database, build, start the site on http://127.0.0.1:$PORT/ and print it
#   ./run.sh stop   stop the site
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
SITE=$ROOT/example
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=/tmp/emis-site

deps() {
    local missing=""
    command -v mono >/dev/null || missing="$missing mono-complete"
    command -v fastcgi-mono-server4 >/dev/null || missing="$missing mono-fastcgi-server4"
    command -v mariadbd >/dev/null || missing="$missing mariadb-server"
    command -v nginx >/dev/null || missing="$missing nginx-light"
    command -v chromium >/dev/null || missing="$missing chromium"
    if [ -n "$missing" ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
    fi
}

db() {
    mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
    mysql -e "create database if not exists emis default character set utf8mb4;
        create user if not exists 'emis'@'localhost' identified by 'emis';
        grant all on emis.* to 'emis'@'localhost';"
    mysql --default-character-set=utf8mb4 emis < "$SITE/App_Data/emis.sql"
}

build() {
    dotnet build "$ROOT/eMIS.csproj" -nologo -v q -c Release
    mkdir -p "$SITE/bin"
    cp "$ROOT"/bin/Release/net48/*.dll "$SITE/bin/"
}

stop() {
    [ -f $RUN/fcgi.pid ] && kill $(cat $RUN/fcgi.pid) 2>/dev/null || true
    [ -f $RUN/nginx.pid ] && kill $(cat $RUN/nginx.pid) 2>/dev/null || true
    rm -f $RUN/fcgi.pid
    sleep 1
}

site() {
    stop
    mkdir -p $RUN
    sed -e "s#@SITE@#$SITE#; s#@RUN@#$RUN#g; s#@PORT@#$PORT#; s#@FCGI_PORT@#$FCGI_PORT#" \
        "$SITE/App_Data/nginx.conf" > $RUN/nginx.conf
    MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:$SITE/ /socket=tcp:127.0.0.1:$FCGI_PORT \
        > $RUN/fcgi.log 2>&1 &
    echo $! > $RUN/fcgi.pid
    nginx -c $RUN/nginx.conf
    for i in $(seq 60); do
        curl -s -o /dev/null "http://127.0.0.1:$PORT/Login.aspx" && break
        sleep 1
    done
    echo "eMIS example site: http://127.0.0.1:$PORT/"
}

case "$1" in
    test)
        deps; db; build; site
        trap stop EXIT
        dotnet test "$ROOT/tests/eMIS.Tests" -nologo
        cd "$ROOT/tests/browser"
        npm ci --no-audit --no-fund --silent
        EMIS_SITE=http://127.0.0.1:$PORT node --test --test-concurrency=1
        ;;
    site) deps; db; build; site ;;
    stop) stop ;;
    *) echo "usage: $0 test|site|stop"; exit 2 ;;
esac
