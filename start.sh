#!/usr/bin/env bash
# Starts the centre server stand-in (stubs/EssServer) in the background and the phone (stubs/PhoneHost)
# in the foreground; the server stops when the phone ends. State is kept in .run/ between runs.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p .run
dotnet build stubs/PhoneHost -v q -nologo >/dev/null
dotnet build stubs/EssServer -v q -nologo >/dev/null
dotnet run --no-build --project stubs/EssServer -- --urls http://127.0.0.1:5080 --state "$PWD/.run/essserver-state.json" > .run/essserver.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until curl -s -o /dev/null http://127.0.0.1:5080/ || ! kill -0 $server 2>/dev/null; do sleep 0.3; done
dotnet run --no-build --project stubs/PhoneHost -- --server http://127.0.0.1:5080 --data "$PWD/.run/phone"
