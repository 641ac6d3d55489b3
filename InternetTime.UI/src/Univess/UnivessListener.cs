/*
 * Listens on one serial port for request frames addressed to it, checks their checksum and answers
 * through UnivessSender with whatever the handler returns. A frame is start code, address,
 * command, payload length, payload and a checksum byte. TryStartListen opens the port and hooks
 * the receive event, returning false on any failure; StopListen disposes the port.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace InternetTime.UI.Univess
{
    public class UnivessListener
    {
        private SerialPort _port;
        private readonly byte _address;
        readonly Func<byte, byte[], byte[]> _processMessageHandler;

        public UnivessListener(Func<byte, byte[], byte[]> processMessageHandler = null, byte address = Defines.UnivessPcAddress)
        {
            _address = address;
            _processMessageHandler = processMessageHandler;
        }
        public bool TryStartListen(string portName)
        {
            try
            {
                _port = SerialPortFactory.CreateAndOpenPort(portName);
                _port.DataReceived += serialPort_DataReceived;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void StopListen()
        {
            if (_port != null && _port.IsOpen)
            {
                _port.Dispose();
            }
        }

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var port = sender as SerialPort;
            // With four or fewer bytes buffered the loop exits and leaves them for a later receive
            // event.
            while (port != null && port.IsOpen && port.BytesToRead > 4)
            {
                // Bytes are dropped until the start code is followed by this listener's address,
                // which brings a corrupt stream back into step.
                if (port.ReadByte() != Defines.UnivessStartCodeRequest || port.ReadByte() != _address) continue;
                var command = (byte) port.ReadByte();
                var length = port.ReadByte();
                // A slow sender gets 100 ms to deliver payload and checksum; if they are still
                // missing, the frame's header is already consumed and the frame is dropped.
                if (port.BytesToRead < length + 1)
                {
                    Thread.Sleep(100);
                }
                if (port.BytesToRead <= length) continue;
                var data = new byte[length];
                if (port.Read(data, 0, length) != length)
                {
                    return;
                }
                var check = (byte) port.ReadByte();
                // Byte-wrapped sum of header and payload, e.g. 108+32+221+1+16 = 378, which wraps
                // to 122.
                var checksum = (byte) (Defines.UnivessStartCodeRequest + _address + command + length);
                checksum = data.Aggregate(checksum, (current, b) => (byte) (current + b));
                
                if (checksum == check)
                {
                    if (_processMessageHandler != null)
                    {
                        var responseData = _processMessageHandler(command, data);
                        if (responseData != null)
                        {
                            UnivessSender.SendUnivessResponse(port, _address, command, responseData);    
                        }
                    }
                }
            }
        }
    }
}
