"""For the stand-ins in stubs/: a pseudo-terminal in raw mode whose slave is
linked to a path, to be typed in the program's port box."""
import os, signal, sys, tty


def open_link(path):
    master, slave = os.openpty()
    tty.setraw(slave)  # the slave stays open, so the program may open and close it
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    return master


def read_exact(fd, n):
    data = b''
    while len(data) < n:
        data += os.read(fd, n - len(data))
    return data
