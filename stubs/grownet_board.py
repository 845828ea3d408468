#!/usr/bin/env python3
"""Stand-in for a GrowNET controller board, which can't be had here.

It opens a pseudo-terminal linked to PATH and answers, for its bus and address,
the packets that src/comBase.cs builds, in the forms that comBase reads back.
It keeps the board's state from what it is sent and answers from that state;
its sensor readings are made up from a count of readings. Each packet answered
is printed.
usage: grownet_board.py PATH [--bus N] [--address N] [--device SXE]"""
import argparse, datetime, os, select, time
from ptylink import open_link

FIXED = {0xD0: 0, 0xDF: 0, 0xFD: 0, 0xFA: 0, 0xDE: 0, 0xCD: 8, 0xCB: 8, 0xCC: 1, 0xC9: 1, 0xD1: 4, 0xCF: 8,
         0xC6: 1, 0xC7: 2, 0xC5: 2, 0xC4: 4, 0xCE: 2, 0xC2: 1, 0xC3: 5, 0xC1: 1, 0xC8: 1}
IDENTITY = {0xCD: 0xDF, 0xFE: 0xFD, 0xCB: 0xFA, 0xCC: 0xDE}  # write command: read command
RECORD = {'SXG': 17, 'SXW': 17, 'GXH': 15, 'GXH+': 15}  # Functions.formatData's record lengths; others 13
ACCESSORY = {0: 'RELAY', 1: 'MX1', 2: 'DOSER'}
KEY = b'\xA8\xC7'


def checksum(data):
    return (sum(~b & 0xFF for b in data) + 1) & 0xFF


def args_length(cmd, args):
    """How many argument bytes the command carries, or None where only the checksum tells (CA)."""
    if cmd in FIXED:
        return FIXED[cmd]
    if cmd in (0xD2, 0xFE):
        return args[0] + 1 if args else None
    if cmd == 0xD3 and len(args) >= 2:
        return {0: 2 + 22 * args[1], 1: 60, 2: 18 + 4 * args[1]}.get(args[0])
    return None


class Board:
    def __init__(self, bus, address, device):
        self.bus, self.address, self.device = bus, address, device
        self.log = []
        self.readings = 0
        self.erase()

    def erase(self):
        self.identity = {0xDF: b'', 0xFD: b'', 0xFA: b'', 0xDE: b''}
        self.offsets = [0, 0, 0, 0]
        self.unit = self.board_type = self.duplex = self.mini_master = 0
        self.uart = (0, 0)
        self.intervals = b''
        self.set_clock(datetime.datetime(2000, 1, 1))
        self.accessory = None
        self.motors = [0] * 6
        self.relays = 0
        self.switchings = [0] * 8
        self.position, self.moving, self.travel = 0, 0, 60

    def set_clock(self, when):
        self.clock_base, self.clock_at = when, time.time()

    def clock(self):
        return self.clock_base + datetime.timedelta(seconds=int(time.time() - self.clock_at))

    def sensors(self):
        n = self.readings % 8
        values = [2200 + 25 * n, 5500 - 50 * n, 300 + 10 * n, 400 + 5 * n]  # temp, RH (hundredths), light, CO2
        values = [(v + o) & 0xFFFF for v, o in zip(values, self.offsets)]
        if self.unit:
            values[0] = values[0] * 9 // 5 + 3200
        self.readings += 1
        now = self.clock()
        record = bytes([now.month, now.day, now.hour, now.minute, now.second])
        record += b''.join(v.to_bytes(2, 'big') for v in values)
        self.log.append(record.ljust(RECORD.get(self.device, 13), b'\0'))
        return 'TEMP%s=%.2f RH=%.2f LIGHT=%d CO2=%d' % ('CF'[self.unit], values[0] / 100, values[1] / 100, values[2], values[3])

    def status(self):
        return ('TYPE=%d UNIT=%s DUPLEX=%d UART=%d,%d MINIMASTER=%d INTERVALS=%s OFFSETS=%s CLOCK=%s ACCESSORY=%s'
                % (self.board_type, 'CF'[self.unit], self.duplex, self.uart[0], self.uart[1], self.mini_master,
                   ','.join(str(i) for i in self.intervals), ','.join(str(o) for o in self.offsets),
                   self.clock().strftime('%m-%d-%Y,%H:%M:%S'),
                   '%s,%d' % self.accessory if self.accessory else 'NONE'))

    def frame(self, body):
        """FF AA bus body, then the checksum over body and 0A."""
        return bytes([0xFF, 0xAA, self.bus]) + body + bytes([checksum(body), 0x0A])

    def reply(self, code, data):
        """A D2 reply: FF AA bus 2D code data, checksum 0A."""
        return self.frame(bytes([0x2D, code]) + data)

    def answer(self, cmd, args):
        if cmd in (0xD0, 0xDF, 0xFD, 0xFA, 0xDE, 0xC9):
            text = self.sensors() if cmd == 0xD0 else self.status() if cmd == 0xC9 else self.identity[cmd]
            data = text.encode('latin-1') if isinstance(text, str) else text
            return self.frame(bytes([self.address, len(data)]) + data)
        if cmd == 0xD1:
            data = b''.join(self.log)
            return self.frame(bytes([self.address]) + len(data).to_bytes(4, 'big') + data)
        if cmd == 0xD2:
            return self.subcommand(args[0], args[1], args[2:])
        if cmd in IDENTITY:
            self.identity[IDENTITY[cmd]] = args[1:] if cmd == 0xFE else args
        elif cmd == 0xC4 and args[2] < 4:
            self.offsets[args[2]] = int.from_bytes(args[:2], 'big', signed=True)
        elif cmd == 0xC5 and args == KEY:
            self.offsets = [0, 0, 0, 0]
        elif cmd == 0xC7 and args == KEY:
            self.erase()
        elif cmd == 0xC8:
            self.unit = 1 if args[0] else 0
        elif cmd == 0xC6:
            self.board_type = args[0]
        elif cmd == 0xC2:
            self.duplex = args[0]
        elif cmd == 0xC1:
            self.mini_master = args[0]
        elif cmd == 0xC3:
            self.uart = (int.from_bytes(args[:4], 'big'), args[4])
        elif cmd == 0xCA:
            self.intervals = args
        elif cmd == 0xCF:
            self.set_clock(datetime.datetime((args[6] << 8) | args[7], args[1], args[2], args[3], args[4], args[5]))
        elif cmd == 0xD3:
            self.accessory = (ACCESSORY.get(args[0], str(args[0])), len(args))
        elif cmd == 0xCE:
            self.bus, self.address = args[0], args[1]
        return b'\xAA'

    def subcommand(self, length, code, data):
        if code == 0x6A:
            return self.reply(0x6A, bytes([len(self.motors)] + self.motors))
        if code == 0x71:
            return self.reply(0x71, bytes([1, self.relays]))
        if code == 0x57:
            counts = [sum(self.switchings)] + self.switchings
            return self.reply(0x57, bytes([4 * len(counts)]) + b''.join(c.to_bytes(4, 'big') for c in counts))
        if code == 0x86:
            return self.reply(0x86, bytes([self.bus, self.position, 0, self.moving]))
        if code == 0x53:
            self.motors = [0] * 6
        elif code in (0x33, 0x34, 0x37) and length in (2, 6):  # continuous, or PWM for a time
            motor = data[1] if length == 6 else data[0]
            if not 1 <= motor <= 6:
                return self.reply(0xAC, b'')
            self.motors[motor - 1] = data[4] if length == 6 else 100
        elif code in (0x70, 0x77):  # cycle times, or on/off for a time
            relay = data[0]
            if not 1 <= relay <= 8:
                return self.reply(0xAC, b'')
            on = (data[1] << 8 | data[2]) > 0 if code == 0x70 else data[1] != 0
            bit = 1 << (relay - 1)
            if on != bool(self.relays & bit):
                self.relays ^= bit
                self.switchings[relay - 1] += 1
        elif code == 0x37:  # MX1: forward (1) or reverse for a time in seconds
            step = (data[1] << 8 | data[2]) * 100 // max(self.travel, 1)
            self.moving = 1 if data[0] == 1 else 2
            self.position = max(0, min(100, self.position + (step if self.moving == 1 else -step)))
        elif code == 0x84:
            self.travel = data[1] << 8 | data[2]
        elif code == 0x87:
            self.position = min(data[0], 100)
        elif code == 0x88:
            target = min(data[0], 100)
            self.moving = 0 if target == self.position else 1 if target > self.position else 2
            self.position = target
        return b'\xAA'


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument('path')
    parser.add_argument('--bus', type=int, default=1)
    parser.add_argument('--address', type=int, default=2)
    parser.add_argument('--device', default='SXE')
    opts = parser.parse_args()
    board = Board(opts.bus, opts.address, opts.device)
    fd = open_link(opts.path)
    print('GrowNET board stand-in on %s, bus %d, address %d' % (opts.path, board.bus, board.address), flush=True)
    buf = b''
    while True:
        if not select.select([fd], [], [], 0.5)[0]:
            if len(buf) >= 5 and buf[2:4] == bytes([board.bus, board.address]):
                print('in  %s: bad packet' % buf.hex(' '), flush=True)
                os.write(fd, b'\x55')
            buf = b''
            continue
        buf += os.read(fd, 4096)
        while buf:
            start = buf.find(b'\xFF\xAA')
            buf = buf[start:] if start >= 0 else buf[-1:] if buf[-1:] == b'\xFF' else b''
            if len(buf) < 5:
                break
            n = args_length(buf[4], buf[5:])
            if n is not None:
                if len(buf) < 7 + n:
                    break
                packet, buf = buf[:7 + n], buf[7 + n:]
            elif len(buf) >= 7 and buf[-1] == 0x0A and buf[-2] == checksum(buf[3:-2]):
                packet, buf = buf, b''
            else:
                break
            if packet[2:4] != bytes([board.bus, board.address]):
                continue
            if packet[-2] != checksum(packet[3:-2]) or packet[-1] != 0x0A:
                out = b'\x55'
            else:
                out = board.answer(packet[4], packet[5:-2])
            print('in  %s\nout %s' % (packet.hex(' '), out.hex(' ')), flush=True)
            os.write(fd, out)


if __name__ == '__main__':
    main()
