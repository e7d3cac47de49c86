/*
 * Wraps two coredll.dll calls as static helpers: one minimizes a form's window, the other forces
 * the device to power off.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PowerTweaker2
{
    class NativeMethods
    {
        const int SW_MINIMIZE = 6;
        const int POWER_STATE_ON = 0x00010000 ;
        const int POWER_STATE_OFF = 0x00020000;
        const int POWER_STATE_SUSPEND = 0x00200000;
        const int POWER_FORCE = 0x00001000;
        const int POWER_STATE_RESET = 0x00800000;

        [DllImport("coredll.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetSystemPowerState(string psState, int StateFlags, int Options);

        public static void HideForm(Form form)
        {
            ShowWindow(form.Handle, SW_MINIMIZE);
        }

        public static void ForcePowerOff()
        {
            // A null state name lets SetSystemPowerState pick the state from the flags, and
            // POWER_FORCE requests the change without waiting; the return value and last error are
            // not read.
            SetSystemPowerState(null, POWER_STATE_OFF, POWER_FORCE);
        }

    }
}
