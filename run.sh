#!/usr/bin/env bash
# ./run.sh start  builds, prepares MariaDB and serves the site on http://127.0.0.1:8080/ (./run.sh stop ends it)
# ./run.sh test   builds, serves a copy of the site on fresh test databases at port 8081, runs the tests, stops
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
site="$root/src/UI/UI.Website"
db="$root/src/Database"
# The application's key for the query string tokens (BasePage): a new one at each start, shared with the tests that make such tokens.
export TDS_QUERY_STRING_KEY=${TDS_QUERY_STRING_KEY:-$(od -An -N16 -tx1 /dev/urandom | tr -d ' \n')}

build() {
    dotnet build "$root/src/TDS.sln" -nologo -v q
}

# databases MAIN GRIEVANCE [fresh]: starts MariaDB, makes the user, and loads the .sql files into missing databases.
databases() {
    mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
    for host in localhost 127.0.0.1; do
        mysql -e "CREATE USER IF NOT EXISTS 'tds'@'$host' IDENTIFIED BY 'tds'; GRANT ALL PRIVILEGES ON \`TDS%\`.* TO 'tds'@'$host';"
    done
    [ "${3:-}" = fresh ] && mysql -e "DROP DATABASE IF EXISTS \`$1\`; DROP DATABASE IF EXISTS \`$2\`;"
    if ! mysql -e "USE \`$1\`" 2>/dev/null; then mysql -e "CREATE DATABASE \`$1\`"; mysql "$1" < "$db/TDS.sql"; fi
    if ! mysql -e "USE \`$2\`" 2>/dev/null; then mysql -e "CREATE DATABASE \`$2\`"; mysql "$2" < "$db/TDSGrievance.sql"; fi
}

# serve SITE PORT RUNDIR: fastcgi-mono-server4 behind nginx, both started in the background.
serve() {
    local dir=$1 port=$2 run=$3 fcgi=$(( $2 + 1000 ))
    mkdir -p "$run"
    cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_max_body_size 8m;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:$port;
        root $dir;
        location / {
            fastcgi_pass 127.0.0.1:$fcgi;
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
    nohup fastcgi-mono-server4 --applications=/:"$dir" --socket=tcp:127.0.0.1:$fcgi >"$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -c "$run/nginx.conf"
    for _ in $(seq 1 120); do
        curl -sf -o /dev/null "http://127.0.0.1:$port/Default.aspx" && return 0
        sleep 1
    done
    echo "the site did not answer on port $port" >&2
    return 1
}

stop() {
    local run=$1
    [ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -s stop 2>/dev/null || true
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
    rm -f "$run/nginx.pid" "$run/fastcgi.pid"
}

case "${1:-}" in
start)
    build
    databases TDS TDSGrievance
    stop "$root/.run"
    serve "$site" 8080 "$root/.run"
    echo "Serving http://127.0.0.1:8080/ (./run.sh stop ends it)"
    ;;
stop)
    stop "$root/.run"
    ;;
test)
    build
    databases TDS_test TDSGrievance_test fresh
    tmp=$(mktemp -d) && chmod 755 "$tmp"
    trap 'stop "$tmp/run"; rm -rf "$tmp"' EXIT
    cp -r "$site" "$tmp/site"
    sed -i -e 's/initial catalog=TDS"/initial catalog=TDS_test"/' -e 's/value="TDSGrievance"/value="TDSGrievance_test"/' "$tmp/site/web.config"
    serve "$tmp/site" 8081 "$tmp/run"
    SITE_URL=http://127.0.0.1:8081/ SITE_DIR="$tmp/site" dotnet test "$root/tests/Jalsano.TDS.Tests.csproj" -nologo
    ;;
*)
    echo "usage: ./run.sh start|stop|test" >&2
    exit 2
    ;;
esac
