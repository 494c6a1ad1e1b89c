#!/usr/bin/env bash
# Starts the local SMTP server (smtpserver.py) in the background on 127.0.0.1:2525, after
# setup.sh. The messages it receives land in the folder given (default
# /var/lib/wolfmail-smtp/mail). Its process id is printed; end it with kill.
set -euo pipefail
maildir=${1:-/var/lib/wolfmail-smtp/mail}
/usr/bin/python3 "$(dirname "$0")/smtpserver.py" --maildir "$maildir" >/tmp/wolfmail-smtp.log 2>&1 &
echo $!
