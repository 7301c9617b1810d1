using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Validated time from a network-time server that each test starts on this machine, across a
    /// pause, restarts of the app and of the device, and a device clock moved back.
    /// </summary>
    public class ValidatedTimeTests
    {
        // The device's clock: local time UTC+14, and the same clock moved back 26 hours (UTC-12).
        private const string DEVICE_ZONE = "Etc/GMT-14";
        private const string MOVED_BACK_ZONE = "Etc/GMT+12";
        private static readonly TimeSpan DEVICE_OFFSET = TimeSpan.FromHours(14);
        // The network's time runs 2 hours ahead of this machine's.
        private static readonly TimeSpan SERVER_OFFSET = TimeSpan.FromHours(2);

        /// <summary>An SNTP server on 127.0.0.1 that answers with the time now plus an offset, and counts requests.</summary>
        private sealed class TimeServer : IDisposable
        {
            private readonly UdpClient m_Socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            private readonly TimeSpan m_Offset;
            private int m_Requests;

            public TimeServer(TimeSpan offset)
            {
                m_Offset = offset;
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Requests { get { return Volatile.Read(ref m_Requests); } }

            /// <summary>Names this server in the app's setting file.</summary>
            public void SetIn(string dataDir)
            {
                int port = ((IPEndPoint)m_Socket.Client.LocalEndPoint).Port;
                File.WriteAllText(Path.Combine(dataDir, "NTPTime.json"), "{\"server\": \"127.0.0.1:" + port + "\"}");
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        m_Socket.Receive(ref from);
                        Interlocked.Increment(ref m_Requests);
                        double seconds = (DateTime.UtcNow + m_Offset - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                        var reply = new byte[48];
                        reply[0] = 0x1C;
                        BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(40), (uint)seconds);
                        BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(44), (uint)(seconds % 1 * 4294967296.0));
                        m_Socket.Send(reply, reply.Length, from);
                    }
                }
                catch (Exception e) when (e is ObjectDisposedException || e is SocketException)
                {
                }
            }

            public void Dispose()
            {
                m_Socket.Dispose();
            }
        }

        /// <summary>The `time` lines of a run: the time the game reports and whether it is valid.</summary>
        private static List<(DateTime time, bool valid)> Times(string output)
        {
            var times = new List<(DateTime, bool)>();
            foreach (Match m in Regex.Matches(output, @"\[time\] (\S+ \S+) valid=(\w+)"))
            {
                times.Add((DateTime.ParseExact(m.Groups[1].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), bool.Parse(m.Groups[2].Value)));
            }
            return times;
        }

        /// <summary>The network's time now, on the device's local clock.</summary>
        private static void AssertNetworkTime(DateTime reported)
        {
            DateTime expected = DateTime.UtcNow + SERVER_OFFSET + DEVICE_OFFSET;
            Assert.InRange(reported, expected.AddSeconds(-30), expected.AddSeconds(30));
        }

        [Fact]
        public void NetworkTimeIsValidAndAskedAgainOnResumeThenAClockMovedBackOfflineIsNot()
        {
            using (var server = new TimeServer(SERVER_OFFSET))
            {
                string dir = HostRun.NewDataDir();
                server.SetIn(dir);
                var (_, output) = HostRun.RunOn(DEVICE_ZONE, string.Empty, dir, "wait 1", "time", "pause", "resume", "time", "quit");

                var times = Times(output);
                Assert.Equal(2, times.Count);
                foreach (var (time, valid) in times)
                {
                    Assert.True(valid);
                    AssertNetworkTime(time);
                }
                Assert.Equal(2, server.Requests);

                // Offline, the clock is moved back a day while the device runs on: the time runs on uptime, but is not valid.
                File.Delete(Path.Combine(dir, "NTPTime.json"));
                (_, output) = HostRun.RunOn(MOVED_BACK_ZONE, string.Empty, dir, "wait 1", "time", "quit");
                Assert.False(Times(output)[0].valid);
                AssertNetworkTime(Times(output)[0].time);
            }
        }

        [Fact]
        public void OfflineRestartsRunOnUptimeThenOnTheCorrectedClockAndFlagAClockMovedBack()
        {
            string dir = HostRun.NewDataDir();
            using (var server = new TimeServer(SERVER_OFFSET))
            {
                server.SetIn(dir);
                HostRun.RunOn(DEVICE_ZONE, string.Empty, dir, "wait 1", "quit");
            }
            File.Delete(Path.Combine(dir, "NTPTime.json"));

            // The app restarts: the time is the server's plus the uptime since.
            var (_, output) = HostRun.RunOn(DEVICE_ZONE, string.Empty, dir, "wait 1", "time", "quit");
            Assert.True(Times(output)[0].valid);
            AssertNetworkTime(Times(output)[0].time);

            // The device restarts: the time is the device clock corrected by its offset at the sync.
            (_, output) = HostRun.RunOn(DEVICE_ZONE, "--uptime 5", dir, "wait 1", "time", "quit");
            Assert.True(Times(output)[0].valid);
            AssertNetworkTime(Times(output)[0].time);

            (_, output) = HostRun.RunOn(MOVED_BACK_ZONE, "--uptime 10", dir, "wait 1", "time", "quit");
            Assert.False(Times(output)[0].valid);
        }
    }
}
