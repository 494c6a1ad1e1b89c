#!/usr/bin/env bash
# The FTP server the VELMELIX sync program uploads to: Debian's python3-pyftpdlib on
# 127.0.0.1. Usage: start.sh <folder> [port (2121)] [user (sync)] [password (secret)]
# The device service stand-in hands it out as "127.0.0.1:<port>|<user>|<password>".
set -euo pipefail
folder=${1:?folder}
mkdir -p "$folder"
exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "${2:-2121}" -w -u "${3:-sync}" -P "${4:-secret}" -d "$folder"
