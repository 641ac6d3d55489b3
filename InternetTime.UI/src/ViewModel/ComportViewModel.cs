/*
 * View-model holding a port's name, an in-use text and its SerialPort.
 */
using System.IO.Ports;
using CoreLib.ViewModels;

namespace InternetTime.UI.ViewModel
{
    internal class ComportViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public string InUse { get; set; }
        public SerialPort Port { get; set; }
    }
}
