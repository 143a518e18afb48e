# Sourced by test.sh and start.sh: installs what is missing, builds everything and starts the
# stand-ins (stubs/Services) on 127.0.0.1:18080 in the background.
set -euo pipefail
cd "$(dirname "${BASH_SOURCE[0]}")/.."
ROOT=$PWD
missing=""
[ -f /usr/lib/mono/4.5/System.Windows.Forms.dll ] || missing="$missing mono-complete"
command -v xvfb-run >/dev/null || missing="$missing xvfb xauth"
command -v gcc >/dev/null || missing="$missing gcc"
ldconfig -p | grep -q libsqlite3.so.0 || missing="$missing libsqlite3-0"
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
dotnet build DordaVik.slnx -nologo -v q -clp:ErrorsOnly -clp:NoSummary
export MONO_IOMAP=all
export READCARD_FILE=${READCARD_FILE:-$ROOT/out/card.txt}
mkdir -p out
touch "$READCARD_FILE"
if ! (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null; then
  (cd out && exec mono "$ROOT/stubs/Services/bin/Debug/net48/Services.exe" 18080 "$ROOT/out/services.db" >"$ROOT/out/services.log" 2>&1) &
  SERVICES_PID=$!
  trap 'kill $SERVICES_PID 2>/dev/null || true' EXIT
  for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null && break; sleep 0.2; done
fi
