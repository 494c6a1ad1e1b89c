#!/usr/bin/env bash
# Prepares this machine for the local SMTP server that stands in for mail.authsmtp.com (run as
# root; run again at will): installs python3-aiosmtpd, makes a certificate authority and a
# certificate for mail.authsmtp.com in /var/lib/wolfmail-smtp, has the system and Mono trust that
# authority, and points the name at 127.0.0.1 in /etc/hosts.
set -euo pipefail
dir=/var/lib/wolfmail-smtp
host=mail.authsmtp.com

if ! /usr/bin/python3 -c "import aiosmtpd" 2>/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y python3-aiosmtpd
fi

mkdir -p "$dir/mail"
if [ ! -f "$dir/server.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=WolfMail local SMTP CA" \
    -keyout "$dir/ca.key" -out "$dir/ca.crt" 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=$host" \
    -keyout "$dir/server.key" -out "$dir/server.csr" 2>/dev/null
  printf "subjectAltName=DNS:%s\nextendedKeyUsage=serverAuth\n" "$host" > "$dir/server.ext"
  openssl x509 -req -in "$dir/server.csr" -CA "$dir/ca.crt" -CAkey "$dir/ca.key" \
    -CAcreateserial -days 3650 -extfile "$dir/server.ext" -out "$dir/server.crt" 2>/dev/null
fi
chmod a+r "$dir/server.key"

if ! cmp -s "$dir/ca.crt" /usr/local/share/ca-certificates/wolfmail-smtp-ca.crt; then
  cp "$dir/ca.crt" /usr/local/share/ca-certificates/wolfmail-smtp-ca.crt
  update-ca-certificates >/dev/null 2>&1
fi
# Mono's own machine store.
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt

grep -qE "^127\.0\.0\.1[[:space:]].*\b$host\b" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
