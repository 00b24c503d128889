#!/bin/bash
# Installs what is missing (on Debian, as root), starts the CUPS-PDF printer and builds Example/ and tests/.
set -e
cd "$(dirname "$0")"
packages="mono-devel libgdiplus libmono-sqlite4.0-cil cups printer-driver-cups-pdf poppler-utils"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $packages >/dev/null
fi
for second in $(seq 30); do
    lpstat -r | grep -q "is running" && break
    pgrep -x cupsd >/dev/null || cupsd
    sleep 1
done
if ! lpstat -d | grep -q "default destination:"; then
    lpadmin -p Receipt -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_noopt.ppd -E 2>/dev/null
    lpadmin -d Receipt
fi
for project in Example tests; do dotnet build $project --nologo -v q >&2; done
