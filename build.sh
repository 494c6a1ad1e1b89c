#!/usr/bin/env bash
# Builds every program into install/ and runs the tests under Mono and Xvfb.
# Ends with the line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build WolfSense.sln -nologo -v q || exit 1

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# The tests get a home of their own: the Mono registry and the documents folder live there.
# Each test class runs in a process of its own: the main window's core, its readings thread and
# its modal loops live as long as the process.
home=$(mktemp -d)
out=$(mktemp)
classes=$(for f in tests/*/*.cs; do
  grep -q '\[Fact' "$f" || continue
  ns=$(grep -m1 -oP '^namespace \K[\w.]+' "$f")
  for c in $(grep -oP 'public class \K\w+Tests\b' "$f"); do echo "$ns.$c"; done
done)
total=0; failed=0; skipped=0
for class in $classes; do
  HOME="$home" MONO_IOMAP=all timeout 1200 xvfb-run -a -s "-screen 0 1280x800x24" mono "$runner" tests/bin/WolfSense.Tests.dll -noappdomain -class "$class" > "$out" 2>&1
  cat "$out"
  summary=$(grep -E 'Total: [0-9]+' "$out" | tail -1)
  if [ -z "$summary" ]; then echo "$class: no summary"; failed=$((failed + 1)); continue; fi
  t=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  f=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  e=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  s=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  total=$((total + t)); failed=$((failed + f + e)); skipped=$((skipped + s))
done
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
