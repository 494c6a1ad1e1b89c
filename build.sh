#!/usr/bin/env bash
# Builds every program into install/ and runs the tests under Mono and Xvfb.
# Ends with the line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build WolfSense.sln -nologo -v q || exit 1

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# The tests get a home of their own: the Mono registry and the documents folder live there.
home=$(mktemp -d)
out=$(mktemp)
HOME="$home" MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x800x24" mono "$runner" tests/bin/WolfSense.Tests.dll -noappdomain 2>&1 | tee "$out"
summary=$(grep -E 'Total: [0-9]+' "$out" | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$summary" ]; then total=0; failed=1; errors=0; skipped=0; fi
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
