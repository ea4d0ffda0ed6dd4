#!/usr/bin/env bash
# Makes this machine the iSM CLI's SSH host for the storage provider tests (run as root): Debian's
# sshd on 127.0.0.1:2222, the account ismadmin (password ismadmin, prompt "ismadmin@host! " as the
# iSM CLI shows it) and the stand-in commands on its PATH.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
id ismadmin >/dev/null 2>&1 || useradd -m -s /bin/bash ismadmin
echo ismadmin:ismadmin | chpasswd
echo 'PS1="\u@\h! "' > /home/ismadmin/.bashrc
for command in iSMview iSMioc iSMcfg; do ln -sf "$here/$command" /usr/local/bin/$command; done
mkdir -p /run/sshd
ssh-keygen -A >/dev/null
(exec 3<>/dev/tcp/127.0.0.1/2222) 2>/dev/null || /usr/sbin/sshd -p 2222 -o ListenAddress=127.0.0.1 -o PasswordAuthentication=yes
