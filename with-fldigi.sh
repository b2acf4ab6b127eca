#!/usr/bin/env bash
# Runs a command against a real fldigi, started headless under Xvfb with a fresh config, then stops it.
# Usage: ./with-fldigi.sh COMMAND [ARGS...]
set -u
cfg=$(mktemp -d); home=$(mktemp -d)
# Without a config file fldigi opens its first-run wizard and never starts its XML-RPC server.
printf '<FLDIGI_DEFS>\n</FLDIGI_DEFS>\n' > "$cfg/fldigi_def.xml"
d=99; while [ -e "/tmp/.X$d-lock" ] || [ -e "/tmp/.X11-unix/X$d" ]; do d=$((d + 1)); done
Xvfb ":$d" -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 & xvfb_pid=$!
sleep 1
DISPLAY=":$d" fldigi --config-dir "$cfg" --home-dir "$home" >/dev/null 2>&1 & fldigi_pid=$!
stop() { kill "$fldigi_pid" "$xvfb_pid" 2>/dev/null; wait "$fldigi_pid" "$xvfb_pid" 2>/dev/null; rm -rf "$cfg" "$home"; }
for i in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/7362) 2>/dev/null && break; sleep 0.5; done
if ! (exec 3<>/dev/tcp/127.0.0.1/7362) 2>/dev/null; then echo "with-fldigi: fldigi did not open port 7362 within 30 s" >&2; stop; exit 1; fi
"$@"; status=$?
stop
exit $status
