#!/usr/bin/env bash
# Starts the resource-server stand-in on 127.0.0.1, then the host example through it (http_proxy).
# Usage: bash example/start.sh [persistent-data folder]
set -e
cd "$(dirname "$0")/.."
dotnet build Client.slnx -v q -nologo
port=8931
dotnet stubs/ResourceServer/bin/Debug/net10.0/ResourceServer.dll "${TMPDIR:-/tmp}/resource-server" $port &
server=$!
trap 'kill $server' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.2; done
http_proxy=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/Example.dll src/Assets "${1:-${TMPDIR:-/tmp}/client-persistent}"
