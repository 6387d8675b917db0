#!/usr/bin/env bash
# Installs (when missing) and starts what the API and the tests talk to, all on 127.0.0.1:
# MariaDB (database ces.api.database, account ces/ces) and Redis from Debian's packages.
set -euo pipefail
cd "$(dirname "$0")/.."
SUDO=""; [ "$(id -u)" -ne 0 ] && SUDO="sudo"

need=()
command -v mariadbd >/dev/null 2>&1 || command -v mysqld >/dev/null 2>&1 || need+=(mariadb-server)
command -v redis-server >/dev/null 2>&1 || need+=(redis-server)
if [ ${#need[@]} -gt 0 ]; then
  $SUDO apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq "${need[@]}" >/dev/null
fi

# MariaDB: lower-case table names, as the code's SQL names its tables.
if [ ! -f /etc/mysql/mariadb.conf.d/99-ces.cnf ]; then
  printf '[mysqld]\nlower_case_table_names=1\nbind-address=127.0.0.1\n' | $SUDO tee /etc/mysql/mariadb.conf.d/99-ces.cnf >/dev/null
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
  $SUDO mkdir -p /run/mysqld && $SUDO chown mysql:mysql /run/mysqld
  (cd / && $SUDO nohup mariadbd-safe --user=mysql >/tmp/ces-mariadb.log 2>&1 &)
  for _ in $(seq 1 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
$SUDO mariadb -e "CREATE DATABASE IF NOT EXISTS \`ces.api.database\`;
CREATE USER IF NOT EXISTS 'ces'@'localhost' IDENTIFIED BY 'ces';
CREATE USER IF NOT EXISTS 'ces'@'127.0.0.1' IDENTIFIED BY 'ces';
GRANT ALL PRIVILEGES ON *.* TO 'ces'@'localhost' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON *.* TO 'ces'@'127.0.0.1' WITH GRANT OPTION;
SET GLOBAL log_bin_trust_function_creators = 1;
FLUSH PRIVILEGES;"

# Redis
if ! redis-cli -h 127.0.0.1 ping >/dev/null 2>&1; then
  redis-server --bind 127.0.0.1 --port 6379 --daemonize yes --save '' --appendonly no >/dev/null
  for _ in $(seq 1 30); do redis-cli -h 127.0.0.1 ping >/dev/null 2>&1 && break; sleep 1; done
fi
echo "services: MariaDB and Redis up on 127.0.0.1"

# Elasticsearch: the stand-in server in stubs/ElasticsearchStandIn, on 127.0.0.1:9200.
if ! (exec 3<>/dev/tcp/127.0.0.1/9200) 2>/dev/null; then
  dotnet build stubs/ElasticsearchStandIn/ElasticsearchStandIn.csproj -c Debug -nologo -v q >/dev/null
  (nohup dotnet stubs/ElasticsearchStandIn/bin/Debug/net10.0/ElasticsearchStandIn.dll >/tmp/ces-elasticsearch.log 2>&1 &)
  for _ in $(seq 1 60); do (exec 3<>/dev/tcp/127.0.0.1/9200) 2>/dev/null && break; sleep 1; done
fi
echo "services: Elasticsearch stand-in up on 127.0.0.1:9200"
