#!/usr/bin/env bash
# Build and test on a clean checkout: installs and starts what the tests need, builds the
# solution and runs its tests.
set -euo pipefail
cd "$(dirname "$0")"
./scripts/services.sh
export KafkaProducerSettings__BootstrapServers="$(cat /tmp/ces-kafka.bootstrap)"
dotnet build Torsavex.CES.API.sln -c Debug
dotnet test Torsavex.CES.API.sln -c Debug --no-build
