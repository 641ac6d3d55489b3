/*
 * Checks CoreLib's helpers from outside. NtpClient is tested against a loopback UDP socket that
 * either answers like a time server or stays silent; each socket binds to port 0, so the system
 * picks a free port, and its own endpoint is passed to GetNetworkTime. CountryNames is checked for
 * order, duplicates and content. VersionHelper, CommandLine and ExceptionHandling are checked by
 * running the example program under mono and reading its console output and log file.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CoreLib.Helpers;
using Xunit;

namespace InternetTime.Tests
{
    public class CoreLibHelpersTests
    {
        [Fact]
        public async Task NetworkTimeIsTheAnswersTransmitTimestamp()
        {
            using (var responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var transmitted = new DateTime(2026, 12, 13, 10, 30, 15, DateTimeKind.Utc);
                // Whole seconds since the NTP epoch; the cast to uint matches the 32-bit seconds
                // field of the answer.
                var seconds = (uint) (transmitted - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                byte[] request = null;
                // The responder runs on another task because GetNetworkTime blocks until an answer
                // or a failure; the request is kept so the test can check what the client sent.
                var answering = Task.Run(() =>
                {
                    var client = new IPEndPoint(IPAddress.Any, 0);
                    request = responder.Receive(ref client);
                    var answer = new byte[48];
                    // Offset 40 holds the transmit timestamp's seconds in big-endian order;
                    // BitConverter yields little-endian bytes on common hosts, so Reverse puts
                    // them into that order.
                    BitConverter.GetBytes(seconds).Reverse().ToArray().CopyTo(answer, 40);
                    // Byte 44 is the top byte of the 32-bit fraction, so 0x80 gives 2^31 / 2^32 =
                    // 0.5 s.
                    answer[44] = 0x80; // half a second
                    responder.Send(answer, answer.Length, client);
                });

                var time = NtpClient.GetNetworkTime((IPEndPoint) responder.Client.LocalEndPoint);

                await answering;
                Assert.Equal(48, request.Length);
                Assert.Equal(0x1B, request[0]);
                // The expected value adds those 500 ms and converts to local time, so the client
                // must return local time that includes the fraction.
                Assert.Equal(transmitted.AddMilliseconds(500).ToLocalTime(), time);
            }
        }

        [Fact]
        public async Task NetworkTimeGivesUpWhenNoAnswerComes()
        {
            using (var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var asking = Task.Run(() => NtpClient.GetNetworkTime((IPEndPoint) silent.Client.LocalEndPoint));

                // WhenAny returning asking proves the call ended by itself before the 10-second
                // delay ran out.
                Assert.Same(asking, await Task.WhenAny(asking, Task.Delay(10000)));
                // Ending means throwing a SocketException, not returning a time.
                await Assert.ThrowsAsync<SocketException>(() => asking);
            }
        }

        [Fact]
        public void CountryNamesAreSortedDistinctRegionNames()
        {
            var names = CountryNames.Names;

            // The list must equal its own sort under the default string comparer, and Distinct
            // must find nothing to remove.
            Assert.Equal(names.OrderBy(name => name).ToList(), names);
            Assert.Equal(names.Count, names.Distinct().Count());
            // Comparing against RegionInfo.DisplayName lets the test hold in any UI language, as
            // long as the list uses the same names.
            Assert.Contains(new RegionInfo("de-DE").DisplayName, names);
            Assert.Contains(new RegionInfo("en-US").DisplayName, names);
        }

        /// <summary>
        /// VersionHelper, CommandLine and Log read the entry assembly and the process's arguments,
        /// which the test host has not, so the example runs as its own process. ExceptionHandling
        /// is seen there too: OnException gets the user message, the log the wrapped original.
        /// </summary>
        [Fact]
        public void ExamplePrintsItsBuildDataAndArgumentAndLogsTheException()
        {
            // The example exe is expected next to the test assembly in the output folder.
            var exe = Path.Combine(Environment.CurrentDirectory, "CoreLibExample.exe");
            // A fresh folder is the example's working directory, so its log file lands there and
            // nothing from an earlier run is read.
            var folder = Path.Combine(Path.GetTempPath(), "InternetTimeTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string output;
            // The exe path is quoted in case it has spaces; some/file.txt is the one argument
            // CommandLine.GetFileName must return.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" some/file.txt") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder };
            using (var process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full pipe can't block the
                // child while the parent waits.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            var log = File.ReadAllText(Path.Combine(folder, "CoreLibExample.log"));
            // The folder is removed before the asserts run, so a failing assert leaves nothing
            // behind.
            Directory.Delete(folder, true);

            // The build time is printed as d/M/yyyy HH:mm and parsed with the invariant culture.
            var buildTime = DateTime.ParseExact(Regex.Match(output, "Build time: (.*)").Groups[1].Value.Trim(), "d/M/yyyy HH:mm", CultureInfo.InvariantCulture);
            // It must lie within the two minutes up to the exe's last write time, so it has to
            // come from the build that wrote this file.
            Assert.InRange(buildTime, File.GetLastWriteTime(exe).AddMinutes(-2), File.GetLastWriteTime(exe));
            // The build date must be the same day, printed with two-digit day and month.
            Assert.Contains("Build date: " + buildTime.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), output);
            Assert.Contains("Copyright: Copyright (c) CoreLib example", output);
            Assert.Contains("File: some/file.txt", output);
            Assert.Contains("Handled: The example could not go on", output);
            Assert.Contains("System.ApplicationException: The example could not go on ---> System.InvalidOperationException: Example error", log);
        }
    }
}
