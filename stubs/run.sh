#!/bin/bash
# Starts one of the programs (DataFormsDemo or LorvaNor) from its output folder, so DataForms.dll,
# FormConfig_*.xml and Errors.log are found beside it, with what it needs from stubs/.
# Usage: stubs/run.sh DataFormsDemo|LorvaNor   (under xvfb-run -a where there is no display)
set -euo pipefail
stubs="$(cd "$(dirname "$0")" && pwd)"
program="${1:?DataFormsDemo or LorvaNor}"
cd "$stubs/../src/$program/bin/Debug/net48"
. "$stubs/env.sh"
exec mono "$program.exe"
