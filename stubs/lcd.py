#!/usr/bin/env python3
"""Stand-in for the LCD that LCDManager downloads fonts and logos to, which
can't be had here. It opens a pseudo-terminal linked to PATH and answers the
download: the mode byte (BA purge, AB no purge) with 'U', then for each of the
five arrays a 2-byte big-endian length, 06 after each block of at most 255
bytes and 06 at its end. It prints the mode and each array's length.
usage: lcd.py PATH"""
import os, sys
from ptylink import open_link, read_exact

ARRAYS = 5  # font1, font2, font3, logo_header, a start screen


def main():
    fd = open_link(sys.argv[1])
    print('LCD stand-in on %s' % sys.argv[1], flush=True)
    while True:
        mode = read_exact(fd, 1)[0]
        if mode not in (0xBA, 0xAB):
            continue
        print('mode %s' % ('purge' if mode == 0xBA else 'no purge'), flush=True)
        os.write(fd, b'U')
        for i in range(ARRAYS):
            length = int.from_bytes(read_exact(fd, 2), 'big')
            left = length
            while left > 0:
                left -= len(read_exact(fd, min(255, left)))
                os.write(fd, b'\x06')
            os.write(fd, b'\x06')
            print('array %d: %d bytes' % (i + 1, length), flush=True)


if __name__ == '__main__':
    main()
