/*
 * Shows a message and kills this process when another process of the same name is running;
 * otherwise passes startup to the shared application helper.
 */
using System.Diagnostics;
using System.Windows;

namespace InternetTime.UI.Views
{
    public partial class App
    {
        void Application_Startup(object sender, StartupEventArgs e)
        {
            var processName = Process.GetCurrentProcess().ProcessName;
            if (Process.GetProcessesByName(processName).Length > 1)
            {
                MessageBox.Show("Program '" + processName + "' already running, please check the tray icon bar");
                // Kill ends this process at once, so the helper call runs only in the first
                // instance.
                Process.GetCurrentProcess().Kill();
            }
            
            CoreLib.UI.App.ApplicationHelper.Application_Startup(InternetTime.UI.Properties.Settings.Default, this, CoreLib.SoftwareUpdater.Defines.InternetTime);
        }
    }
}
