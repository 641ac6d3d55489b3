/*
 * Restarts the program by launching the given executable and then killing the current process at
 * once.
 */
using CoreLib.Interfaces;
using System.Diagnostics;

namespace CoreLib.Helpers
{
    class ProcessHelper : IProcessHelper
    {
        #region IProcessHelper Members

        public void Reboot(string exePath)
        {
            Process.Start(exePath);
            Process.GetCurrentProcess().Kill();
        }

        #endregion
    }
}
