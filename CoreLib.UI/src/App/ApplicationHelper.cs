using System.Configuration;
using System.Windows;
using CoreLib.Helpers;
using CoreLib.Properties;
using CoreLib.SoftwareUpdater;

namespace CoreLib.UI.App
{
    /// <summary>
    /// The common start of the programs: exception handling, settings upgrade and the update check.
    /// </summary>
    public static class ApplicationHelper
    {
        public static void Application_Startup(ApplicationSettingsBase settings, Application application, string programName)
        {
            // Unhandled exceptions are logged and handled, so a tray program keeps running.
            application.DispatcherUnhandledException += (sender, e) =>
            {
                ExceptionHandling.HandleException(e.Exception);
                e.Handled = true;
            };

            // User settings are carried over once after the version changes.
            var version = new VersionChecker().GetCurrentVersion().ToString();
            if (CoreSettings.Default.Version != version)
            {
                settings.Upgrade();
                CoreSettings.Default.Upgrade();
                CoreSettings.Default.Version = version;
                CoreSettings.Default.Save();
            }

            var updater = new SoftwareUpdaterViewModel(new SoftwareUpdaterOptions
            {
                HideUserInterface = true,
                CheckForUpdates = true,
                DownloadAutomatically = true,
                InstallAutomatically = true
            }, programName);
            // No updater window is shown, so the restart into the new version is proceeded here.
            updater.PropertyChanged += (sender, e) =>
            {
                var succeededState = updater.CurrentState as SoftwareUpdaterSucceededState;
                if (succeededState != null)
                    succeededState.ProceedCommand.Execute(null);
            };
        }
    }
}
