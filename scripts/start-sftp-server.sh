#!/usr/bin/env bash
# Starts Debian's OpenSSH server on 127.0.0.1 for the SFTP runs and tests, with a test account
# that logs in with a password. Installs openssh-server when missing; does nothing when the
# server already listens. The settings and their defaults match the tests.
set -euo pipefail

SFTP_PORT="${SFTP_PORT:-2222}"
SFTP_USER="${SFTP_USER:-uwpsftp}"
SFTP_PASSWORD="${SFTP_PASSWORD:-uwpsftp-test}"
STATE_DIR="${SFTP_STATE_DIR:-/tmp/uwp-sftp-server}"

if (exec 3<>"/dev/tcp/127.0.0.1/$SFTP_PORT") 2>/dev/null; then
    echo "SFTP server already listens on 127.0.0.1:$SFTP_PORT"
    exit 0
fi

if [ ! -x /usr/sbin/sshd ]; then
    # The package starts no service of its own: this script starts its server below.
    policy=/usr/sbin/policy-rc.d
    [ -e "$policy" ] || { printf '#!/bin/sh\nexit 101\n' > "$policy"; chmod +x "$policy"; made_policy=1; }
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server >/dev/null
    [ -z "${made_policy:-}" ] || rm -f "$policy"
fi

if ! id "$SFTP_USER" >/dev/null 2>&1; then
    useradd --create-home --shell /bin/bash "$SFTP_USER"
fi
echo "$SFTP_USER:$SFTP_PASSWORD" | chpasswd

mkdir -p "$STATE_DIR" /run/sshd
[ -f "$STATE_DIR/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$STATE_DIR/host_key"
cat > "$STATE_DIR/sshd_config" <<CONFIG
ListenAddress 127.0.0.1
Port $SFTP_PORT
HostKey $STATE_DIR/host_key
PidFile $STATE_DIR/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
PermitRootLogin no
AllowUsers $SFTP_USER
Subsystem sftp internal-sftp
CONFIG

/usr/sbin/sshd -f "$STATE_DIR/sshd_config" -E "$STATE_DIR/sshd.log"

for _ in $(seq 50); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$SFTP_PORT") 2>/dev/null; then
        echo "SFTP server listens on 127.0.0.1:$SFTP_PORT (user $SFTP_USER)"
        exit 0
    fi
    sleep 0.2
done
echo "SFTP server did not start; see $STATE_DIR/sshd.log" >&2
exit 1
