/*
 * Hidden tray window that keeps serial listeners running: at construction and then every five
 * minutes it stops all listeners and reopens every port the system lists, reporting the result in
 * a balloon tip. Menu handlers rescan, send a test query, show the version or close the window,
 * and closing stops the listeners.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Timers;
using System.Windows;
using CoreLib;
using CoreLib.SoftwareUpdater;
using CoreLib.UI.TaskbarNotification;
using InternetTime.UI.Univess;

namespace InternetTime.UI.Views
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Holds every open listener; each rescan and the close handler go through it.
        /// </summary>
        private readonly CommunicationLoop _loop;
        private Timer _timer;
        public MainWindow()
        {
            InitializeComponent();
            Visibility = Visibility.Hidden;
            _loop = new CommunicationLoop();
            // A window that is hidden before it is shown gets no Loaded event: the ports open here.
            MainWindow_OnLoaded(this, null);
        }
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            RefreshPorts();
            // 300000 ms gives a rescan every five minutes.
            _timer = new Timer(300000)
            {
                AutoReset = true
            };
            // System.Timers raises this on a thread-pool thread, so the rescan is handed to the UI
            // thread, where the menu's rescan runs too.
            _timer.Elapsed += (x, y) => Dispatcher.Invoke(RefreshPorts);
            _timer.Start();
        }

        private void RefreshPorts()
        {
            // Stopping first releases the ports this process holds, so Start can open them again
            // instead of failing on ports still in use.
            _loop.Stop();
            var message = _loop.Start(SerialPort.GetPortNames(), new InternetTimeClient());
            // An empty message means no port opened, whether none exist or all failed.
            if (message == "")
            {
                MyNotifyIcon.ShowBalloonTip("Brivimex InternetTime", "NO Serial ports found!!!! "+message, BalloonIcon.Error);
            }
            else
            {
                MyNotifyIcon.ShowBalloonTip("Brivimex InternetTime", "Listening on ports "+message, BalloonIcon.Info);
            }
        }

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Settings_OnClick(object sender, RoutedEventArgs e)
        {
            // The Settings item only rescans the ports.
            RefreshPorts();
        }

        private void Test_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var timezoneOffsetHours = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
                var webservice = new InternetTimeClient();
                // Sends the same query layout as a device request, with a fixed text before the
                // bar, then shows the decoded reply or the exception.
                var response = webservice.GetInfoRecord("TestModus|" + timezoneOffsetHours.ToString(CultureInfo.InvariantCulture));
                MessageBox.Show(new string(Encoding.Default.GetChars(response)));
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            _loop.Stop();
        }

        private void About_OnClick(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Version "+new VersionChecker().GetCurrentVersion());
        }
    }
}
