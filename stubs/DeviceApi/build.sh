#!/bin/sh
# Builds the device API stand-in (see devices.h) with gcc into the folder given (default: here), named as Mono looks
# for SetupAPIDriver's DllImports beside the assembly: libsetupapi.so, libcfgmgr32.so, libnewdev.so and
# "libamd64\DIFxAPI.so" (the backslash is part of the file name; the x86 one is only asked for by a 32-bit process).
set -e
src=$(cd "$(dirname "$0")" && pwd)
out=${1:-$src}
for lib in setupapi cfgmgr32 newdev; do
    gcc -shared -fPIC -O2 -Wall -fvisibility=hidden -o "$out/lib$lib.so" "$src/$lib.c" "$src/devices.c"
done
gcc -shared -fPIC -O2 -Wall -fvisibility=hidden -o "$out/libamd64\\DIFxAPI.so" "$src/difxapi.c" "$src/devices.c"
