#!/bin/sh
# Stand-in for the eye tracker's program (a device's): it moves no cursor, the example does that.
# It runs until it is closed or the game that started it ends.
while kill -0 $PPID 2>/dev/null; do sleep 1; done
