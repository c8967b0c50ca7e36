#!/bin/bash
# Builds the stand-ins into stubs/bin: the application that is updated.
set -e
cd "$(dirname "$0")"
mkdir -p bin
mcs -nologo -out:"bin/Pelsania Console.exe" app/App.cs
