/*
 * Builds and writes frames in the layout the listener parses, with the request or response start
 * code in front.
 */
using System;
using System.IO.Ports;
using System.Linq;

namespace InternetTime.UI.Univess
{
    public static class UnivessSender
    {
        public static void SendUnivessRequest(SerialPort serialPort, byte address, byte command, byte[] data)
        {
            SendUnivessMessage(serialPort, Defines.UnivessStartCodeRequest, address, command, data);
        }
        public static void SendUnivessResponse(SerialPort serialPort, byte address, byte command, byte[] data)
        {
            SendUnivessMessage(serialPort, Defines.UnivessStartCodeResponse, address, command, data);
        }

        static void SendUnivessMessage(SerialPort serialPort, byte start, byte address, byte command, byte[] data)
        {
            // Five bytes beyond the payload hold start, address, command, length and checksum; the
            // length byte keeps only the low eight bits of the payload length.
            var message = new byte[data.Length + 5];
            message[0] = start;
            message[1] = address;
            message[2] = command;
            message[3] = (byte)data.Length;
            Array.Copy(data,0,message,4,data.Length);
            // The checksum slot is still zero while the sum runs, so it adds nothing; the result
            // is the byte-wrapped sum of all bytes before it.
            var checksum = message.Aggregate((byte)0, (current,b) => (byte)(current + b));
            message[message.Length - 1] = checksum;

            serialPort.Write(message,0,message.Length);
        }
    }
}
