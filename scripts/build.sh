#!/usr/bin/env bash
# Builds the application (src/HrWeb.csproj -> build/bin/) and assembles the served
# tree in site/ (a copy; git ignores it), with the assemblies in site/bin/.
#
#   scripts/build.sh              build, then assemble site/
#   scripts/build.sh --site-only  assemble site/ from the last build (markup changes)
#
# Environment: SITE_DIR (default <repo>/site), BUILD_CONFIG (default Release).
# Idempotent: only changed files are copied; files that no longer have a source
# are removed from site/ (site/bin mirrors build/bin).
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
SITE="${SITE_DIR:-$ROOT/site}"
CONFIG="${BUILD_CONFIG:-Release}"
BIN="$ROOT/build/bin"

compile=1
for arg in "$@"; do
    case "$arg" in
        --site-only) compile=0 ;;
        *) echo "usage: $0 [--site-only]" >&2; exit 2 ;;
    esac
done

if [ "$compile" -eq 1 ]; then
    echo "build: dotnet build src/HrWeb.csproj -c $CONFIG"
    MSBUILDDISABLENODEREUSE=1 dotnet build "$ROOT/src/HrWeb.csproj" -c "$CONFIG" -nologo -nodeReuse:false </dev/null
fi

if [ ! -d "$BIN" ]; then
    echo "build: $BIN does not exist (build first)" >&2
    exit 1
fi

# source folder (relative to the repo) -> folder in the site ("." = site root) [-> find filter]
MAP=(
    "src/HrWebUIV92|."
    "src/HRWebUI|."
    "src/HSWebUI|."
    "src/Kingdee/ERP/HRMS/WebUI|."
    "src/HrWebService|WebServices|asmx-top"
    "src/TestChart|TestChart"
    "src/HrUIV92_Temp/UserControls|UserControls"
    "src/WebUI|UserControls"
)

tmp="$(mktemp -d)"
trap 'rm -rf "$tmp"' EXIT

# Writes "source<TAB>destination-relative-to-target" lines for one folder.
list_tree() { # srcdir destprefix [asmx-top]
    local src="$1" dest="$2" mode="${3:-}" prefix
    [ -d "$src" ] || return 0
    if [ "$dest" = "." ]; then prefix=""; else prefix="$dest/"; fi
    if [ "$mode" = "asmx-top" ]; then
        (cd "$src" && find . -maxdepth 1 -type f -name '*.asmx' -print)
    else
        (cd "$src" && find . \( -type d \( -name bin -o -name obj \) -prune \) -o -type f ! -name '*.cs' -print)
    fi | LC_ALL=C sort | while IFS= read -r f; do
        f="${f#./}"
        printf '%s\t%s%s\n' "$src/$f" "$prefix" "$f"
    done
}

# Copies what a manifest lists into a target folder, when missing or changed,
# then removes files of the target (outside the pruned paths) that it does not list.
apply_manifest() { # manifest target [find-prune-args...]
    local manifest="$1" target="$2"; shift 2
    local s d t dir copied=0 removed=0
    declare -A made=()
    mkdir -p "$target"
    while IFS=$'\t' read -r s d; do
        t="$target/$d"
        if [ ! -e "$t" ] || [ "$s" -nt "$t" ] || [ "$s" -ot "$t" ]; then
            dir="${t%/*}"
            if [ -z "${made[$dir]:-}" ]; then mkdir -p "$dir"; made[$dir]=1; fi
            rm -f "$t"
            cp -p "$s" "$t"
            copied=$((copied + 1))
        fi
    done < "$manifest"
    cut -f2 "$manifest" | LC_ALL=C sort -u > "$tmp/want"
    (cd "$target" && find . "$@" -type f -print) | sed 's|^\./||' | LC_ALL=C sort > "$tmp/have"
    while IFS= read -r f; do
        rm -f "$target/$f"
        removed=$((removed + 1))
    done < <(LC_ALL=C comm -23 "$tmp/have" "$tmp/want")
    (cd "$target" && find . -mindepth 1 "$@" -type d -empty -print) | sed 's|^\./||' | LC_ALL=C sort -r \
        | while IFS= read -r f; do (cd "$target" && rmdir -p --ignore-fail-on-non-empty "$f" 2>/dev/null) || true; done
    echo "build: $target: $(wc -l < "$manifest") files, $copied copied, $removed removed"
}

# The served tree (everything but bin/).
: > "$tmp/all"
for entry in "${MAP[@]}"; do
    IFS='|' read -r src dest mode <<< "$entry"
    list_tree "$ROOT/$src" "$dest" "$mode" >> "$tmp/all"
done
# One source per served path: the first folder of the table wins.
# (Nothing from the sources lands in bin/, which the build owns.)
awk -F'\t' '
    $2 ~ /^bin\// { next }
    seen[$2]++ { print "build: warning: " $2 " comes from two folders; keeping the first" > "/dev/stderr"; next }
    { print }' "$tmp/all" > "$tmp/site"
apply_manifest "$tmp/site" "$SITE" -path ./bin -prune -o

# site/bin mirrors build/bin.
list_tree "$BIN" "." > "$tmp/bin"
apply_manifest "$tmp/bin" "$SITE/bin"

# Another database than hr (HR_DB, for a second copy of the site on this machine).
if [ -n "${HR_DB:-}" ] && [ "$HR_DB" != hr ]; then
    sed -i "s/Database=hr;/Database=$HR_DB;/" "$SITE/web.config"
fi

echo "build: site ready at $SITE"
