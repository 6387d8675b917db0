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

# Stand-ins from stubs/: LibreOffice (Word to PDF for the reports), the reCAPTCHA siteverify
# stand-in on 127.0.0.1:5601, librdkafka's mock Kafka cluster (its bootstrap address, a random
# port, goes to /tmp/ces-kafka.bootstrap) and Python's SMTP debugging server on 127.0.0.1:2525.
if ! command -v soffice >/dev/null 2>&1; then
  $SUDO apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq --no-install-recommends libreoffice-writer-nogui >/dev/null
fi
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
start_stub() { # project, log, arguments...
  dotnet build "stubs/$1" -c Release --nologo -v q >"/tmp/ces-$1-build.log" 2>&1
  (nohup setsid dotnet "stubs/$1/bin/Release/net10.0/$1.dll" "${@:3}" >"$2" 2>&1 &)
}
if ! answers 5601; then
  start_stub RecaptchaStandIn /tmp/ces-recaptcha.log
  for _ in $(seq 1 30); do answers 5601 && break; sleep 1; done
fi
if [ ! -s /tmp/ces-kafka.bootstrap ] || ! answers "$(cut -d: -f2 /tmp/ces-kafka.bootstrap)"; then
  rm -f /tmp/ces-kafka.bootstrap
  start_stub KafkaMockBroker /tmp/ces-kafka.log /tmp/ces-kafka.bootstrap
  for _ in $(seq 1 30); do [ -s /tmp/ces-kafka.bootstrap ] && break; sleep 1; done
fi
if ! answers 2525; then
  (nohup setsid python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >/tmp/ces-smtp.log 2>&1 &)
  for _ in $(seq 1 10); do answers 2525 && break; sleep 1; done
fi
echo "services: reCAPTCHA 127.0.0.1:5601, Kafka $(cat /tmp/ces-kafka.bootstrap), SMTP 127.0.0.1:2525 up"

# Elasticsearch: the stand-in server in stubs/ElasticsearchStandIn, on 127.0.0.1:9200.
if ! answers 9200; then
  start_stub ElasticsearchStandIn /tmp/ces-elasticsearch.log
  for _ in $(seq 1 60); do answers 9200 && break; sleep 1; done
fi
echo "services: Elasticsearch stand-in 127.0.0.1:9200 up"
