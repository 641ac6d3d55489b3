using System.IO.Ports;

namespace InternetTime.UI.Univess
{
    public static class SerialPortFactory
    {
        /// <summary>
        /// Opens the port with the default line settings: 9600 baud, 8N1, no handshake. A port that
        /// can't open throws.
        /// </summary>
        public static SerialPort CreateAndOpenPort(string portName)
        {
            var port = new SerialPort(portName);
            port.Open();
            return port;
        }
    }
}
