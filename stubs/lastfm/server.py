#!/usr/bin/env python3
"""Stand-in for the Last.fm web service's track.getInfo, on 127.0.0.1 at the port given on the
command line. It answers from tracks.tsv beside it (artist, track, album; artist and track matched
without regard to case) and serves a blank PNG as every album's cover."""
import os
import struct
import sys
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs
from xml.sax.saxutils import escape

TRACKS = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'tracks.tsv')


def blank_png(size=300):
    def chunk(kind, data):
        return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    rows = b''.join(b'\0' + b'\xff' * 3 * size for _ in range(size))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', size, size, 8, 2, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(rows)) + chunk(b'IEND', b''))


def find_album(artist, track):
    with open(TRACKS, encoding='utf-8') as f:
        for line in f:
            fields = line.rstrip('\n').split('\t')
            if len(fields) == 3 and fields[0].lower() == artist.lower() and fields[1].lower() == track.lower():
                return fields[2]
    return None


class Handler(BaseHTTPRequestHandler):
    def reply(self, content_type, body):
        self.send_response(200)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('ascii'),
                        keep_blank_values=True)
        value = lambda name: form.get(name, [''])[0]
        album = find_album(value('artist'), value('track')) if value('method') == 'track.getInfo' else None
        if album is None:
            xml = '<lfm status="failed"><error code="6">Track not found</error></lfm>'
        else:
            cover = 'http://%s:%d/cover.png' % self.server.server_address
            xml = ('<lfm status="ok"><track><name>%s</name><artist><name>%s</name></artist><album>'
                   '<artist>%s</artist><title>%s</title><image size="extralarge">%s</image></album>'
                   '</track></lfm>') % tuple(escape(v) for v in (value('track'), value('artist'), value('artist'), album, cover))
        self.reply('text/xml; charset=utf-8', ('<?xml version="1.0" encoding="utf-8"?>\n' + xml).encode('utf-8'))

    def do_GET(self):
        if self.path == '/cover.png':
            self.reply('image/png', blank_png())
        else:
            self.send_error(404)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
