#!/usr/bin/env bash
# Stops the nginx and fastcgi-mono-server4 that scripts/start.sh started
# (by the pid files in run/; nothing else is touched). PostgreSQL keeps running.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/run"

# stop_pid PIDFILE NAME WORD: ends the process of PIDFILE if its command line has WORD.
stop_pid() {
    local pidfile="$1" name="$2" word="$3" pid
    [ -f "$pidfile" ] || return 0
    pid="$(tr -dc '0-9' < "$pidfile")"
    if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null \
        && tr '\0' ' ' 2>/dev/null < "/proc/$pid/cmdline" | grep -q -- "$word"; then
        echo "stop: $name (pid $pid)"
        kill -TERM "$pid" 2>/dev/null || true
        for _ in $(seq 1 50); do
            kill -0 "$pid" 2>/dev/null || break
            sleep 0.2
        done
        if kill -0 "$pid" 2>/dev/null; then
            kill -KILL "$pid" 2>/dev/null || true
            sleep 0.2
        fi
    fi
    rm -f "$pidfile"
}

stop_pid "$RUN/nginx.pid" nginx "nginx"
stop_pid "$RUN/fastcgi.pid" fastcgi-mono-server4 "fastcgi-mono-server4"

# Instances whose pid file is gone (run/ cleaned while they ran): found by the
# exact command line start.sh gave them (this repo's nginx.conf / site folder).
SITE="${SITE_DIR:-$ROOT/site}"
for cmdline in /proc/[0-9]*/cmdline; do
    pid="${cmdline#/proc/}"; pid="${pid%/cmdline}"
    line="$(tr '\0' ' ' 2>/dev/null < "$cmdline")" || continue
    case "$line" in
        "nginx: master process "*"-c $RUN/nginx.conf"*) name=nginx ;;
        *"fastcgi-mono-server4.exe --applications=/:$SITE "*) name=fastcgi-mono-server4 ;;
        *) continue ;;
    esac
    mkdir -p "$RUN"
    echo "$pid" > "$RUN/stray.pid"
    stop_pid "$RUN/stray.pid" "$name" "${name%%-*}"
done
