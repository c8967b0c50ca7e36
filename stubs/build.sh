#!/bin/bash
# Builds the stand-ins into stubs/bin: the application that is updated and the Windows shell's icon calls.
set -e
cd "$(dirname "$0")"
mkdir -p bin
mcs -nologo -out:"bin/Pelsania Console.exe" app/App.cs
gcc -shared -fPIC -o bin/libShell32.so shell.c -lgdiplus
cp bin/libShell32.so bin/libUser32.so
