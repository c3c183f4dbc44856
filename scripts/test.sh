#!/usr/bin/env bash
# The one command: installs what is missing (Debian packages), resets the
# database, builds and starts the site (left running), runs the tests
# (dotnet test; net48 tests run under Mono) and prints "N passed, N failed".
# Exits non-zero when a test failed or the run itself failed.
set -uo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
cd "$ROOT"
RESULTS="$ROOT/run/testresults"
TRX="$RESULTS/results.trx"
PROJECT="tests/HrWeb.Tests/HrWeb.Tests.csproj"

summary() { # passed failed
    echo "$1 passed, $2 failed"
}

bash scripts/deps.sh || { echo "test: installing packages failed" >&2; summary 0 0; exit 1; }
bash scripts/db.sh --reset || { echo "test: database setup failed" >&2; summary 0 0; exit 1; }
bash scripts/start.sh || { echo "test: starting the site failed" >&2; summary 0 0; exit 1; }

rm -rf "$RESULTS"
MSBUILDDISABLENODEREUSE=1 dotnet test "$PROJECT" -c Release -nodeReuse:false \
    --logger "trx;LogFileName=results.trx" --results-directory "$RESULTS" </dev/null
rc=$?

if [ ! -f "$TRX" ]; then
    echo "test: no results file ($TRX); dotnet test exited $rc" >&2
    summary 0 0
    exit 1
fi

# <Counters total=".." executed=".." passed=".." failed=".." error=".." timeout=".." aborted=".." ...>
counters="$(grep -o '<Counters [^>]*>' "$TRX" | head -n 1)"
count() { # attribute
    local v
    v="$(printf '%s' "$counters" | grep -o " $1=\"[0-9]*\"" | grep -o '[0-9][0-9]*')"
    echo "${v:-0}"
}
passed="$(count passed)"
failed=$(( $(count failed) + $(count error) + $(count timeout) + $(count aborted) ))

if [ "$rc" -ne 0 ] && [ "$failed" -eq 0 ]; then
    echo "test: dotnet test exited $rc" >&2
fi
summary "$passed" "$failed"
if [ "$rc" -ne 0 ] || [ "$failed" -ne 0 ]; then
    exit 1
fi
exit 0
