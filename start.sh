#!/usr/bin/env bash
# Starts the stand-ins and calls the plug-in as the HIS does: start.sh <EntryPoint> <request.json>
# Dialogs show on $DISPLAY, or under Xvfb when there is none.
source "$(dirname "$0")/scripts/env.sh"
host=examples/HisHost/bin/Debug/net48/HisHost.exe
if [ -n "${DISPLAY:-}" ]; then mono "$host" "$@"; else xvfb-run -a -s "-screen 0 1280x1024x24" mono "$host" "$@"; fi
