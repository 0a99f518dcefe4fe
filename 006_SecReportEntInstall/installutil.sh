#!/bin/sh
# Runs the custom actions of SecReportEntInstall.dll as installutil does (Install, then Commit, or
# Rollback when Install fails; Uninstall with /u), with the installer's parameters. Mono's own
# installutil (/usr/lib/mono/4.5/installutil.exe) refuses every /KEY=VALUE argument and never hands
# the installer its Context, so this runs the same calls through Mono's csharp.
#   usage: installutil.sh [/u] /TARGETSITE=1 /TARGETVDIR=… /TARGETDIR=<folder>/ /TARGETWEBSITE=… /PRODUCTCODE=… <bin folder>/SecReportEntInstall.dll
set -e
SR_UNINSTALL=0
SR_INSTALL_ARGS=
DLL=
for ARG in "$@"; do
  case "$ARG" in
    /u|/U|/uninstall) SR_UNINSTALL=1 ;;
    *.dll) DLL="$ARG" ;;
    /*) SR_INSTALL_ARGS="$SR_INSTALL_ARGS${SR_INSTALL_ARGS:+
}${ARG#/}" ;;
  esac
done
export SR_UNINSTALL SR_INSTALL_ARGS
cd "$(dirname "$DLL")"
MONO_PATH=. exec csharp -r:System.Configuration.Install -r:./"$(basename "$DLL")" -e '
var oInstaller = new SecReportEnt.Install.CustomInstaller();
oInstaller.Context = new System.Configuration.Install.InstallContext(null, System.Environment.GetEnvironmentVariable("SR_INSTALL_ARGS").Split((char)10));
var oState = new System.Collections.Hashtable();
if (System.Environment.GetEnvironmentVariable("SR_UNINSTALL") == "1") oInstaller.Uninstall(oState);
else { try { oInstaller.Install(oState); oInstaller.Commit(oState); } catch (System.Exception ex) { System.Console.WriteLine(ex.Message); oInstaller.Rollback(oState); } }'
