#!/usr/bin/env bash
# Ensures PostgreSQL 15 (Debian cluster "15 main") runs on 127.0.0.1:5432, with
# role hr (password hr) and database hr owned by it. A newly created database
# (or one without any table yet) gets db/schema.sql then db/init.sql.
#
#   scripts/db.sh          create what is missing, keep existing data
#   scripts/db.sh --reset  drop database hr (closing its connections) and create it anew
#
# Runs as root; admin commands run as the postgres user.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
PGVER=15
CLUSTER=main
PGPORT=5432
DB="${HR_DB:-hr}"
DBUSER=hr
DBPASS=hr

reset=0
for arg in "$@"; do
    case "$arg" in
        --reset) reset=1 ;;
        *) echo "usage: $0 [--reset]" >&2; exit 2 ;;
    esac
done

export PGCLIENTENCODING=UTF8

as_postgres() {
    if command -v runuser >/dev/null 2>&1; then
        runuser -u postgres -- "$@"
    else
        su postgres -s /bin/sh -c "$(printf '%q ' "$@")"
    fi
}
# psql as the superuser, over the local socket (peer authentication).
admin_psql() {
    (cd / && as_postgres psql -X -q -p "$PGPORT" -d postgres -v ON_ERROR_STOP=1 "$@") </dev/null
}
hr_psql() {
    PGPASSWORD="$DBPASS" psql -X -q -h 127.0.0.1 -p "$PGPORT" -U "$DBUSER" -d "$DB" -v ON_ERROR_STOP=1 "$@" </dev/null
}

if [ "$(id -u)" -ne 0 ]; then
    echo "db: must run as root" >&2
    exit 1
fi

# The cluster.
if ! pg_lsclusters -h 2>/dev/null | awk -v v="$PGVER" -v c="$CLUSTER" '$1 == v && $2 == c { f = 1 } END { exit !f }'; then
    echo "db: creating cluster $PGVER $CLUSTER"
    pg_createcluster "$PGVER" "$CLUSTER" -p "$PGPORT" </dev/null
fi
install -d -o postgres -g postgres -m 2775 /var/run/postgresql
if ! pg_ctlcluster "$PGVER" "$CLUSTER" status >/dev/null 2>&1; then
    echo "db: starting cluster $PGVER $CLUSTER"
    pg_ctlcluster "$PGVER" "$CLUSTER" start </dev/null
fi
for _ in $(seq 1 60); do
    pg_isready -q -h 127.0.0.1 -p "$PGPORT" && break
    sleep 0.5
done
if ! pg_isready -q -h 127.0.0.1 -p "$PGPORT"; then
    echo "db: PostgreSQL does not answer on 127.0.0.1:$PGPORT (see /var/log/postgresql/postgresql-$PGVER-$CLUSTER.log)" >&2
    exit 1
fi

# The role.
if [ "$(admin_psql -tAc "SELECT 1 FROM pg_roles WHERE rolname = '$DBUSER'")" = "1" ]; then
    admin_psql -c "ALTER ROLE $DBUSER LOGIN CREATEDB PASSWORD '$DBPASS'"
else
    echo "db: creating role $DBUSER"
    admin_psql -c "CREATE ROLE $DBUSER LOGIN CREATEDB PASSWORD '$DBPASS'"
fi

# The database.
exists="$(admin_psql -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'")"
if [ "$reset" -eq 1 ] && [ "$exists" = "1" ]; then
    echo "db: dropping database $DB"
    admin_psql -c "DROP DATABASE $DB WITH (FORCE)"
    exists=""
fi
load=0
if [ "$exists" != "1" ]; then
    echo "db: creating database $DB"
    if ! admin_psql -c "CREATE DATABASE $DB OWNER $DBUSER ENCODING 'UTF8' TEMPLATE template0" 2>/dev/null; then
        # The cluster's locale does not fit UTF-8: use the C locale, which fits any encoding.
        admin_psql -c "CREATE DATABASE $DB OWNER $DBUSER ENCODING 'UTF8' LC_COLLATE 'C' LC_CTYPE 'C' TEMPLATE template0"
    fi
    load=1
elif [ "$(hr_psql -tAc "SELECT count(*) FROM pg_tables WHERE schemaname = 'public'")" = "0" ]; then
    echo "db: database $DB has no tables yet"
    load=1
fi
if [ "$load" -eq 1 ]; then
    for f in db/schema.sql db/init.sql; do
        if [ -f "$ROOT/$f" ]; then
            echo "db: loading $f"
            if ! hr_psql -f "$ROOT/$f"; then
                echo "db: loading $f failed; dropping database $DB so that the next run loads it again" >&2
                admin_psql -c "DROP DATABASE $DB WITH (FORCE)" || true
                exit 1
            fi
        else
            echo "db: $f not found; skipped" >&2
        fi
    done
fi

echo "db: database $DB ready on 127.0.0.1:$PGPORT (user $DBUSER)"
