// Stand-in for the maker's InternetTime web service, which can't be had here: hosts IInternetTime
// over basicHttpBinding at http://localhost:8733/InternetTime, or the address given as the first
// argument, and answers GetInfoRecord with this machine's time for the caller's UTC offset.
using System;
using System.Globalization;
using System.ServiceModel;
using System.Text;

namespace InternetTimeService
{
    public class InternetTimeService : IInternetTime
    {
        /// <summary>
        /// info is "device data|UTC offset in hours"; the answer is the time there as text.
        /// </summary>
        public byte[] GetInfoRecord(string info)
        {
            var separator = info.LastIndexOf('|');
            double offsetHours;
            if (separator < 0 || !double.TryParse(info.Substring(separator + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out offsetHours))
                throw new FaultException("Expected 'device data|UTC offset in hours', got '" + info + "'");
            var time = DateTime.UtcNow.AddHours(offsetHours);
            return Encoding.ASCII.GetBytes(time.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
        }
    }

    public static class Program
    {
        public const string DefaultAddress = "http://localhost:8733/InternetTime";

        public static ServiceHost Open(string address)
        {
            var host = new ServiceHost(typeof(InternetTimeService), new Uri(address));
            host.AddServiceEndpoint(typeof(IInternetTime), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : DefaultAddress;
            using (var host = Open(address))
            {
                Console.WriteLine("InternetTime web service stand-in at " + address + ", Enter stops it");
                Console.ReadLine();
            }
        }
    }
}
