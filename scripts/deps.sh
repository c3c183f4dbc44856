#!/usr/bin/env bash
# Installs the Debian packages the application needs, when missing:
# Mono (runtime + compilers + ASP.NET), its FastCGI host, nginx, PostgreSQL 15, curl, and a
# Chinese font (the flow-chart images draw Chinese captions).
# Runs as root, without a terminal (CI). Does nothing when all are installed.
set -euo pipefail

PKGS=(mono-complete mono-fastcgi-server4 nginx-light postgresql curl fonts-wqy-microhei)

missing=()
for p in "${PKGS[@]}"; do
    if ! dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q 'install ok installed'; then
        missing+=("$p")
    fi
done

if [ "${#missing[@]}" -gt 0 ]; then
    echo "deps: installing ${missing[*]}"
    if [ "$(id -u)" -ne 0 ]; then
        echo "deps: must run as root to install packages" >&2
        exit 1
    fi
    export DEBIAN_FRONTEND=noninteractive
    apt-get update </dev/null
    apt-get install -y "${missing[@]}" </dev/null
fi

if ! command -v dotnet >/dev/null 2>&1; then
    echo "deps: the .NET SDK (dotnet) is not on PATH; it is expected on this machine" >&2
    exit 1
fi
