#!/bin/bash
# ./run.sh test   installs what is missing, starts PostgreSQL and runs the tests.
# ./run.sh start  the same set-up, then serves the screen on http://127.0.0.1:8080 (nginx and
#                 fastcgi-mono-server4, in the foreground).
set -euo pipefail
cd "$(dirname "$0")"
ROOT="$(pwd)"

setup() {
    local missing=""
    for p in mono-devel postgresql mono-fastcgi-server4 nginx-light; do
        dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
    done
    if [ -n "$missing" ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
    fi
    local version
    version="$(ls /etc/postgresql | sort -V | tail -1)"
    if ! pg_isready -q -h localhost; then
        # A server killed with the machine leaves its socket lock, whose PID may be reused.
        rm -f /var/run/postgresql/.s.PGSQL.*
        pg_ctlcluster "$version" main start 2>/dev/null || true
    fi
    for _ in $(seq 60); do pg_isready -q -h localhost && break; sleep 1; done
    runuser -u postgres -- psql -q -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'erp'" | grep -q 1 \
        || runuser -u postgres -- psql -q -c "CREATE ROLE erp LOGIN PASSWORD 'erp'"
    for db in erp erp_test; do
        runuser -u postgres -- psql -q -tAc "SELECT 1 FROM pg_database WHERE datname = '$db'" | grep -q 1 \
            || runuser -u postgres -- createdb -O erp "$db"
    done
}

start() {
    export PGPASSWORD=erp
    if [ "$(psql -h localhost -U erp -d erp -tAc "SELECT to_regclass('tmrhdtm') IS NULL")" = "t" ]; then
        psql -q -h localhost -U erp -d erp -v ON_ERROR_STOP=1 -f stubs/framework.sql -f src/UID08025A.sql
    fi
    dotnet build src -nologo -v q
    local tmp
    tmp="$(mktemp -d)"
    cat > "$tmp/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $tmp/body;
    fastcgi_temp_path $tmp/fastcgi;
    proxy_temp_path $tmp/proxy;
    server {
        listen 127.0.0.1:8080;
        root $ROOT/web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
    fastcgi-mono-server4 --applications=/:"$ROOT/web" --socket=tcp:127.0.0.1:9000 &
    trap 'kill $! 2>/dev/null' EXIT
    echo "Open http://127.0.0.1:8080/UID08025A.aspx?ZZLiveBlock=DEMO"
    nginx -c "$tmp/nginx.conf"
}

case "${1:-}" in
    test) setup; dotnet test tests ;;
    start) setup; start ;;
    *) echo "usage: $0 test|start" >&2; exit 2 ;;
esac
