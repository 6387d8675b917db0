#!/usr/bin/env bash
# Starts MariaDB, Redis and the stand-ins when absent, then the API on http://127.0.0.1:5000
# (Swagger at /swagger), run from the folder that holds MySql_Scripts.
set -euo pipefail
cd "$(dirname "$0")"
./scripts/services.sh
export KafkaProducerSettings__BootstrapServers="$(cat /tmp/ces-kafka.bootstrap)"
cd Torsavex.CES.API
exec dotnet run --project Torsavex.CES.API.csproj --urls http://127.0.0.1:5000
