#!/usr/bin/env python3
"""Stand-in for the game's server: answers a registration (action=Giris) with a new player id, the next
number, and keeps each player's level from action=LevelUpdate, in memory. Prints each request it takes.
Usage: python3 stubs/game_server.py PORT   (listens on 127.0.0.1)"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

levels = {}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode()
        form = {key: values[0] for key, values in parse_qs(body).items()}
        answer = ""
        if form.get("action") == "Giris":
            answer = str(len(levels) + 1)
            levels[answer] = "1"
            print("registered player", answer, flush=True)
        elif form.get("action") == "LevelUpdate":
            levels[form.get("id")] = form.get("Level")
            print("player", form.get("id"), "level", form.get("Level"), flush=True)
        else:
            print("unknown request", form, flush=True)
        self.send_response(200)
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer.encode())

    def log_message(self, *args):
        pass


server = HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print("game server listening on port", server.server_port, flush=True)
server.serve_forever()
