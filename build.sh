#!/usr/bin/env bash
# Builds every part, the examples and the stand-ins (native ones with gcc); "./build.sh test" then
# runs the tests under Mono and prints "N passed, N failed" as its last line.
set -eo pipefail
cd "$(dirname "$0")"
for makefile in stubs/*/Makefile; do
    [ -f "$makefile" ] && make -s -C "$(dirname "$makefile")"
done
dotnet build EasyPower.slnx -c Release -nologo -v q -clp:ErrorsOnly
[ "$1" = "test" ] || exit 0

packages=$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
rm -f test-results.xml
export MONO_IOMAP=all
xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -parallel none -xml test-results.xml || true
[ -f test-results.xml ] || { echo "0 passed, 1 failed"; exit 1; }
passed=$(grep -o ' passed="[0-9]*"' test-results.xml | head -1 | grep -o '[0-9]*')
failed=$(grep -o ' failed="[0-9]*"' test-results.xml | head -1 | grep -o '[0-9]*')
errors=$(grep -o ' errors="[0-9]*"' test-results.xml | head -1 | grep -o '[0-9]*')
failed=$((failed + errors))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
