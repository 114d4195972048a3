#!/usr/bin/env bash
# Builds the solution, then starts the program (./run.sh) or runs its tests (./run.sh test)
# with the stand-ins in stubs/: the SQL Server stand-in on 127.0.0.1:1433 for as long as they run,
# the ALSA null device, and the pty shim for serial ports. Without a display it uses Xvfb.
set -e
cd "$(dirname "$0")"
root=$PWD
dotnet build RalleNia.sln -nologo -v q
out=$root/RalleNia/bin/Debug/net48
export ALSA_CONFIG_PATH=$root/stubs/asound.conf
export LD_PRELOAD=$out/libptyshim.so
export USER32_WINDOWS=${USER32_WINDOWS:-/tmp/ralle-windows}
mkdir -p "$USER32_WINDOWS"
dotnet stubs/TdsServer/bin/Debug/net10.0/TdsServer.dll RalleNia/schema.sql "$out/RalleNia.db" 1433 &
tds=$!
trap 'kill $tds 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.2; done
xvfb=()
[ -n "$DISPLAY" ] || xvfb=(xvfb-run -a -s "-screen 0 1280x1024x24")
if [ "$1" = test ]; then
    "${xvfb[@]}" dotnet test tests/RalleNia.Tests --no-build -nologo
else
    cd "$out"
    "${xvfb[@]}" mono RalleNia.exe
fi
