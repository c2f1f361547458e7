#!/usr/bin/env bash
# Builds module81 and starts it under the host stand-in, module0.exe, from the output folder.
# The local databases and the receipt service's store are made from their schemas when missing;
# existing ones are left alone. The receipt service stand-in runs on the ini's URL while the
# window is open.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
dotnet build stubs/ReceiptService -nologo -v q
out=src/bin/Debug/net48
for module in module10 module20; do
	mkdir -p "$out/$module"
	[ -f "$out/$module/database.mdb" ] || sqlite3 "$out/$module/database.mdb" < "src/$module/database.sql"
done
service=stubs/ReceiptService/bin/Debug/net48
[ -f "$service/receipts.db" ] || sqlite3 "$service/receipts.db" < stubs/ReceiptService/receipts.sql
url=$(grep -i '^URL=' "$out/module81/module81.ini" | cut -d= -f2- | tr -d '\r')
mono "$service/ReceiptService.exe" "$(echo "$url" | grep -oE '^https?://[^/]+')/" "$service/receipts.db" &
trap 'kill $!' EXIT
cd "$out"
MONO_IOMAP=all mono module0.exe
