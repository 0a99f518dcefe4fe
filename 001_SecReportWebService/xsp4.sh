#!/bin/sh
# Runs Debian's xsp4 (mono-xsp4 4.2) on Mono 6: that xsp4 names Mono.Security TLS types which Mono 6 dropped, and
# stops at once with a TypeLoadException. The first run makes, in a cache folder, a copy of xsp4.exe that takes
# those types from a small stand-in (xsp4/XspTls.cs; plain HTTP only); every run starts that copy with the given
# xsp4 arguments, in the folder given by --root.
#   usage: xsp4.sh --address 127.0.0.1 --port 8081 --root <folder> [--nonstop]
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
CACHE="${XSP4_CACHE:-/tmp/xsp4-mono6}"
if [ ! -f "$CACHE/xsp4.exe" ]; then
  TMP=$(mktemp -d)
  CECIL=$(ls -d /usr/lib/mono/gac/Mono.Cecil/0.11.*/ | head -1)
  mcs -nologo -t:library -out:"$TMP/XspTls.dll" "$HERE/xsp4/XspTls.cs"
  mcs -nologo -r:"${CECIL}Mono.Cecil.dll" -out:"$TMP/xsp4patch.exe" "$HERE/xsp4/xsp4patch.cs"
  MONO_PATH="$CECIL" mono "$TMP/xsp4patch.exe" /usr/lib/mono/4.5/xsp4.exe "$TMP/xsp4.exe"
  mkdir -p "$CACHE"
  mv "$TMP/XspTls.dll" "$CACHE/XspTls.dll"
  mv "$TMP/xsp4.exe" "$CACHE/xsp4.exe.new" && mv "$CACHE/xsp4.exe.new" "$CACHE/xsp4.exe"
  rm -rf "$TMP"
fi
# the --root folder, made absolute, is also the working folder (xsp4 looks up the application there)
ROOT=.
COUNT=$#
PREV=
for ARG in "$@"; do
  if [ "$PREV" = "--root" ]; then ROOT=$(cd "$ARG" && pwd); ARG="$ROOT"; fi
  set -- "$@" "$ARG"
  PREV="$ARG"
done
shift "$COUNT"
cd "$ROOT"
MONO_PATH="$CACHE${MONO_PATH:+:$MONO_PATH}" exec mono "$CACHE/xsp4.exe" "$@"
