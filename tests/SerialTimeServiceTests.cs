/*
 * Runs the program's CommunicationLoop against a simulated clock. The constructor starts socat,
 * waits for its two links, opens end B as the clock and opens the InternetTimeService host; each
 * test then starts the loop on end A. Because Mono raises no DataReceived, each test waits until
 * the request bytes reach the listener's port and raises the event through reflection, then reads
 * the answer frame by its length byte. Dispose stops the loop, closes the clock port and the host,
 * ends socat and deletes the folder, in that order.
 */
extern alias stub;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using InternetTime.UI.Univess;
using Xunit;

namespace InternetTime.Tests
{
    /// <summary>
    /// The clock's request and the program's answer over a socat pty pair: end A is the program's
    /// port, end B the clock's. The web service stand-in runs in the test.
    /// </summary>
    public class SerialTimeServiceTests : IDisposable
    {
        /// <summary>
        /// A unique temp folder holds the pty links, so runs don't clash over paths.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "InternetTimeTests" + Guid.NewGuid().ToString("N"));
        private readonly Process _socat;
        private readonly SerialPort _clock;
        private readonly ServiceHost _service;
        private readonly CommunicationLoop _loop = new CommunicationLoop();
        private readonly string _portA;

        public SerialTimeServiceTests()
        {
            Directory.CreateDirectory(_folder);
            _portA = Path.Combine(_folder, "A");
            var portB = Path.Combine(_folder, "B");
            // link= makes socat create symlinks A and B to its ptys; raw,echo=0 passes bytes
            // unchanged and echoes nothing back, so B reads only answers.
            _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + _portA + " pty,raw,echo=0,link=" + portB) { UseShellExecute = false });
            // socat creates the links in the background; this waits up to 100 × 50 ms = 5 s for
            // both.
            for (var i = 0; i < 100 && !(File.Exists(_portA) && File.Exists(portB)); i++)
                Thread.Sleep(50);
            // With a 5 s read timeout, a missing answer makes ReadBytes throw instead of hanging.
            _clock = new SerialPort(portB) { ReadTimeout = 5000 };
            _clock.Open();
            // The host listens at the default address; ServiceDownIsAnsweredWithTheErrorByte
            // closes it to see the answer when the service is gone.
            _service = stub::InternetTimeService.Program.Open(stub::InternetTimeService.Program.DefaultAddress);
        }

        public void Dispose()
        {
            // The loop is stopped first, so its listener closes port A before socat, which holds
            // the ptys, is killed.
            _loop.Stop();
            _clock.Dispose();
            ((IDisposable) _service).Dispose();
            // Waiting for the exit means the process has ended before the folder holding its links
            // is deleted.
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void RequestsAreAnsweredWithTheServiceTime()
        {
            // Start gets a path with no device and port A; the returned text names only port A,
            // followed by two spaces.
            Assert.Equal(_portA + "  ", _loop.Start(new[] { Path.Combine(_folder, "missing"), _portA }, new InternetTimeClient()));

            // A request with data CLOCK7 is 11 bytes: 4 header bytes, 6 data bytes and one
            // checksum byte, which is the count RaiseDataReceived waits for.
            UnivessSender.SendUnivessRequest(_clock, 32, 0xDD, Encoding.ASCII.GetBytes("CLOCK7"));
            RaiseDataReceived(11);
            AssertTimeAnswer(ReadFrame());

            // A second request with other data shows the listener keeps answering after the first.
            UnivessSender.SendUnivessRequest(_clock, 32, 0xDD, Encoding.ASCII.GetBytes("CLOCK8"));
            RaiseDataReceived(11);
            AssertTimeAnswer(ReadFrame());
        }

        [Fact]
        public void BadFramesAreNotAnswered()
        {
            _loop.Start(new[] { _portA }, new InternetTimeClient());
            var data = Encoding.ASCII.GetBytes("CLOCK7");
            // Summed the way AssertTimeAnswer sums, its first five bytes give 427 mod 256 = 171,
            // not the 0 it ends with.
            var wrongChecksum = new byte[] { 108, 32, 0xDD, 1, 65, 0 };
            _clock.Write(wrongChecksum, 0, wrongChecksum.Length);
            // This frame differs from a good one in its second byte, 33 instead of 32; the next
            // one differs in its third byte, 0x01 instead of 0xDD.
            UnivessSender.SendUnivessRequest(_clock, 33, 0xDD, data);
            UnivessSender.SendUnivessRequest(_clock, 32, 0x01, data);
            // Only this last frame is answered.
            UnivessSender.SendUnivessRequest(_clock, 32, 0xDD, data);
            // 6 + 3 × 11 = 39 bytes in all.
            RaiseDataReceived(39);

            AssertTimeAnswer(ReadFrame());
            // After 300 ms the clock's port must hold no further byte, so exactly one answer came
            // for the four frames.
            Thread.Sleep(300);
            Assert.Equal(0, _clock.BytesToRead);
        }

        [Fact]
        public void ServiceDownIsAnsweredWithTheErrorByte()
        {
            _loop.Start(new[] { _portA }, new InternetTimeClient());
            ((IDisposable) _service).Dispose();

            UnivessSender.SendUnivessRequest(_clock, 32, 0xDD, Encoding.ASCII.GetBytes("CLOCK7"));
            RaiseDataReceived(11);

            // With the host closed, the answer carries the single data byte 5; its checksum is 51
            // + 32 + 221 + 1 + 5 = 310 mod 256 = 54 = 0x36.
            Assert.Equal(new byte[] { 51, 32, 0xDD, 1, 5, 0x36 }, ReadFrame());
        }

        [Fact]
        public void StopReleasesThePort()
        {
            _loop.Start(new[] { _portA }, new InternetTimeClient());
            // The listener's port object is taken before Stop, so it can be checked afterwards.
            var port = ListenerPort();
            _loop.Stop();

            Assert.False(port.IsOpen);
            var listener = new UnivessListener();
            // A new listener must be able to open port A once Stop has run.
            Assert.True(listener.TryStartListen(_portA));
            listener.StopListen();
            // A rescan keeps only the listeners it opens.
            _loop.Start(new[] { _portA }, new InternetTimeClient());
            Assert.True(ListenerPort().IsOpen);
        }

        private SerialPort ListenerPort()
        {
            // Reflection reads the private fields; Single requires exactly one listener, as every
            // test here passes only one existing port path to Start.
            var listeners = (List<UnivessListener>) typeof(CommunicationLoop).GetField("_listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_loop);
            return (SerialPort) typeof(UnivessListener).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(listeners.Single());
        }

        private void RaiseDataReceived(int bytes)
        {
            var port = ListenerPort();
            // Waits up to 5 s until the expected number of request bytes is buffered, so all of
            // them are there before the event is raised.
            for (var i = 0; i < 100 && port.BytesToRead < bytes; i++)
                Thread.Sleep(50);
            // Mono never raises DataReceived; the driver would.
            typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null)
                .Invoke(port, new object[] { null });
        }

        private byte[] ReadFrame()
        {
            // Header byte 3 is the data length; the frame is the 4 header bytes, that many data
            // bytes and the checksum.
            var header = ReadBytes(4);
            return header.Concat(ReadBytes(header[3] + 1)).ToArray();
        }

        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            // Read may return fewer bytes than asked, so this loops; each Read can throw
            // TimeoutException after 5 s.
            for (var read = 0; read < count; )
                read += _clock.Read(buffer, read, count - read);
            return buffer;
        }

        private static void AssertTimeAnswer(byte[] frame)
        {
            // Answers start with 51, 32, 0xDD and then the data length; a 19-character time makes
            // a 24-byte frame with 19 in byte 3.
            Assert.Equal(new byte[] { 51, 32, 0xDD, (byte) (frame.Length - 5) }, frame.Take(4));
            // The last byte is the sum of all the others, wrapping at 256.
            Assert.Equal(frame.Take(frame.Length - 1).Aggregate((byte) 0, (sum, b) => (byte) (sum + b)), frame.Last());
            var time = DateTime.ParseExact(Encoding.ASCII.GetString(frame, 4, frame.Length - 5), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            // The text must be within a minute of local now, which holds only when the answered
            // time is this machine's local time.
            Assert.InRange(time, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
    }
}
