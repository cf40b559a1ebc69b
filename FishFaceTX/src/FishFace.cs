/*
 * Wraps native calls into ftMscLib.dll to switch the lamp outputs of a ROBO TX Controller over a
 * COM port. OpenController must run first: it stores the device handle that SetMotor and
 * CloseController then use, and starts the transfer area. SetMotor turns one output on or off, and
 * Pause and Finish serve a console loop that waits and checks for Escape without blocking.
 * CloseController releases the handle and resets it, so a second call does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

// Zugriff auf den ROBO TX Controller über ftMscLib.dll

namespace FishFaceTX
{
    // Lampen an den Motorausgängen M1, M2, M3
    public enum Mot { Lampe1, Lampe2, Lampe3 }

    public enum Dir { An, Aus }

    public class FishFaceException : Exception
    {
        public FishFaceException(string message) : base(message) { }
    }

    public class FishFace
    {
        /// <summary>
        /// IntPtr.Zero means no controller is open; CloseController checks this before closing.
        /// </summary>
        private IntPtr handle = IntPtr.Zero;

        [DllImport("ftMscLib.dll", EntryPoint = "ftxOpenComDevice")]
        private static extern IntPtr ftxOpenComDevice(string comPort, uint baud, ref uint errorCode);

        [DllImport("ftMscLib.dll", EntryPoint = "ftxStartTransferArea")]
        private static extern uint ftxStartTransferArea(IntPtr handle);

        [DllImport("ftMscLib.dll", EntryPoint = "ftxCloseDevice")]
        private static extern uint ftxCloseDevice(IntPtr handle);

        [DllImport("ftMscLib.dll", EntryPoint = "SetOutMotorValues")]
        private static extern uint SetOutMotorValues(IntPtr handle, int shmId, int motorIdx, int duty_p, int duty_m);

        public void OpenController(string comPort)
        {
            uint errorCode = 0;
            // The port is opened at 38400 baud, and on failure the library fills errorCode, which
            // goes into the exception text.
            handle = ftxOpenComDevice(comPort, 38400, ref errorCode);
            if (handle == IntPtr.Zero)
            {
                throw new FishFaceException("Kein Controller an " + comPort + " (Fehler " + errorCode + ")");
            }
            ftxStartTransferArea(handle);
        }

        public void SetMotor(Mot m, Dir d)
        {
            // The enum order gives the output index, so Lampe1 is output 0; Dir.An sets the first
            // duty value to 512 and Dir.Aus sets it to 0.
            SetOutMotorValues(handle, 0, (int)m, d == Dir.An ? 512 : 0, 0);
        }

        public void Pause(int ms)
        {
            Thread.Sleep(ms);
        }

        // true, sobald die ESC-Taste gedrückt wurde; wartet nie auf eine Taste
        public bool Finish()
        {
            // Buffered keys are read and discarded one by one, so earlier key presses do not block
            // the check; the first Escape returns true at once.
            while (Console.KeyAvailable)
            {
                if (Console.ReadKey(true).Key == ConsoleKey.Escape)
                {
                    return true;
                }
            }
            return false;
        }

        public void CloseController()
        {
            if (handle != IntPtr.Zero)
            {
                ftxCloseDevice(handle);
                handle = IntPtr.Zero;
            }
        }
    }
}
