#!/usr/bin/env bash
# Starts the sensor tip service stand-in (tipserver.py) in the background on 127.0.0.1:443
# (https://tipservice.example/ after setup.sh), serving the tips of the folder given (default:
# the sample folder beside this script). Its process id is printed; end it with kill.
set -euo pipefail
here=$(dirname "$(realpath "$0")")
folder=${1:-$here/sample}
/usr/bin/python3 "$here/tipserver.py" "$folder" >/tmp/wolftips.log 2>&1 &
echo $!
