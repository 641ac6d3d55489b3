using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace CoreLib.Helpers
{
    public class NtpClient
    {
        /// <summary>
        /// Gets network time from "time-a.nist.gov" NTP server
        /// </summary>
        public static DateTime GetNetworkTime()
        {
            return GetNetworkTime("time-a.nist.gov");
        }

        /// <summary>
        /// Gets network time from the ntpServer argument.
        /// </summary>
        public static DateTime GetNetworkTime(string ntpServer)
        {
            IPAddress[] addresses = Dns.GetHostEntry(ntpServer).AddressList.Where(a => a.AddressFamily == AddressFamily.InterNetwork).ToArray();
            if (addresses == null || addresses.Length == 0)
                throw new ArgumentException("Could not resolve ip address from '" + ntpServer + "'.", "ntpServer");

            IPEndPoint ep = new IPEndPoint(addresses[0], 123);
            return GetNetworkTime(ep);
        }

        /// <summary>
        /// Gets network time from a specified IPEndPoint.
        /// </summary>
        public static DateTime GetNetworkTime(IPEndPoint ep)
        {
            //NTP message size (RFC 2030)
            byte[] ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            //Create a UDP socket and connect to the server using port 123 - NTP uses UDP
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                socket.Connect(ep);

                //Clear the remaining fields of the request
                for (int i = 1; i < 48; i++)
                    ntpData[i] = 0;

                //Send the NTP packet to the server
                socket.Send(ntpData);

                //Wait up to 3 seconds to receive the reply
                socket.ReceiveTimeout = 3000;
                socket.Receive(ntpData);
            }
            finally
            {
                //Terminate socket connection
                socket.Close();
            }

            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            byte serverReplyTime = 40;

            //Get the seconds part
            ulong intPart = 0;
            //Get the seconds fraction
            ulong fractPart = 0;

            for (int i = 0; i <= 3; i++)
                intPart = 256 * intPart + ntpData[serverReplyTime + i];

            for (int i = 4; i <= 7; i++)
                fractPart = 256 * fractPart + ntpData[serverReplyTime + i];

            //1. Convert seconds to milliseconds
            //2. Convert the seconds fraction to milliseconds
            //3. 2^32 = 4294967296
            ulong milliseconds = (intPart * 1000 + (fractPart * 1000) / 0x100000000L);

            TimeSpan timeSpan = TimeSpan.FromTicks((long)milliseconds * TimeSpan.TicksPerMillisecond);
            DateTime dateTime = new DateTime(1900, 1, 1);
            dateTime += timeSpan;
            TimeSpan offsetAmount = TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
            return dateTime + offsetAmount;
        }
    }
}
