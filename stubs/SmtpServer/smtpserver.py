#!/usr/bin/python3
# Stand-in for the outgoing mail server the e-mail program (WolfEmail) sends through
# (mail.authsmtp.com:2525, STARTTLS, login). A local SMTP server built on Debian's
# python3-aiosmtpd: it offers STARTTLS with the certificate setup.sh makes, accepts any login
# once the link is encrypted (the code's password is hidden and is not decoded here), and keeps
# each message it receives as a file <maildir>/<time>-<n>.eml, the envelope's sender and
# recipients in X-Envelope-From / X-Envelope-To lines above the message as it arrived.
import argparse
import os
import signal
import ssl
import threading
import time
import warnings

from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult


class KeepMessages:
    def __init__(self, maildir):
        self.maildir = maildir
        self.count = 0

    async def handle_DATA(self, server, session, envelope):
        self.count += 1
        name = "%s-%04d.eml" % (time.strftime("%Y%m%d-%H%M%S"), self.count)
        head = "X-Envelope-From: %s\r\nX-Envelope-To: %s\r\n" % (
            envelope.mail_from, ", ".join(envelope.rcpt_tos))
        part = os.path.join(self.maildir, name + ".part")
        with open(part, "wb") as f:
            f.write(head.encode("ascii") + envelope.original_content)
        os.rename(part, os.path.join(self.maildir, name))
        return "250 Message accepted for delivery"


def accept_any_login(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=True)


def main():
    # aiosmtpd's own login handling reads a field it marks as deprecated.
    warnings.filterwarnings("ignore", "Session.login_data")
    p = argparse.ArgumentParser()
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, default=2525)
    p.add_argument("--cert", default="/var/lib/wolfmail-smtp/server.crt")
    p.add_argument("--key", default="/var/lib/wolfmail-smtp/server.key")
    p.add_argument("--maildir", default="/var/lib/wolfmail-smtp/mail")
    a = p.parse_args()

    os.makedirs(a.maildir, exist_ok=True)
    tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    tls.load_cert_chain(a.cert, a.key)
    controller = Controller(KeepMessages(a.maildir), hostname=a.host, port=a.port,
                            server_hostname="mail.authsmtp.com", tls_context=tls,
                            require_starttls=True, authenticator=accept_any_login)
    controller.start()
    print("SMTP server on %s:%d keeps messages in %s" % (a.host, a.port, a.maildir), flush=True)
    stop = threading.Event()
    signal.signal(signal.SIGTERM, lambda *_: stop.set())
    signal.signal(signal.SIGINT, lambda *_: stop.set())
    stop.wait()
    controller.stop()


if __name__ == "__main__":
    main()
