#!/usr/bin/env python3
"""Stand-in for the signal controller (Modbus I/O box) on a serial line (replaces the device).

At its end of a pty pair it reads the program's 8-byte output frames (01 05 00 n FF|00 00 crc)
and prints "Y<n+1> on" / "Y<n+1> off" (other frames as "frame <hex>"). When the file given by
--input-file appears, it sends the 6-byte input reply 01 02 01 <byte> <crc lo> <crc hi> with the
byte written in that file (e.g. `echo 0x01 > F`; 1 = X1) and deletes the file.
Example: signalcontrol.py /tmp/ttyD --input-file /tmp/sc_input
"""
import argparse, os, select, sys, tty

ap = argparse.ArgumentParser()
ap.add_argument("pty")
ap.add_argument("--input-file", default="/tmp/signalcontrol_input")
a = ap.parse_args()


def crc16(data):  # Modbus RTU CRC, sent low byte first
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


def log(s):
    print(s, flush=True)


fd = os.open(a.pty, os.O_RDWR | os.O_NOCTTY)
tty.setraw(fd)
buf = b""
while True:
    if select.select([fd], [], [], 0.1)[0]:
        buf += os.read(fd, 256)
    while len(buf) >= 8:
        f, buf = buf[:8], buf[8:]
        if f[:3] == b"\x01\x05\x00" and f[4:6] in (b"\xff\x00", b"\x00\x00") and crc16(f[:6]) == f[6:]:
            log("Y%d %s" % (f[3] + 1, "on" if f[4] else "off"))
        else:
            log("frame " + f.hex(" "))
    if os.path.exists(a.input_file):
        try:
            with open(a.input_file) as fi:
                text = fi.read().strip()
            os.unlink(a.input_file)
            reply = bytes([1, 2, 1, int(text, 0) & 0xFF])
        except (OSError, ValueError) as e:
            log("bad input file: %s" % e)
            continue
        os.write(fd, reply + crc16(reply))
        log("input %s sent" % reply[3:].hex())
