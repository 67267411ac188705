#!/bin/bash
# Stand-in for a printer (a device): Mono prints through CUPS, and with no printer queue even
# PageSettings throws "No printers are installed". This starts a private CUPS scheduler (Debian's
# cups-daemon and cups-client) with one raw queue, "DataForms", as the default printer, whose backend
# writes each job to $PRINTER_DIR/out/printout.prn. It prints the line to export for the programs and tests:
#   eval "$(stubs/printer.sh)"
set -euo pipefail
dir="${PRINTER_DIR:-/tmp/dataforms-printer}"
socket="$dir/cups.sock"
if [[ "$(lpstat -h "$socket" -r 2>/dev/null)" != "scheduler is running" ]]; then
  mkdir -p "$dir/spool/tmp" "$dir/cache" "$dir/state" "$dir/log" "$dir/out"
  # Jobs run as the scheduler's user lp, which writes the printout.
  chmod 1777 "$dir/out"
  mkdir -p "$dir/bin/backend" "$dir/bin/filter"
  ln -sfn /usr/lib/cups/daemon "$dir/bin/daemon"
  cat > "$dir/bin/backend/dataforms" <<'BACKEND'
#!/bin/sh
# With no arguments a backend lists its device; otherwise argument 6 (or stdin) is the job.
[ $# -eq 0 ] && { echo 'direct dataforms "Unknown" "DataForms printout"'; exit 0; }
if [ -n "$6" ]; then cat "$6"; else cat; fi > "${DEVICE_URI#dataforms:}"
BACKEND
  chmod 755 "$dir/bin/backend/dataforms"
  cat > "$dir/cupsd.conf" <<CONF
Listen $socket
LogLevel warn
DefaultAuthType None
<Location />
  Order allow,deny
  Allow all
</Location>
<Location /admin>
  Order allow,deny
  Allow all
</Location>
CONF
  cat > "$dir/cups-files.conf" <<CONF
ServerRoot $dir
ServerBin $dir/bin
RequestRoot $dir/spool
TempDir $dir/spool/tmp
CacheDir $dir/cache
StateDir $dir/state
ErrorLog $dir/log/error_log
AccessLog $dir/log/access_log
PageLog $dir/log/page_log
SystemGroup root
CONF
  cupsd -c "$dir/cupsd.conf" -s "$dir/cups-files.conf"
  for i in $(seq 50); do [ -S "$socket" ] && break; sleep 0.1; done
  lpadmin -h "$socket" -p DataForms -E -v "dataforms:$dir/out/printout.prn" 2>/dev/null
  lpadmin -h "$socket" -d DataForms
fi
echo "export CUPS_SERVER=$socket"
