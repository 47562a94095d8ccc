#!/bin/sh
# Serves the site on http://127.0.0.1:${PORT:-8080}/: fastcgi-mono-server4 on a loopback TCP port of its own
# (FCGI_PORT, else PORT + 1) behind nginx. Ctrl-C or TERM stops both.
cd "$(dirname "$0")/src" || exit 1
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1))}
dir=$(mktemp -d)
chmod 755 "$dir"
cat > "$dir/nginx.conf" <<CONF
daemon off;
pid $dir/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    client_body_temp_path $dir/body;
    fastcgi_temp_path $dir/fastcgi;
    proxy_temp_path $dir/proxy;
    uwsgi_temp_path $dir/uwsgi;
    scgi_temp_path $dir/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD;
        client_max_body_size 4m;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$FCGI_PORT &
mono=$!
nginx -p "$dir" -c "$dir/nginx.conf" &
web=$!
trap 'kill $mono $web 2>/dev/null; wait; rm -rf "$dir"; exit' INT TERM
wait
