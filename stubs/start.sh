#!/usr/bin/env bash
# Starts WelvoRix with its stand-ins running: the GrowNET board (grownet_board.py) on
# /tmp/welvorix-board at bus 1, address 2, and the LCD (lcd.py) on /tmp/welvorix-lcd, with the
# serial-line library (ptyshim.c) preloaded; under Xvfb where there is no display.
set -e
cd "$(dirname "$0")/.."
dotnet build src -nologo -v q
gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
python3 stubs/grownet_board.py /tmp/welvorix-board --bus 1 --address 2 &
python3 stubs/lcd.py /tmp/welvorix-lcd &
trap 'kill $(jobs -p)' EXIT
run=""
[ -n "${DISPLAY:-}" ] || run="xvfb-run -a"
LD_PRELOAD=$PWD/stubs/ptyshim.so $run mono src/bin/Debug/net48/WelvoRix.exe
