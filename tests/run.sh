#!/bin/bash
# Installs what is missing, builds SIEM, the stand-ins and the tests, runs the tests under Mono
# and prints "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v sqlite3 >/dev/null \
   || ! command -v xauth >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth sqlite3 >/dev/null
fi
dotnet build -nologo -v q stubs/Servicos/Servicos.csproj
dotnet build -nologo -v q tests/SIEM.Tests.csproj
bash stubs/certificado.sh
pacotes=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_IOMAP=all
set +e
pkill -f "$PWD/stubs/Servicos/bin/Servicos.exe"  # one left by ./siem may be of older code
xvfb-run -a mono "$pacotes/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/SIEM.Tests.dll \
  -parallel none -xml run/testes.xml "$@"
pkill -f "$PWD/stubs/Servicos/bin/Servicos.exe"
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("run/testes.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
raise SystemExit(1 if int(a.get('failed')) + int(a.get('errors', 0)) or int(a.get('total')) == 0 else 0)
PY
