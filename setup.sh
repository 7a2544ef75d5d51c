#!/usr/bin/env bash
# 로컬 준비: PostgreSQL (role manager, database baseball, schema.sql) 과 엑셀 git 원격 저장소
set -euo pipefail
cd "$(dirname "$0")"
remote=${remoteUrl:-/srv/baseball-excel.git}

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -yq postgresql
fi
service postgresql start
until runuser -u postgres -- pg_isready -q; do sleep 1; done

sql() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtAc "$1"; }
[ -n "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'manager'")" ] || sql "CREATE ROLE manager LOGIN PASSWORD 'manager'"
[ -n "$(sql "SELECT 1 FROM pg_database WHERE datname = 'baseball'")" ] || sql "CREATE DATABASE baseball OWNER manager"
PGPASSWORD=manager PGOPTIONS="-c client_min_messages=warning" psql -h 127.0.0.1 -U manager -d baseball -v ON_ERROR_STOP=1 -q -f src/Server/schema.sql

git config --global user.name >/dev/null || git config --global user.name "Back end"
git config --global user.email >/dev/null || git config --global user.email "backend@localhost"

# 엑셀 원격 저장소 (main 브랜치) 에 샘플 워크북을 올린다
[ -d "$remote" ] || git init -q --bare -b main "$remote"
work=$(mktemp -d)
git clone -q "$remote" "$work" 2>/dev/null
git -C "$work" checkout -q -B main
cp -r stubs/excel/. "$work/"
git -C "$work" add -A
git -C "$work" diff --cached --quiet || git -C "$work" commit -qm "sample workbook"
git -C "$work" push -q origin main
rm -rf "$work"
