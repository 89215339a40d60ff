#!/usr/bin/env bash
# Starts what the programs and the tests need, each on 127.0.0.1, with its state under .run/.
# Run it after `dotnet build snomtastic.sln`; running it again restarts everything.
set -euo pipefail
cd "$(dirname "$0")/.."
export RUN_DIR="$PWD/.run"
mkdir -p "$RUN_DIR"
bash scripts/db.sh
bash scripts/ad.sh
bash scripts/phone.sh
bash scripts/web.sh
