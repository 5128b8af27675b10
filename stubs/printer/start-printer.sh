#!/bin/bash
# Stand-in for the Windows spooler and the label printer (README, "Printer stand-in"): starts
# CUPS with a raw queue QUADETIX_Label made from CUPS's own label driver, and a listener on
# 127.0.0.1:9100 that writes each job it receives to its own file in JOBS_DIR.
# Usage: stubs/printer/start-printer.sh [JOBS_DIR]   (default /tmp/quadetix-jobs)
set -e
JOBS_DIR="${1:-/tmp/quadetix-jobs}"
mkdir -p "$JOBS_DIR"
# Ask the scheduler itself, not pgrep: a cupsd that was killed may linger as a zombie, or still hold
# its sockets while it goes down, so start one until the scheduler answers.
for i in $(seq 1 50); do
    lpstat -r 2>/dev/null | grep -q "is running" && break
    cupsd || true
    sleep 0.2
done
if ! lpstat -p QUADETIX_Label >/dev/null 2>&1; then
    lpadmin -p QUADETIX_Label -E -v socket://127.0.0.1:9100 -m drv:///sample.drv/zebra.ppd
fi
cupsenable QUADETIX_Label
cupsaccept QUADETIX_Label
lpadmin -d QUADETIX_Label
if ! pgrep -f "TCP-LISTEN:9100" >/dev/null; then
    nohup socat -u TCP-LISTEN:9100,bind=127.0.0.1,reuseaddr,fork \
        SYSTEM:"cat > '$JOBS_DIR'/job-\$(date +%s%N).prn" >/dev/null 2>&1 &
fi
echo "printer stand-in ready: queue QUADETIX_Label, jobs in $JOBS_DIR"
