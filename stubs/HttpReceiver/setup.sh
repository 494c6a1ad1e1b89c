#!/usr/bin/env bash
# Points api.thingspeak.com, the fixed ThingSpeak address in the VELMELIX sync program, at
# this machine through its name lookup (/etc/hosts), where the HttpReceiver stand-in answers.
set -euo pipefail
host=api.thingspeak.com
grep -qE "^127\.0\.0\.1[[:space:]].*\b$host\b" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
