# Environment for the programs and the tests with the stand-ins of stubs/ (source it from bash):
# MONO_IOMAP lets the code's \-joined paths work, fonts.conf puts a font with the metrics of the
# Windows UI font in its place, and printer.sh starts the printer stand-in and points CUPS at it.
stubs="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
export MONO_IOMAP=all FONTCONFIG_FILE="$stubs/fonts.conf"
eval "$("$stubs/printer.sh")"
