#!/usr/bin/python3
# Stand-in for the sensor tip web service the main program reads (SensorTipsCloud,
# https://tipservice.example/api/SensorTips/ and /api/VOCList/, pointed at this machine by
# setup.sh). An HTTPS server on 127.0.0.1 that serves the tips kept in a folder given at its
# start, answering as SensorTipsCloud reads the service: each answer is a JSON string (the
# service's text wrapped in quotes, inner quotes escaped).
#
# The folder:
#   categories.json       the tip categories: [{"CategoryID": 6, "CategoryName": "...",
#                         "Family": {"FamilyID": 8, "FamilyName": "Any"}}, ...]
#   <cat>_<sensor>.html   the tip of a category for a sensor code (Sensors.ParamOut), for every
#                         probe family; <cat>_<sensor>_<family>.html: for that family only
#   disclaimer.html       the disclaimer: the tip of category 11 for every sensor and family
#   voclist.json          (optional) the VOC list: [{"Name": "...", "CorrectionFactor": 0.5, ...}]
#
# GET /api/SensorTips/                                   all categories
# GET /api/SensorTips/?sensor=S&family=F                 the categories with a tip for S and F
# GET /api/SensorTips/?categoryID=C&sensorID=S&FamilyID=F  that tip (404 when there is none)
# GET /api/VOCList/                                      the VOC list (404 without the file)
#
# Usage: tipserver.py <folder> [port (443)] [certificate folder (/var/lib/wolftips)]
import json
import os
import ssl
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qsl

DISCLAIMER = 11


def tip_file(folder, category, sensor, family):
    if category == DISCLAIMER:
        names = ["disclaimer.html"]
    else:
        names = ["%d_%d_%d.html" % (category, sensor, family), "%d_%d.html" % (category, sensor)]
    for name in names:
        path = os.path.join(folder, name)
        if os.path.isfile(path):
            return path
    return None


class TipHandler(BaseHTTPRequestHandler):
    folder = "."

    def answer(self, code, text):
        body = json.dumps(text).encode("utf-8") if code == 200 else text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def read(self, name):
        with open(os.path.join(self.folder, name), encoding="utf-8") as f:
            return f.read()

    def do_GET(self):
        url = urlparse(self.path)
        query = {k.lower(): v for k, v in parse_qsl(url.query)}
        path = url.path.rstrip("/").lower()
        try:
            if path == "/api/voclist":
                if not os.path.isfile(os.path.join(self.folder, "voclist.json")):
                    return self.answer(404, "no VOC list")
                return self.answer(200, json.dumps(json.loads(self.read("voclist.json"))))
            if path != "/api/sensortips":
                return self.answer(404, "unknown address")
            categories = json.loads(self.read("categories.json"))
            if "categoryid" in query:
                found = tip_file(self.folder, int(query["categoryid"]), int(query.get("sensorid", "0")),
                                 int(query.get("familyid", "8")))
                if found is None:
                    return self.answer(404, "no such tip")
                with open(found, encoding="utf-8") as f:
                    return self.answer(200, f.read())
            if "sensor" in query:
                sensor, family = int(query["sensor"]), int(query.get("family", "8"))
                categories = [c for c in categories if c["CategoryID"] != DISCLAIMER
                              and tip_file(self.folder, c["CategoryID"], sensor, family)]
            return self.answer(200, json.dumps(categories))
        except (OSError, ValueError, KeyError) as e:
            return self.answer(500, str(e))


def main():
    if len(sys.argv) < 2:
        sys.exit("usage: tipserver.py <folder> [port] [certificate folder]")
    TipHandler.folder = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 443
    certs = sys.argv[3] if len(sys.argv) > 3 else "/var/lib/wolftips"
    server = ThreadingHTTPServer(("127.0.0.1", port), TipHandler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(os.path.join(certs, "server.crt"), os.path.join(certs, "server.key"))
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print("Serving the tips of %s on https://127.0.0.1:%d/" % (TipHandler.folder, port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
