#!/bin/bash
# Builds everything, then runs the whole test run inside a private network namespace
# (no datagram can leave the machine) under Xvfb; prints "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build tests/tests.csproj -nologo -v q -clp:ErrorsOnly
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
unshare -n bash -c "ip link set lo up; ip route add 224.0.0.0/4 dev lo
  xvfb-run -a mono $runner bin/tests.dll -noshadow -parallel none $*" 2>&1 | tee bin/test-output.txt
set -e
summary=$(grep -E 'Total: [0-9]+' bin/test-output.txt | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
total=${total:-0}; failed=$((${failed:-0} + ${errors:-0}))
echo "$((total - failed - ${skipped:-0})) passed, $failed failed"
[ "$total" -gt 0 ] && [ "$failed" -eq 0 ]
