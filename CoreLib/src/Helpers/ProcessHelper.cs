using CoreLib.Interfaces;
using System.Diagnostics;

namespace CoreLib.Helpers
{
    class ProcessHelper : IProcessHelper
    {
        #region IProcessHelper Members

        public void Reboot(string processName)
        {
            Process.Start(processName);
            Process.GetCurrentProcess().Kill();
        }

        #endregion
    }
}
