#!/usr/bin/env bash
# Starts the application: builds it (scripts/build.sh), makes sure the database
# runs (scripts/db.sh), writes the Mono registry values Global.asax reads when
# they are missing, then (re)starts fastcgi-mono-server4 serving site/ and nginx
# on 127.0.0.1:8080, waits until the site answers and prints the login URL.
#
#   scripts/start.sh              build, then start
#   scripts/start.sh --no-build   start what was built last
#
# Environment: SITE_DIR (default <repo>/site), HTTP_PORT (8080), FCGI_PORT (9000),
# START_TIMEOUT (seconds to wait for the first answer, 300).
# Logs: run/fastcgi.log (Mono host and application output), run/nginx-*.log.
# Stop with scripts/stop.sh.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/run"
SITE="${SITE_DIR:-$ROOT/site}"
HTTP_PORT="${HTTP_PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
START_TIMEOUT="${START_TIMEOUT:-300}"
MONO_REGISTRY_MACHINE=/etc/mono/registry/LocalMachine

build=1
for arg in "$@"; do
    case "$arg" in
        --no-build) build=0 ;;
        *) echo "usage: $0 [--no-build]" >&2; exit 2 ;;
    esac
done

bash "$ROOT/scripts/deps.sh"
if [ "$build" -eq 1 ]; then
    bash "$ROOT/scripts/build.sh"
fi
if [ ! -d "$SITE/bin" ]; then
    echo "start: $SITE/bin does not exist; run scripts/build.sh first" >&2
    exit 1
fi
bash "$ROOT/scripts/db.sh"

# The control centre the group-site list (Report/MyCCWebSiteList.aspx) calls is this site on
# 127.0.0.1 with its first account set, unless the system parameters HRControlCenter/WebSiteAddress
# and HRControlCenter/AccountNumber already name another.
PGPASSWORD=hr psql -X -q -h 127.0.0.1 -p 5432 -U hr -d "${HR_DB:-hr}" -v ON_ERROR_STOP=1 -c \
    "INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HRControlCenter', 'WebSiteAddress', 'http://127.0.0.1:$HTTP_PORT'),
     ('HRControlCenter', 'AccountNumber', (SELECT min(ID)::text FROM HR_Account)) ON CONFLICT (FCategory, FKey) DO NOTHING" </dev/null

# Mono's registry is a folder per key (lower case) holding values.xml.
# Writes each named string value (empty) into the key when the key lacks it.
ensure_reg_values() { # key-path-below-LocalMachine name...
    local dir="$MONO_REGISTRY_MACHINE/$1" f name; shift
    f="$dir/values.xml"
    mkdir -p "$dir"
    if [ ! -f "$f" ] || ! grep -q '</values>' "$f"; then
        printf '<values>\n</values>\n' > "$f"
    fi
    for name in "$@"; do
        if ! grep -q "name=\"$name\"" "$f"; then
            sed -i "s|</values>|<value name=\"$name\"\ntype=\"string\"/>\n</values>|" "$f"
        fi
    done
}
# HKLM\SOFTWARE\KINGDEE\WebConfig and ...\WebConfig\KSE: K3CRMSite, K3EBOSSite, K3SRMSite.
ensure_reg_values software/kingdee/webconfig K3CRMSite K3EBOSSite K3SRMSite
ensure_reg_values software/kingdee/webconfig/kse K3CRMSite K3EBOSSite K3SRMSite
# HKLM\SOFTWARE\KINGDEE\VALRINOR (and ...\KSE) Path: the installation folder, whose SiteFile/WebUI
# is this site (run/valrinor/SiteFile/WebUI links to it); the custom-report designer writes its data
# dictionary (hrdb*.xml) into SiteFile/WebUI/XML. Written at every start: it names this copy's site.
mkdir -p "$RUN/valrinor/SiteFile"
ln -sfn "$SITE" "$RUN/valrinor/SiteFile/WebUI"
for key in software/kingdee/valrinor software/kingdee/valrinor/kse; do
    mkdir -p "$MONO_REGISTRY_MACHINE/$key"
    printf '<values>\n<value name="Path"\ntype="string">%s</value>\n</values>\n' "$RUN/valrinor" > "$MONO_REGISTRY_MACHINE/$key/values.xml"
done

# Whatever this script started before goes first.
bash "$ROOT/scripts/stop.sh"

# Is something listening on TCP port $1 (IPv4 or IPv6)? Read from /proc, without connecting.
port_busy() {
    local hex f files=()
    hex="$(printf '%04X' "$1")"
    for f in /proc/net/tcp /proc/net/tcp6; do [ -r "$f" ] && files+=("$f"); done
    awk -v p=":$hex" 'FNR > 1 && $4 == "0A" && substr($2, length($2) - 4) == p { f = 1 } END { exit !f }' \
        "${files[@]}" </dev/null
}
for p in "$FCGI_PORT" "$HTTP_PORT"; do
    if port_busy "$p"; then
        echo "start: 127.0.0.1:$p is already in use by another program; stop it first" >&2
        exit 1
    fi
done

mkdir -p "$RUN" "$RUN/nginx-tmp"
rm -f "$RUN/fastcgi.log"

# fastcgi-mono-server4, detached from this shell and its output.
(
    cd "$SITE"
    export MONO_IOMAP=all
    export MONO_OPTIONS="${MONO_OPTIONS:---debug}"
    export LANG="${LANG:-C.UTF-8}"
    exec setsid fastcgi-mono-server4 \
        --applications="/:$SITE" \
        --socket="tcp:127.0.0.1:$FCGI_PORT" \
        --printlog --loglevels=Standard \
        </dev/null >>"$RUN/fastcgi.log" 2>&1
) &
echo $! > "$RUN/fastcgi.pid"

fastcgi_alive() { kill -0 "$(cat "$RUN/fastcgi.pid")" 2>/dev/null; }
fail() {
    echo "start: $1" >&2
    echo "---- last lines of $RUN/fastcgi.log ----" >&2
    tail -n 40 "$RUN/fastcgi.log" >&2 || true
    exit 1
}

deadline=$((SECONDS + START_TIMEOUT))
until port_busy "$FCGI_PORT"; do
    fastcgi_alive || fail "fastcgi-mono-server4 ended at start"
    [ "$SECONDS" -lt "$deadline" ] || fail "fastcgi-mono-server4 does not listen on 127.0.0.1:$FCGI_PORT"
    sleep 0.2
done

# nginx, from the template.
sed -e "s|@RUN@|$RUN|g" -e "s|@SITE@|$SITE|g" \
    -e "s|@HTTP_PORT@|$HTTP_PORT|g" -e "s|@FCGI_PORT@|$FCGI_PORT|g" \
    "$ROOT/scripts/nginx.conf" > "$RUN/nginx.conf"
nginx -q -t -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf" </dev/null
nginx -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf" </dev/null >>"$RUN/nginx-error.log" 2>&1 \
    || { tail -n 20 "$RUN/nginx-error.log" >&2; exit 1; }

# Wait for the application's own answer (the first one compiles, so it is slow);
# 502/504 come from nginx while the application is not there.
url="http://127.0.0.1:$HTTP_PORT/"
while :; do
    fastcgi_alive || fail "fastcgi-mono-server4 ended"
    left=$((deadline - SECONDS))
    [ "$left" -gt 0 ] || fail "no answer from $url within ${START_TIMEOUT}s"
    code="$(curl -s -o /dev/null -w '%{http_code}' --max-time "$left" "$url" || true)"
    case "$code" in
        000|502|504|"") sleep 0.5 ;;
        *) break ;;
    esac
done
echo "start: $url answered HTTP $code"
echo "Login: http://127.0.0.1:$HTTP_PORT/Login.aspx"
