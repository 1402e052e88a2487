// Stand-in for XInputDotNetPure (game pad input): not the real library. There is no pad here: each
// vibration writes a line to the console saying what it set.
using System;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class GamePad
    {
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) =>
            Console.WriteLine($"[pad] {playerIndex} vibration left {leftMotor} right {rightMotor}");
    }
}
