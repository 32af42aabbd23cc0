#!/usr/bin/env bash
# 构建并启动站点：SQL Server 替身（stubs/SqlServer）、mono-fastcgi-server4（web/）、nginx（127.0.0.1:8080）。
# Ctrl+C 停止全部。端口、目录可由环境变量 HTTP_PORT、FCGI_PORT、SQL_PORT、WEB_DIR、DB_FILE、RUN_DIR、INIT_SQL 改变；
# NO_BUILD=1 时跳过构建。bash run.sh test：构建后运行测试。
set -e
cd "$(dirname "$0")"
ROOT=$PWD
HTTP_PORT=${HTTP_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
SQL_PORT=${SQL_PORT:-1433}
WEB_DIR=${WEB_DIR:-$ROOT/web}
RUN_DIR=${RUN_DIR:-$ROOT/run}
DB_FILE=${DB_FILE:-$RUN_DIR/qchat.db}
INIT_SQL=${INIT_SQL:-$ROOT/db/schema.sql}
if [ "$NO_BUILD" != 1 ]; then
    dotnet build QCHAT2010v4_Web.csproj -nologo -v q
    dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o "$ROOT/stubs/SqlServer/bin/out"
fi
if [ "$1" = test ]; then
    exec dotnet test tests/QCHAT2010v4_Web.Tests
fi
mkdir -p "$RUN_DIR"
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT INT TERM
dotnet "$ROOT/stubs/SqlServer/bin/out/SqlServer.dll" "$DB_FILE" "$SQL_PORT" $INIT_SQL &
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$WEB_DIR" /socket=tcp:127.0.0.1:"$FCGI_PORT" /printlog=false &
sed -e "s#HTTP_PORT#$HTTP_PORT#; s#FCGI_PORT#$FCGI_PORT#; s#RUN_DIR#$RUN_DIR#g" conf/nginx.conf > "$RUN_DIR/nginx.conf"
nginx -c "$RUN_DIR/nginx.conf" -p "$RUN_DIR" &
echo "QCHAT2010v4_Web: http://127.0.0.1:$HTTP_PORT/"
wait
