#!/bin/bash
# Builds everything, then runs the whole test run inside a private network namespace
# (no datagram can leave the machine) under Xvfb; prints "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build tests/tests.csproj -nologo -v q -clp:ErrorsOnly
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
# the stand-in portal's PostgreSQL database lives in the namespace for the run
pg=/usr/lib/postgresql/15/bin data=$(mktemp -d /tmp/portal-pg.XXXXXX)
chown postgres "$data"
unshare -n bash -c "ip link set lo up; ip route add 224.0.0.0/4 dev lo
  su postgres -c '$pg/initdb -D $data -U postgres --auth=trust >/dev/null && $pg/pg_ctl -D $data -o \"-k $data -c listen_addresses=127.0.0.1\" -l $data/log -w start >/dev/null'
  psql -h 127.0.0.1 -U postgres -q -c \"CREATE ROLE portal LOGIN PASSWORD 'portal'\" -c 'CREATE DATABASE portal OWNER portal'
  psql -h 127.0.0.1 -U portal -d portal -q -v ON_ERROR_STOP=1 -f stubs/portal/schema.sql
  xvfb-run -a mono $runner bin/tests.dll -noshadow -parallel none $*
  su postgres -c '$pg/pg_ctl -D $data -m fast stop >/dev/null'" 2>&1 | tee bin/test-output.txt
rm -rf "$data"
set -e
summary=$(grep -E 'Total: [0-9]+' bin/test-output.txt | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
total=${total:-0}; failed=$((${failed:-0} + ${errors:-0}))
echo "$((total - failed - ${skipped:-0})) passed, $failed failed"
[ "$total" -gt 0 ] && [ "$failed" -eq 0 ]
