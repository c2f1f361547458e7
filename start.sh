#!/usr/bin/env bash
# Builds module81 and starts it under the host stand-in, module0.exe, from the output folder.
# The local databases are made from their schemas when missing; existing ones are left alone.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
out=src/bin/Debug/net48
for module in module10 module20; do
	mkdir -p "$out/$module"
	[ -f "$out/$module/database.mdb" ] || sqlite3 "$out/$module/database.mdb" < "src/$module/database.sql"
done
cd "$out"
MONO_IOMAP=all mono module0.exe
