/*
 * Drives the shared App fixture through its web, proxy, SNMP, NTP server and NTP client modes and
 * checks each one over loopback sockets, the registry and the log rows it shows. Each test sets
 * options with App.Configure, picks a mode with app.Mode, then calls DoubleClick(2) and
 * DoubleClick(1); the later checks on the log and on MenuText show DoubleClick(1) starting or
 * stopping the service. Every service test ends by stopping what it started, so the next test
 * finds the app idle. NtpPacketTests checks the packet class alone, without the fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ConvertServer.myControls;
using Microsoft.Win32;
using Xunit;

namespace ConvertServer.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests can share the
    /// single App given to the constructor without racing on its mode or settings.
    /// </summary>
    [Collection("app")]
    public class ServerTests
    {
        private readonly App app;

        public ServerTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// Returns only the body, the text after the first blank line; the reply must hold that
        /// blank line, or IndexOf gives -1 and Substring starts at index 3.
        /// </summary>
        private static string Get(int port, string path)
        {
            string reply = App.Exchange(port, "GET " + path + " HTTP/1.0\r\n\r\n");
            return reply.Substring(reply.IndexOf("\r\n\r\n") + 4);
        }

        [Fact]
        public void HttpServesWwwrootFilesAndStartsAgain()
        {
            // A fresh directory per run, so files from earlier runs can't answer these requests.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "www", "sub"));
            File.WriteAllText(Path.Combine(dir, "www", "index.html"), "top");
            File.WriteAllText(Path.Combine(dir, "www", "sub", "a.txt"), "sub");
            // Lies one level above wwwroot, so the request for /../secret.txt tests that paths
            // can't climb out of the served folder.
            File.WriteAllText(Path.Combine(dir, "secret.txt"), "secret");
            int port = App.FreePort();
            App.Configure(s => { s.wwwroot = Path.Combine(dir, "www") + Path.DirectorySeparatorChar; s.http_port = port; });
            app.Mode("tsmWeb");
            app.DoubleClick(2);

            // Starts the server; the same call later stops it and starts it again on the same
            // port.
            app.DoubleClick(1);
            Assert.Equal("top", Get(port, "/"));
            Assert.Equal("sub", Get(port, "/sub/a.txt"));
            // Both the escaping path and the missing file must give an empty body, not an error
            // that breaks Get.
            Assert.Equal("", Get(port, "/../secret.txt"));
            Assert.Equal("", Get(port, "/missing.html"));
            // One log row per Get above, each led by the client address and the method.
            Assert.Equal(4, app.Rows().Count(r => r.StartsWith("127.0.0.1 【GET】")));

            // A client that goes away while a large file is sent: the server goes on.
            File.WriteAllBytes(Path.Combine(dir, "www", "big.bin"), new byte[32 << 20]);
            // 32 << 20 is 33,554,432 zero bytes, too large to send before the client below closes
            // after reading 100 bytes.
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                byte[] request = Encoding.ASCII.GetBytes("GET /big.bin HTTP/1.0\r\n\r\n");
                client.GetStream().Write(request, 0, request.Length);
                client.GetStream().Read(new byte[100], 0, 100);
            }
            // The server must still answer after the aborted transfer.
            Assert.Equal("top", Get(port, "/"));

            // Stopping must be logged and turn the menu back to Start Server; the restart on the
            // same port shows the port was released.
            app.DoubleClick(1);
            app.WaitLog("HTTPサービスを終了");
            Assert.Equal("Start Server", app.MenuText());
            app.DoubleClick(1);
            Assert.Equal("top", Get(port, "/"));
            // Stops the server again so later tests don't find the port taken.
            app.DoubleClick(1);
        }

        [Fact]
        public void ProxyRelaysRequestToLoopbackServerAndLogsIt()
        {
            // Port 0 lets the system pick a free port, read back on the next lines.
            TcpListener origin = new TcpListener(IPAddress.Loopback, 0);
            origin.Start();
            int originPort = ((IPEndPoint)origin.LocalEndpoint).Port;
            // Plays the origin server for one connection: collects the header lines, which
            // ReadLine returns without their CR LF, reads the four body bytes and echoes them back
            // in a 200 reply.
            Task<string> served = Task.Run(() =>
            {
                using (TcpClient client = origin.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string head = "", line;
                    while ((line = reader.ReadLine()) != "")
                    {
                        head += line + "\n";
                    }
                    char[] body = new char[4];
                    // Four characters, matching the Content-Length of the "ping" body sent through
                    // the proxy.
                    reader.ReadBlock(body, 0, 4);
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\n\r\n" + new string(body));
                    stream.Write(answer, 0, answer.Length);
                    return head;
                }
            });
            int port = App.FreePort();
            App.Configure(s => s.proxy_http_port = port);
            app.Mode("tsmProxy");
            app.DoubleClick(2);
            app.DoubleClick(1);

            string url = "http://127.0.0.1:" + originPort + "/echo?x=1";
            // The request line carries an absolute URL, as clients send to a proxy, plus a
            // Proxy-Connection header.
            string reply = App.Exchange(port, "POST " + url + " HTTP/1.1\r\nHost: 127.0.0.1\r\nProxy-Connection: keep-alive\r\nContent-Length: 4\r\n\r\nping");
            Assert.StartsWith("HTTP/1.1 200 OK", reply);
            Assert.EndsWith("\r\n\r\nping", reply);
            Assert.True(served.Wait(5000));
            // The proxy must rewrite the target to path and query only, send Connection: close,
            // and drop every keep-alive header.
            Assert.StartsWith("POST /echo?x=1 HTTP/1.1\n", served.Result);
            Assert.Contains("Connection: close\n", served.Result);
            Assert.DoesNotContain("keep-alive", served.Result);
            Assert.StartsWith("127.0.0.1:", app.WaitLog("POST " + url));

            // A host that can't be reached: the client's socket is closed with no reply.
            origin.Stop();
            // With the origin stopped the proxy can't connect, and the client gets an empty reply.
            Assert.Equal("", App.Exchange(port, "GET " + url + " HTTP/1.1\r\n\r\n"));

            app.DoubleClick(1);
            app.WaitLog("Proxyサービスを終了");
        }

        /// <summary>
        /// Builds a BER tag-length-value with a one-byte length, so content must stay under 128
        /// bytes; Tlv(2, {5}) gives 02 01 05.
        /// </summary>
        private static byte[] Tlv(int tag, params byte[][] parts)
        {
            byte[] content = parts.SelectMany(p => p).ToArray();
            return new[] { (byte)tag, (byte)content.Length }.Concat(content).ToArray();
        }

        /// <summary>
        /// BER object identifier: the first two arcs become 40*a+b (1.3 gives 43), later arcs use
        /// base-128 groups with the high bit on every group but the last; 8072 is 63*128+8, so
        /// shift 7 adds 0xBF and the last step adds 0x08.
        /// </summary>
        private static byte[] Oid(string dotted)
        {
            int[] ids = dotted.Split('.').Select(int.Parse).ToArray();
            var bytes = new System.Collections.Generic.List<byte> { (byte)(ids[0] * 40 + ids[1]) };
            foreach (int id in ids.Skip(2))
            {
                for (int shift = 28; shift > 0; shift -= 7)
                {
                    if (id >> shift != 0)
                    {
                        bytes.Add((byte)(0x80 | (id >> shift) & 0x7F));
                    }
                }
                bytes.Add((byte)(id & 0x7F));
            }
            return Tlv(6, bytes.ToArray());
        }

        private static byte[] Str(string s)
        {
            return Tlv(4, Encoding.ASCII.GetBytes(s));
        }

        /// <summary>
        /// INTEGER with a single content byte, enough for the values 0 to 127 used here.
        /// </summary>
        private static byte[] Int(int value)
        {
            return Tlv(2, new[] { (byte)value });
        }

        private static void Send(byte[] datagram)
        {
            using (UdpClient client = new UdpClient())
            {
                // Port 162 is the standard SNMP trap port.
                client.Send(datagram, datagram.Length, "127.0.0.1", 162);
            }
        }

        [Fact]
        public void SnmpLogsEachBindingOfV2cAndV1TrapsAndStops()
        {
            const string value = "1.3.6.1.4.1.8072.2.3.2.1";
            app.Mode("tsmSnmp");
            app.DoubleClick(2);
            app.DoubleClick(1);
            app.WaitLog("SNMPサービスを開始");

            // Version 1 marks SNMPv2c; tag 0xA7 is an SNMPv2-Trap PDU with request id 7, zero
            // error fields, and bindings for sysUpTime.0 (TimeTicks 5), snmpTrapOID.0 and the test
            // value.
            Send(Tlv(0x30, Int(1), Str("public"), Tlv(0xA7, Int(7), Int(0), Int(0), Tlv(0x30,
                Tlv(0x30, Oid("1.3.6.1.2.1.1.3.0"), Tlv(0x43, new byte[] { 5 })),
                Tlv(0x30, Oid("1.3.6.1.6.3.1.1.4.1.0"), Oid("1.3.6.1.4.1.8072.2.3.0.1")),
                Tlv(0x30, Oid(value), Str("hello"))))));
            // A logged binding reads as the OID, a space, then the value.
            app.WaitLog(value + " hello");

            // A get-request is no trap and is skipped; a v1 trap is logged.
            Send(Tlv(0x30, Int(0), Str("public"), Tlv(0xA0, Int(8), Int(0), Int(0), Tlv(0x30, Tlv(0x30, Oid(value), Str("get"))))));
            Send(Tlv(0x30, Int(0), Str("public"), Tlv(0xA4, Oid("1.3.6.1.4.1.8072.2.3"), Tlv(0x40, new byte[] { 127, 0, 0, 1 }),
                Int(6), Int(17), Tlv(0x43, new byte[] { 0 }), Tlv(0x30, Tlv(0x30, Oid(value), Str("v1 trap"))))));
            app.WaitLog(value + " v1 trap");
            // Checked only after the v1 trap, sent after the get-request, has appeared in the log.
            Assert.DoesNotContain(value + " get", app.Rows());

            app.DoubleClick(1);
            app.WaitLog("SNMPサービスを終了");
            Assert.Equal("Start Server", app.MenuText());
        }

        [Fact]
        public void NtpServerSwitchWritesRegistryAndShowsItsState()
        {
            const string config = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\Config";
            const string provider = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\TimeProviders\NtpServer";
            // Setting Enabled to 0 first makes the 1 read after the start show the app wrote it.
            Registry.SetValue(provider, "Enabled", 0);
            app.Mode("tsmNtp");
            app.DoubleClick(2);

            app.DoubleClick(1);
            Assert.Equal(5, Registry.GetValue(config, "AnnounceFlags", null));
            Assert.Equal(1, Registry.GetValue(provider, "Enabled", null));
            app.WaitLog("NTPサービスを起動");
            // Leaving the mode and coming back must still show Stop Server while the service runs.
            app.Mode("tsmWeb");
            app.Mode("tsmNtp");
            Assert.Equal("Stop Server", app.MenuText());

            app.DoubleClick(1);
            Assert.Equal(0, Registry.GetValue(provider, "Enabled", null));
            app.WaitLog("NTPサービスを終了");
        }

        [Fact]
        public void NtpClientSyncsByNtpAndSntpAndFailsWithoutAnswer()
        {
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // silent answers only after 3 s, when the client has given up.
                Action<UdpClient, int> answer = (udp, delay) => Task.Run(() =>
                {
                    // Each fake server answers two requests, one for the NTP try and one for the
                    // SNTP try.
                    for (int i = 0; i < 2; i++)
                    {
                        IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
                        byte[] request = udp.Receive(ref client);
                        System.Threading.Thread.Sleep(delay);
                        byte[] reply = new byte[48];
                        // 0x24 sets leap 0, version 4 and mode 4 (server).
                        reply[0] = 0x24;
                        // Copies the client's transmit timestamp (bytes 40 to 47) into the
                        // originate field (24 to 31).
                        Array.Copy(request, 40, reply, 24, 8);
                        // NTP counts seconds from 1900-01-01.
                        uint now = (uint)(DateTime.UtcNow - new DateTime(1900, 1, 1)).TotalSeconds;
                        for (int b = 0; b < 4; b++)
                        {
                            // Writes the seconds big-endian into the receive (32) and transmit
                            // (40) timestamps and leaves their fractions zero.
                            reply[32 + b] = reply[40 + b] = (byte)(now >> (24 - 8 * b));
                        }
                        udp.Send(reply, reply.Length, client);
                    }
                });
                answer(server, 0);
                answer(silent, 3000);
                int port = ((IPEndPoint)server.Client.LocalEndPoint).Port;
                App.Configure(s => { s.ntp_client_server_address = "127.0.0.1"; s.ntp_client_server_port = port; s.ntp_client_protcol_ntp = true; s.ntp_client_continu = false; });
                app.Mode("tsmNTPClient");
                app.DoubleClick(2);

                app.DoubleClick(1);
                app.WaitLog("【終了】127.0.0.1");
                App.Configure(s => s.ntp_client_protcol_ntp = false);
                app.DoubleClick(1);
                app.WaitLog("【成功】127.0.0.1");
                Assert.Equal("Start NTP Client", app.MenuText());

                // The silent server replies only after 3000 ms, so both protocols must log a
                // failure.
                App.Configure(s => { s.ntp_client_server_port = ((IPEndPoint)silent.Client.LocalEndPoint).Port; s.ntp_client_protcol_ntp = true; });
                app.DoubleClick(1);
                app.WaitLog("【失敗】127.0.0.1");
                App.Configure(s => s.ntp_client_protcol_ntp = false);
                app.DoubleClick(1);
                app.WaitLog("【失敗】127.0.0.1との同期に失敗しました。(SNTP)");
            }
        }
    }

    public class NtpPacketTests
    {
        [Fact]
        public void OffsetComesFromOriginateReceiveTransmitAndArrival()
        {
            // A request is 48 bytes, and the low three bits of the first byte give mode 3, client.
            NtpPacket request = NtpPacket.CreateSendPacket();
            Assert.Equal(48, request.PacketData.Length);
            Assert.Equal(3, request.PacketData[0] & 7);

            // The server's clock is 30 s ahead: receive and transmit read now + 30 s.
            byte[] reply = new byte[48];
            // Echoes the request's transmit timestamp as the originate time, as a server would.
            Array.Copy(request.PacketData, 40, reply, 24, 8);
            uint ahead = (uint)(DateTime.UtcNow - new DateTime(1900, 1, 1)).TotalSeconds + 30;
            for (int b = 0; b < 4; b++)
            {
                reply[32 + b] = reply[40 + b] = (byte)(ahead >> (24 - 8 * b));
            }
            // By the usual offset ((receive − originate) + (transmit − arrival)) / 2, both terms
            // are near 30 s, less up to one second lost when ahead drops the fraction, hence 28.9
            // to 30.1.
            Assert.InRange(new NtpPacket(reply).DifferentTimeSpan.TotalSeconds, 28.9, 30.1);
        }
    }
}
