#!/usr/bin/env python3
"""Stand-in for the radio modem (E22 / E28 module in configuration mode) on a pseudo-terminal.

Usage: modem.py MODEL [PORT]
MODEL is one of the names below; PORT (default /dev/ttyUSB0) becomes a link to the pty.
The module's registers are kept in memory and changed by writes; every answer is built from
them. Commands that the model's family would not answer are ignored.
"""
import os
import select
import signal
import sys
import time
import tty

E22_MODELS = {"E22-400T22S": 24, "E22-400T33S": 24, "E22-900T22S": 19, "E22-900T30S": 19}
E28_MODELS = {"E28-2G4T12S": 12, "E28-2G4T27SX": 27}

E22_READ = b"\xC1\x00\x07"
E22_WRITE = b"\xC0\x00\x07"
E28_ID = b"\xC3\xC3\xC3"
E28_READ = b"\xC1\xC1\xC1"


class Modem:
    def __init__(self, model):
        self.model = model
        self.e22 = model in E22_MODELS
        if self.e22:
            # address 0x0102, NET ID 5, 9600 8O1 4.8 kbit/s, 128-byte packets, power code 3,
            # the band's channel, WOR cycle 4
            self.registers = bytearray([0x01, 0x02, 0x05, (3 << 5) | (1 << 3) | 3, (1 << 6) | 3,
                                        E22_MODELS[model], 0x04])
            self.firmware = b"FW-E22-1.4"
        else:
            # address 0x0103, 8O1 9600 50 kbit/s, channel 30, master, power code 3
            self.registers = bytearray([0x01, 0x03, (1 << 6) | (2 << 3) | 4, 30, 0x80 | 3])
            self.version = 35

    def commands(self):
        """(request prefix, total request length, handler) for the model's family."""
        if self.e22:
            return [(b"AT+DEVTYPE=?", 12, lambda req: self.model.encode() + b"\r\n\0"),
                    (b"AT+FWCODE=?", 11, lambda req: self.firmware + b"\r\n\0"),
                    (E22_READ, 3, lambda req: E22_READ + bytes(self.registers)),
                    (E22_WRITE, 3 + len(self.registers), self.write_e22)]
        return [(E28_ID, 3, lambda req: bytes([0xC3, 0, 0x28, 0x01, E28_MODELS[self.model], 0,
                                               self.version // 10, (self.version % 10) << 4])),
                (E28_READ, 3, lambda req: b"\xC0" + bytes(self.registers)),
                (b"\xC0", 1 + len(self.registers), self.write_e28)]

    def write_e22(self, req):
        self.registers[:] = req[3:]
        return E22_READ + bytes(self.registers)

    def write_e28(self, req):
        self.registers[:] = req[1:]
        return b"\xC0" + bytes(self.registers)

    def answer(self, buf):
        """Consumes whole requests from the front of buf; returns (answers, rest of buf)."""
        out = b""
        while buf:
            for prefix, length, handler in self.commands():
                if buf[:len(prefix)] == prefix[:len(buf)]:
                    if len(buf) < length:
                        return out, buf
                    out += handler(buf[:length])
                    buf = buf[length:]
                    break
            else:
                buf = buf[1:]
        return out, buf


def main():
    if len(sys.argv) < 2 or sys.argv[1] not in {**E22_MODELS, **E28_MODELS}:
        sys.exit("usage: modem.py MODEL [PORT]; MODEL: " + " ".join(list(E22_MODELS) + list(E28_MODELS)))
    modem = Modem(sys.argv[1])
    port = sys.argv[2] if len(sys.argv) > 2 else "/dev/ttyUSB0"
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.islink(port):
        os.remove(port)
    os.symlink(os.ttyname(slave), port)
    signal.signal(signal.SIGTERM, lambda *args: sys.exit(0))
    print("%s on %s -> %s" % (modem.model, port, os.ttyname(slave)), flush=True)
    buf, last = b"", time.time()
    try:
        while True:
            if select.select([master], [], [], 0.5)[0]:
                buf += os.read(master, 256)
                last = time.time()
                out, buf = modem.answer(buf)
                if out:
                    os.write(master, out)
            elif buf and time.time() - last > 1:
                buf = b""  # an unfinished request is dropped
    finally:
        os.remove(port)


if __name__ == "__main__":
    main()
