#!/bin/bash
# The start command: builds the updater and the stand-ins, lays out a scratch application folder,
# serves the update server stand-in (stubs/server) on 127.0.0.1:8765 and runs the updater there
# with the arguments given, on the display that DISPLAY names.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/stubs/build.sh"
dotnet build "$root/src/Updater.csproj" -nologo -v q
out="$root/src/bin/Debug/net48"
app=$(mktemp -d /tmp/updater-app.XXXXXX)
cp "$out/Updater.exe" "$root/stubs/bin/Pelsania Console.exe" "$app"
sed 's#key="Url" value="[^"]*"#key="Url" value="http://127.0.0.1:8765/version.xml"#' "$out/Updater.exe.config" > "$app/Updater.exe.config"
cd "$root/stubs/server/package" && rm -f ../package.zip && python3 -m zipfile -c ../package.zip *
python3 -m http.server 8765 --bind 127.0.0.1 --directory "$root/stubs/server" > /dev/null 2>&1 &
trap "kill $!" EXIT
sleep 1
export MONO_IOMAP=all LD_LIBRARY_PATH="$root/stubs/bin"
echo "application folder: $app"
cd "$app" && mono Updater.exe "$@"
