#!/usr/bin/env python3
"""Stand-in for the weighing scale on a serial line (replaces the scale device).

At its end of a pty pair it writes a frame every --interval seconds: the first character of
--identifier, then the weight as --len - 1 characters, reversed with --reverse 1 (the program's
WeightLen, IDentifier and IsReversal). The weight is --weight, or the text of --weight-file,
reread every frame so a try can change it while this runs. A number is zero-padded on the left;
other text is sent as is, space-padded or cut to the length (to try the bad-format path).
Example: scale.py /tmp/ttyB --weight-file /tmp/weight --identifier = --len 8 --reverse 1
"""
import argparse, errno, os, time, tty

ap = argparse.ArgumentParser()
ap.add_argument("pty")
ap.add_argument("--weight", default="0.00")
ap.add_argument("--weight-file")
ap.add_argument("--identifier", default="=")
ap.add_argument("--len", type=int, default=8)
ap.add_argument("--reverse", default="0")
ap.add_argument("--interval", type=float, default=0.1)
a = ap.parse_args()


def field(text):
    n = a.len - 1
    try:
        float(text)
        s = text.zfill(n)[:n]
    except ValueError:
        s = text.ljust(n)[:n]
    return s[::-1] if a.reverse == "1" else s


fd = os.open(a.pty, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
tty.setraw(fd)
while True:
    text = a.weight
    if a.weight_file:
        try:
            with open(a.weight_file, encoding="utf-8") as f:
                text = f.read().strip()
        except OSError:
            pass
    try:
        os.write(fd, (a.identifier[0] + field(text)).encode("utf-8"))
    except OSError as e:  # a full line drops frames, as a real one would
        if e.errno != errno.EAGAIN:
            raise
    time.sleep(a.interval)
