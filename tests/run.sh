#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests with xunit's console runner under Mono
# and Xvfb, each in a fresh settings folder. Prints a closing "N passed, N failed" line.
set -u
cd "$(dirname "$0")/.."
dotnet build tests/DVDBurner.Tests/DVDBurner.Tests.csproj -nologo -v q || exit 1
out=tests/DVDBurner.Tests/bin/Debug/net48
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
log=$(mktemp)
export XDG_CONFIG_HOME=$(mktemp -d) MONO_IOMAP=all FOXSDK_BURN_DIR=$(mktemp -d) LD_LIBRARY_PATH=$PWD/src/bin/Debug/net48
xvfb-run -a -s '-screen 0 1280x1024x24' mono "$runner" "$out/DVDBurner.Tests.dll" -noshadow -parallel none "$@" | tee "$log"
rc=${PIPESTATUS[0]}
line=$(grep -E '^=== TEST EXECUTION SUMMARY ===' -A3 "$log" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' | tail -1)
total=$(echo "$line" | sed -E 's/Total: ([0-9]+).*/\1/'); failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -n "$line" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
