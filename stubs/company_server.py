#!/usr/bin/env python3
"""Stand-in for the company's servers that ServiceInstall and Scheduler talk to.

It is not the company's server: it answers only what the project's callers read.
- GET .../GetDataByGivenFileNameForWeb?fileName=NAME: the settings file NAME from FOLDER,
  wrapped in <Response><Data>...</Data></Response> (the settings server).
- POST .../ServerServices.svc, SOAP 1.1 CommonMst (ServerServices):
  USP_BackupsHelper GetServerMonth        this machine's month name and year
  USP_BackupsHelper InsertFileUpLoadFiles appends each BackupsHistoryData to FOLDER/BackupsHistory.xml
  USP_SchedulerHelper GetLatestAppVersion newest release for the AppId in FOLDER/AppVersion.xml
  USP_SchedulerHelper GetDBBackupStatus   rows of FOLDER/DBBackupStatus.xml for the ClientIds asked
  USP_SchedulerHelper GetLicensesStatus, CheckSchedulerValidation: always refused (Result 8)
Usage: python3 company_server.py PORT FOLDER   (listens on 127.0.0.1, standard library only)
"""
import calendar, datetime, os, sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
TEMPURI = "http://tempuri.org/"
FOLDER = "."


def rows(name):
    path = os.path.join(FOLDER, name)
    return list(ET.parse(path).getroot()) if os.path.exists(path) else []


def root(elements):
    result = ET.Element("root")
    result.extend(elements)
    return ET.tostring(result, encoding="unicode")


def common_mst(sp_name, trans_type, parameter):
    if (sp_name, trans_type) == ("USP_BackupsHelper", "GetServerMonth"):
        now = datetime.datetime.now()
        return root([ET.Element("raw", ServerMonth=calendar.month_name[now.month], ServerYear=str(now.year))])
    if (sp_name, trans_type) == ("USP_BackupsHelper", "InsertFileUpLoadFiles"):
        with open(os.path.join(FOLDER, "BackupsHistory.xml"), "a", encoding="utf-8") as history:
            for data in parameter.iter("BackupsHistoryData"):
                history.write(ET.tostring(data, encoding="unicode") + "\n")
        return "1"
    if (sp_name, trans_type) == ("USP_SchedulerHelper", "GetLatestAppVersion"):
        app_ids = {e.get("AppId") for e in parameter.iter("AppVerData")}
        releases = [r for r in rows("AppVersion.xml") if r.get("AppId") in app_ids]
        newest = max(releases, key=lambda r: (int(r.get("Major_RelNo")), int(r.get("Minor_RelNo"))), default=None)
        return root([newest] if newest is not None else [])
    if (sp_name, trans_type) == ("USP_SchedulerHelper", "GetDBBackupStatus"):
        client_ids = {e.get("ClientId") for e in parameter.iter("ClientData")}
        return root([r for r in rows("DBBackupStatus.xml") if r.get("ClientId") in client_ids])
    if sp_name == "USP_SchedulerHelper" and trans_type in ("GetLicensesStatus", "CheckSchedulerValidation"):
        return root([ET.Element("raw", DataBaseId=e.get("DBId"), Result="8") for e in parameter.iter() if e.get("DBId")])
    return ""


class Handler(BaseHTTPRequestHandler):
    def reply(self, status, content_type, body):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlparse(self.path)
        name = os.path.basename(parse_qs(url.query).get("fileName", [""])[0])
        path = os.path.join(FOLDER, name)
        if not url.path.endswith("/GetDataByGivenFileNameForWeb") or not name or not os.path.isfile(path):
            return self.reply(404, "text/plain", "not found")
        with open(path, encoding="utf-8") as settings:
            self.reply(200, "application/xml; charset=utf-8", "<Response><Data>" + settings.read() + "</Data></Response>")

    def do_POST(self):
        envelope = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        call = envelope.find("{%s}Body/{%s}CommonMst" % (SOAP, TEMPURI))
        if call is None:
            return self.reply(404, "text/plain", "not found")
        parameter = call.find("{%s}parameter" % TEMPURI)
        result = common_mst(call.findtext("{%s}spName" % TEMPURI), call.findtext("{%s}transType" % TEMPURI),
                            parameter if parameter is not None else ET.Element("parameter"))
        self.reply(200, "text/xml; charset=utf-8",
                   '<s:Envelope xmlns:s="%s"><s:Body><CommonMstResponse xmlns="%s"><CommonMstResult>%s</CommonMstResult>'
                   '</CommonMstResponse></s:Body></s:Envelope>' % (SOAP, TEMPURI, escape(result)))

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    FOLDER = sys.argv[2]
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
