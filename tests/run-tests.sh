#!/usr/bin/env bash
# Runs the tests of each test class in a test host of its own (run it under xvfb-run): the classes set
# process-wide settings (data folder, server addresses), and under Mono's WinForms the await
# continuations of forms go to the first thread that made a form, so a later class's dialog can
# wait for ever in a shared host. Prints the plain total line at the end; fails if any class fails.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
log=$(mktemp)
rc=0
for cls in $(grep -ohE 'public class [A-Za-z0-9_]+Tests\b' tests/Valrovex.Tests/*.cs | awk '{print $3}' | sort -u); do
  timeout 900 dotnet test tests/Valrovex.Tests/Valrovex.Tests.csproj --no-build \
    --filter "FullyQualifiedName~Valrovex.Tests.$cls." 2>&1 | tee -a "$log" | grep -E 'Passed!|Failed!|\[FAIL\]|error' 
  [ "${PIPESTATUS[0]}" = 0 ] || { echo "$cls: FAILED"; rc=1; }
done
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+), Skipped: +([0-9]+).*/\1 \2 \3/p' "$log" |
  awk '{f+=$1; p+=$2; s+=$3} END {print p " passed, " f " failed, " s " skipped"}'
rm -f "$log"
exit $rc
