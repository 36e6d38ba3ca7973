#!/usr/bin/env python3
"""Stand-in for the simulation web service that simulated members run (not available here).

It keeps the map files posted to it in a folder, one subfolder per model and instance:
    FOLDER/<model>/<instance>/send.map and receive.map
and answers the two calls the program makes:
    GET  /interconnect/api/v1/model/list
         -> {"<model>": {"<instance>": {"send.guid": "...", "receive.guid": "..."}}}
         built from the files it holds; a GUID is "" where its file is missing or has no GUID line.
    POST /interconnect?model_type=<model>&instance=<instance>   (multipart upload of one map file)
         stores the file as the instance's send or receive map, told apart by its content.

Usage: simulation_service.py --port PORT --folder FOLDER   (listens on 127.0.0.1 only)
"""
import argparse
import email.parser
import json
import os
import re
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

RECEIVE_GUID = re.compile(r"^\s*<GUID=(.*?)>?$")   # data_header_RECEIVER's GUID line
SEND_GUID = re.compile(r"GUID: (.*)$")             # the marker data_header_SENDER parses


def map_kind(text):
    """'receive' for a receive map, 'send' for a send map, None for anything else."""
    if "* receiver blocks data" in text or any(RECEIVE_GUID.match(l) for l in text.splitlines()):
        return "receive"
    if "* sender data" in text or any(SEND_GUID.search(l) for l in text.splitlines()):
        return "send"
    return None


def guid_of(path, pattern):
    if not os.path.isfile(path):
        return ""
    with open(path, encoding="utf-8", errors="replace") as f:
        for line in f:
            m = pattern.search(line.rstrip("\r\n"))
            if m:
                return m.group(1)
    return ""


def model_list(folder):
    models = {}
    for model in sorted(os.listdir(folder)):
        model_dir = os.path.join(folder, model)
        if not os.path.isdir(model_dir):
            continue
        models[model] = {}
        for instance in sorted(os.listdir(model_dir)):
            inst_dir = os.path.join(model_dir, instance)
            models[model][instance] = {
                "send.guid": guid_of(os.path.join(inst_dir, "send.map"), SEND_GUID),
                "receive.guid": guid_of(os.path.join(inst_dir, "receive.map"), RECEIVE_GUID),
            }
    return models


def uploaded_file(content_type, body):
    """The content of the first file part of a multipart/form-data body."""
    message = email.parser.BytesParser().parsebytes(b"Content-Type: " + content_type.encode() + b"\r\n\r\n" + body)
    for part in message.walk():
        if part.get_filename() is not None:
            return part.get_payload(decode=True)
    return None


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, data, content_type="text/plain"):
        payload = data.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(payload)))
        self.end_headers()
        self.wfile.write(payload)

    def do_GET(self):
        if urlparse(self.path).path != "/interconnect/api/v1/model/list":
            return self.answer(404, "not found")
        self.answer(200, json.dumps(model_list(self.server.folder)), "application/json")

    def do_POST(self):
        url = urlparse(self.path)
        query = parse_qs(url.query)
        model = query.get("model_type", [""])[0]
        instance = query.get("instance", [""])[0]
        if url.path != "/interconnect" or not re.fullmatch(r"[\w.-]+", model) or not re.fullmatch(r"\d+", instance):
            return self.answer(400, "expected POST /interconnect?model_type=M&instance=N")
        body = self.rfile.read(int(self.headers.get("Content-Length", "0")))
        content = uploaded_file(self.headers.get("Content-Type", ""), body)
        kind = map_kind(content.decode("utf-8", "replace")) if content is not None else None
        if kind is None:
            return self.answer(400, "no send or receive map in the upload")
        inst_dir = os.path.join(self.server.folder, model, instance)
        os.makedirs(inst_dir, exist_ok=True)
        with open(os.path.join(inst_dir, kind + ".map"), "wb") as f:
            f.write(content)
        self.answer(200, "stored " + kind + " map of " + model + " instance " + instance)

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--folder", required=True)
    args = parser.parse_args()
    os.makedirs(args.folder, exist_ok=True)
    server = HTTPServer(("127.0.0.1", args.port), Handler)
    server.folder = args.folder
    server.serve_forever()


if __name__ == "__main__":
    main()
