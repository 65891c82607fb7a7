#!/usr/bin/env bash
# Builds every project and runs the xunit tests under Mono on a headless X display.
# Prints the runner's totals as one closing line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"

dotnet build RenvoNo.sln -c Debug || exit 1

if [ -z "${DISPLAY:-}" ]; then
    exec 3>"$(mktemp)"
    Xvfb -displayfd 3 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    xvfb_pid=$!
    trap 'kill $xvfb_pid 2>/dev/null' EXIT
    for i in $(seq 50); do [ -s /proc/self/fd/3 ] && break; sleep 0.2; done
    export DISPLAY=":$(head -1 /proc/self/fd/3)"
fi

runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
mono "$runner" tests/bin/Debug/net48/RenvoNo.Tests.dll -parallel none -xml tests/bin/results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
r = ET.parse("tests/bin/results.xml").getroot()
p = sum(int(a.get("passed", 0)) for a in r.iter("assembly"))
f = sum(int(a.get("failed", 0)) + int(a.get("errors", 0)) for a in r.iter("assembly"))
print(f"{p} passed, {f} failed")
PY
exit $rc
