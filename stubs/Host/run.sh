#!/usr/bin/env bash
# Starts the stand-in servers in the background and the app on the stand-in phone (the text screen reads this
# terminal); the servers stop when the app ends. CALLAREL_PORT picks the servers' port (5080), CALLAREL_SERVER_URL
# where discovery and the reachability check go (the servers' root), CALLAREL_DATA_DIR the phone's data folder.
set -euo pipefail
cd "$(dirname "$0")/../.."
PORT="${CALLAREL_PORT:-5080}"
dotnet build stubs/Servers/Servers.csproj -nologo -v q >&2
dotnet build stubs/Host/Host.csproj -nologo -v q >&2
dotnet stubs/Servers/bin/Debug/net10.0/CALLAREL.Servers.dll "$PORT" &
SERVERS=$!
trap 'kill "$SERVERS" 2>/dev/null' EXIT
until curl -sf "http://127.0.0.1:$PORT/" >/dev/null; do
    kill -0 "$SERVERS" || exit 1
    sleep 0.2
done
CALLAREL_SERVER_URL="${CALLAREL_SERVER_URL:-http://127.0.0.1:$PORT/}" dotnet stubs/Host/bin/Debug/net10.0/CALLAREL.Host.dll
