#!/usr/bin/env bash
# Starts the pool API stand-in, then the app on the device stand-in; the arguments go to the
# device ([--data <folder>] [link]). The API stops with the device.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build EthermineDashboard.slnx -nologo -v q -clp:ErrorsOnly
port=${POOL_API_PORT:-5080}
dotnet stubs/PoolApi/bin/Debug/net10.0/PoolApi.dll "$port" &
api=$!
trap 'kill $api' EXIT
export ETHERMINE_API_URL=http://127.0.0.1:$port
for i in $(seq 50); do curl -s "$ETHERMINE_API_URL/api.ethermine.org/poolStats" >/dev/null && break; sleep 0.2; done
dotnet stubs/Device/bin/Debug/net10.0/Device.dll "$@"
