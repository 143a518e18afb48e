#!/usr/bin/env bash
# Installs what is missing, builds, starts the stand-ins and runs the tests under Xvfb.
source "$(dirname "$0")/scripts/env.sh"
status=0
xvfb-run -a -s "-screen 0 1280x1024x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/DordaVik.Tests/bin/Debug/net48/DordaVik.Tests.dll -noshadow -noappdomain -xml out/tests.xml "$@" || status=$?
python3 -c "
import xml.etree.ElementTree as t
a=t.parse('out/tests.xml').getroot().find('assembly')
print('%s passed, %s failed, %s skipped' % (a.get('passed'), int(a.get('failed'))+int(a.get('errors')), a.get('skipped')))"
exit $status
