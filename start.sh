#!/usr/bin/env bash
# Starts the game: the word-server stand-in on 127.0.0.1 (port WORDGAME_PORT, default 8080; data
# in WORDGAME_DATA), then the example host with WORDGAME_SERVER pointing at it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build example/Example.csproj -nologo -v q -clp:NoSummary
dotnet build stubs/WordServer/WordServer.csproj -nologo -v q -clp:NoSummary
PORT=${WORDGAME_PORT:-8080}
DATA=${WORDGAME_DATA:-$HOME/.local/share/wordgame/server}
mkdir -p "$DATA"
[ -f "$DATA/version.txt" ] || echo 1 > "$DATA/version.txt"
WORDGAME_KEY=YOUR_SECRET_KEY dotnet stubs/WordServer/bin/Debug/net10.0/WordServer.dll "$PORT" "$DATA" > "$DATA/server.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for _ in $(seq 50); do grep -q listening "$DATA/server.log" && break; sleep 0.1; done
WORDGAME_SERVER=http://127.0.0.1:$PORT dotnet example/bin/Debug/net10.0/Example.dll
