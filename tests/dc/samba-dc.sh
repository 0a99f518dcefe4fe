#!/bin/bash
# Test domain controller for the Active Directory jobs: Debian's Samba AD DC on loopback only.
# usage: samba-dc.sh start|stop   (as root). Domain CORP.EXAMPLE (corp.example -> 127.0.0.1),
# administrator password below is test data of this domain, not a key of the product.
set -euo pipefail
DC_DIR=${DC_DIR:-/tmp/secreport-dc}
DC_PASS=${DC_PASS:-'Passw0rd!Test'}
case "${1:-start}" in
start)
  if ! command -v samba >/dev/null; then
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq samba-ad-dc samba winbind >/dev/null
  fi
  grep -q ' corp.example' /etc/hosts || echo '127.0.0.1 corp.example' >> /etc/hosts
  if [ ! -f "$DC_DIR/etc/smb.conf" ]; then
    rm -rf "$DC_DIR"; mkdir -p "$DC_DIR"
    samba-tool domain provision --realm=CORP.EXAMPLE --domain=CORP --server-role=dc --dns-backend=NONE \
      --adminpass="$DC_PASS" --targetdir="$DC_DIR" --option="interfaces = lo" \
      --option="bind interfaces only = yes" --host-ip=127.0.0.1 >"$DC_DIR/provision.log" 2>&1
    # simple binds (Mono's LDAP client) need this in [global]
    sed -i 's/^\[global\]/[global]\n\tldap server require strong auth = no/' "$DC_DIR/etc/smb.conf"
    S="-s $DC_DIR/etc/smb.conf"
    samba-tool ou create "OU=Research,DC=corp,DC=example" $S >/dev/null
    samba-tool user add alice 'Alice!Pass1' --userou=OU=Research --given-name=Alice --surname=Smith $S >/dev/null
    samba-tool user add bob 'Bob!Pass12' $S >/dev/null
    samba-tool group add Researchers --groupou=OU=Research $S >/dev/null
    samba-tool group addmembers Researchers alice,bob $S >/dev/null
    # Mono's LDAP client has no Windows sign-in: an entry the library opens without a user name
    # binds anonymously. The test domain lets such binds read and write (as the signed-in user
    # would on Windows), the two default GPOs (protected ACLs) readable too.
    L="-H $DC_DIR/private/sam.ldb $S"
    samba-tool forest directory_service dsheuristics 0000002 $L >/dev/null
    samba-tool dsacl set --objectdn=DC=corp,DC=example --sddl='(A;CI;GA;;;AN)' $L >/dev/null
    for g in 31B2F340-016D-11D2-945F-00C04FB984F9 6AC1786C-016F-11D2-945F-00C04FB984F9; do
      samba-tool dsacl set --objectdn="CN={$g},CN=Policies,CN=System,DC=corp,DC=example" --sddl='(A;CI;RPLCLORC;;;AN)' $L >/dev/null
    done
  fi
  if ! (exec 3<>/dev/tcp/127.0.0.1/389) 2>/dev/null; then
    setsid samba -i -s "$DC_DIR/etc/smb.conf" >"$DC_DIR/samba.out" 2>&1 &
    echo $! >"$DC_DIR/samba.pid"
  fi
  for i in $(seq 1 60); do (exec 3<>/dev/tcp/127.0.0.1/389) 2>/dev/null && break; sleep 1; done
  ;;
stop)
  # only the samba that start launched (its process group: setsid made it the leader)
  if [ -f "$DC_DIR/samba.pid" ]; then
    kill -- "-$(cat "$DC_DIR/samba.pid")" 2>/dev/null || true
    rm -f "$DC_DIR/samba.pid"
  fi
  ;;
esac
