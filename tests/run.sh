#!/usr/bin/env bash
# Builds the program and its tests and runs them under Mono in a virtual display with a window
# manager (minimizing needs one), with a home of their own (registry, log folder).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
home=$(mktemp -d)
HOME="$home" XDG_CONFIG_HOME="$home/.config" MONO_IOMAP=all xvfb-run -a sh -c 'openbox --startup "touch $0.up" >/dev/null 2>&1 &
  while [ ! -e "$0.up" ]; do sleep 0.1; done; exec mono "$@"' "$home/wm" \
  "$runner" tests/bin/Debug/net48/Tests.dll "$@"
