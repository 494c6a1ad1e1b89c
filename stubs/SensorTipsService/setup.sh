#!/usr/bin/env bash
# Prepares this machine for the local stand-in of the sensor tip service (tipserver.py), which
# the code reads at https://tipservice.example/api/ (SensorTipsCloud; run as root, run again
# at will): makes a self-signed certificate for tipservice.example in /var/lib/wolftips, has the
# system and Mono trust it, and points the name at 127.0.0.1 in /etc/hosts.
set -euo pipefail
dir=/var/lib/wolftips
host=tipservice.example

mkdir -p "$dir"
if [ ! -f "$dir/server.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=$host" -addext "subjectAltName=DNS:$host" \
    -addext "extendedKeyUsage=serverAuth" -keyout "$dir/server.key" -out "$dir/server.crt" 2>/dev/null
fi
chmod a+r "$dir/server.key"

if ! cmp -s "$dir/server.crt" /usr/local/share/ca-certificates/wolftips.crt; then
  cp "$dir/server.crt" /usr/local/share/ca-certificates/wolftips.crt
  update-ca-certificates >/dev/null 2>&1
fi
# Mono's own machine store.
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt

grep -qE "^127\.0\.0\.1[[:space:]].*\b$host\b" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
