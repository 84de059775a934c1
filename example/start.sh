#!/usr/bin/env bash
# Starts the example page: builds the library into example/bin, then runs Mono's FastCGI server
# for ASP.NET behind nginx, both on 127.0.0.1. Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$(pwd)
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
RUN=$(mktemp -d)

dotnet build src/CALVADOR.Library.csproj -o example/bin

cat > "$RUN/nginx.conf" <<CONF
user $(id -un);
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/example;
        index Default.aspx;
        # The editor's client script: the stand-in in stubs/.
        location /TextEditor/ {
            alias $ROOT/stubs/TextEditor/;
        }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/example" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
FASTCGI=$!
trap 'kill $FASTCGI 2>/dev/null' EXIT
echo "TextEditor example: http://127.0.0.1:$PORT/Default.aspx"
nginx -c "$RUN/nginx.conf" -g 'daemon off;'
