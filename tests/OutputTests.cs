using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LimeLight.LLDataStructure;
using Xunit;

namespace LimeLight.Tests
{
    internal static class CoreShow
    {

        /// <summary>A new show with dimmers from the fixture library, patched on universe 0.</summary>
        public static Fixture[] WithDimmers(int count)
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            ShowData show = AppController.ActiveProject();
            string type = Path.GetFileName(Directory.GetFiles(AppController.Paths.GetFixturesFolder())[0]);
            Fixture[] fixtures = new Fixture[count];
            for (int i = 0; i < count; i++)
            {
                fixtures[i] = show.CreateFixtureAt(type, 0);
                fixtures[i].BaseAddress = 10 + i;
                fixtures[i].X = i;
                fixtures[i].Y = i;
            }
            show.RebuildUniverses();
            return fixtures;
        }

        public static bool WaitFor(Func<bool> condition, int ms = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }
    }

    public class ArtNetTests
    {
        // The test node's own address on this machine: the desk holds 127.0.0.1:6454, and two sockets
        // sharing one address and port would leave it to the kernel which of them hears a packet.
        internal static readonly IPAddress NodeAddress = IPAddress.Parse("127.0.0.2");

        // An ArtPollReply from the node with the given number of output ports.
        internal static byte[] PollReply(byte ports, string name, int length = 239)
        {
            byte[] p = new byte[length];
            Encoding.ASCII.GetBytes("Art-Net\0").CopyTo(p, 0);
            p[8] = 0x00; p[9] = 0x21;
            NodeAddress.GetAddressBytes().CopyTo(p, 10);
            p[14] = 0x36; p[15] = 0x19;
            Encoding.ASCII.GetBytes(name).CopyTo(p, 26);
            if (length > 173)
                p[173] = ports;
            return p;
        }

        internal static void Reply(byte[] packet)
        {
            using (var sender = new UdpClient(new IPEndPoint(NodeAddress, 0)))
                sender.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, ArtNetTransport.Port));
        }

        // The node's own socket on the Art-Net port.
        internal static Socket BindNode()
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.Bind(new IPEndPoint(NodeAddress, ArtNetTransport.Port));
            s.ReceiveTimeout = 1000;
            return s;
        }

        // The next ArtDmx the node hears (polls are skipped), or null.
        internal static byte[] ReceiveDmx(Socket node)
        {
            byte[] buf = new byte[1024];
            DateTime end = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < end)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = node.ReceiveFrom(buf, ref from); }
                catch (SocketException) { continue; }
                if (n >= 10 && buf[8] == 0x00 && buf[9] == 0x50)
                {
                    byte[] r = new byte[n];
                    Array.Copy(buf, r, n);
                    return r;
                }
            }
            return null;
        }

        internal static ArtNetInterface Connect(byte ports)
        {
            var iface = new ArtNetInterface("test", IPAddress.Loopback);
            Assert.True(CoreShow.WaitFor(() => iface.IsConnected));
            Reply(PollReply(ports, "Node"));
            Assert.True(CoreShow.WaitFor(() => iface.UniverseCount == ports));
            return iface;
        }

        [Fact]
        public void AUniverseGoesToTheNodeThatAnsweredAsAnArtDmxPacket()
        {
            TestProgram.Start();
            ArtNetInterface iface = Connect(1);
            try
            {
                using (Socket node = BindNode())
                {
                    iface.Universes[0].SetLevel(0, 255);
                    iface.Universes[0].SetLevel(9, 128);
                    iface.OnHardwareUpdate(0);
                    byte[] p = ReceiveDmx(node);
                    Assert.NotNull(p);
                    Assert.Equal(18 + 512, p.Length);
                    Assert.Equal("Art-Net\0", Encoding.ASCII.GetString(p, 0, 8));
                    Assert.Equal(new byte[] { 0x00, 0x50, 0, 14 }, new[] { p[8], p[9], p[10], p[11] });
                    Assert.Equal(0, p[14]); // universe
                    Assert.Equal(new byte[] { 2, 0 }, new[] { p[16], p[17] }); // 512 levels
                    Assert.Equal(255, p[18]);
                    Assert.Equal(128, p[18 + 9]);
                    Assert.Equal(0, p[18 + 1]);
                }
            }
            finally
            {
                iface.Disconnect();
            }
        }
    }

    public class ArtNetRuleTests
    {
        [Fact]
        public void TheTransportReportsEachPollReplyAndIgnoresOtherPackets()
        {
            TestProgram.Start();
            var transport = new ArtNetTransport(IPAddress.Loopback);
            var heard = new System.Collections.Concurrent.ConcurrentQueue<Tuple<IPAddress, byte, string>>();
            transport.AddPortForEvent((address, ports, name) => heard.Enqueue(Tuple.Create(address, ports, name)));
            Assert.False(transport.Send(IPAddress.Loopback, IntPtr.Zero)); // not connected
            transport.Connect();
            try
            {
                Assert.True(transport.IsRunning());
                ArtNetTests.Reply(ArtNetTests.PollReply(4, "Short", 173)); // too short for a reply
                byte[] notArtNet = ArtNetTests.PollReply(4, "Other");
                notArtNet[0] = (byte)'X';
                ArtNetTests.Reply(notArtNet);
                ArtNetTests.Reply(ArtNetTests.PollReply(4, "Node"));
                Assert.True(CoreShow.WaitFor(() => heard.Count > 0));
                Thread.Sleep(100);
                Tuple<IPAddress, byte, string> reply;
                Assert.True(heard.TryDequeue(out reply));
                Assert.Equal(ArtNetTests.NodeAddress, reply.Item1);
                Assert.Equal(4, reply.Item2);
                Assert.Equal("Node", reply.Item3);
                Assert.Empty(heard);
            }
            finally
            {
                transport.Disconnect();
            }
            Assert.False(transport.IsRunning());
        }

        [Fact]
        public void ANodesPortsBecomeUniversesNumberedOnTheWireAndARepeatKeepsTheirLevels()
        {
            TestProgram.Start();
            ArtNetInterface iface = ArtNetTests.Connect(2);
            try
            {
                iface.Universes[0].SetLevel(3, 33);
                using (Socket node = ArtNetTests.BindNode())
                {
                    iface.OnHardwareUpdate(1);
                    byte[] second = ArtNetTests.ReceiveDmx(node);
                    iface.OnHardwareUpdate(0);
                    byte[] first = ArtNetTests.ReceiveDmx(node);
                    Assert.Equal(1, second[14]);
                    Assert.Equal(0, first[14]);
                    Assert.NotEqual(first[12], second[12]); // sequence
                    Assert.Equal(33, first[18 + 3]);
                    Assert.Equal(0, second[18 + 3]);
                }
                ArtNetTests.Reply(ArtNetTests.PollReply(2, "Node")); // nothing changed
                ArtNetTests.Reply(ArtNetTests.PollReply(1, "Node"));
                Assert.True(CoreShow.WaitFor(() => iface.UniverseCount == 1));
                Assert.Equal(0, iface.Universes[0].IDOnInterface);
                Assert.Equal(33, iface.Universes[0].GetLevel(3));
            }
            finally
            {
                iface.Disconnect();
            }
        }
    }

    public class OutputPassTests
    {
        [Fact]
        public void ALevelSetOnAFixtureReachesTheInterfacesUniverse()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(1);
            ArtNetInterface iface = ArtNetTests.Connect(1);
            try
            {
                ShowData show = AppController.ActiveProject();
                show.AddInterface(iface);
                iface.Universes[0].UniID = 0;
                show.RebuildUniverses();
                string attr = dimmers[0].GetAttrib(0).GetTitle();
                AppController.Show.SetPrimaryLevel(dimmers[0], attr, new Span(0.5f));
                Assert.True(CoreShow.WaitFor(() => iface.Universes[0].GetLevel(10) != 0));
                Assert.InRange(iface.Universes[0].GetLevel(10), 127, 128);
                // The running interface sends it on to the node.
                using (Socket node = ArtNetTests.BindNode())
                {
                    show.StartAllOutput();
                    byte[] p = ArtNetTests.ReceiveDmx(node);
                    Assert.NotNull(p);
                    Assert.InRange(p[18 + 10], 127, 128);
                }
            }
            finally
            {
                iface.Disconnect();
            }
        }
    }

    public class MasterLevelTests
    {
        [Fact]
        public void TheMasterLevelScalesAnIntensityOnItsWayOut()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(1);
            ShowData show = AppController.ActiveProject();
            Universe universe = show.GetUniversesById(0)[0];
            string attr = dimmers[0].GetAttrib(0).GetTitle();
            AppController.Show.SetPrimaryLevel(dimmers[0], attr, new Span(1f));
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(10) == 255));
            show.SetMasterLevel(0.5f);
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(10) < 255));
            Assert.InRange(universe.GetLevel(10), 127, 128);
            show.SetMasterLevel(0f);
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(10) == 0));
        }
    }

    public class ReleaseTests
    {
        [Fact]
        public void ALevelReleasedOrTypedAtZeroFallsBackToTheFixturesDefault()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(2);
            Universe universe = AppController.ActiveProject().GetUniversesById(0)[0];
            float fallback = dimmers[0].DefaultState.GetLevel(0).GetFixture().GetEnd();
            Assert.Equal(0f, fallback);
            AppController.Show.SetActiveLevel(dimmers[0], dimmers[0].GetAttrib(0).GetTitle(), new Span(0.5f));
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(10) != 0));
            AppController.Show.ClearScene(false); // Programmer › Release
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(10) == 0));
            string error, lastGood;
            Assert.True(CommandParser.TryParseCommand("f2@100%", out error, new System.Collections.ArrayList(), true, out lastGood), error);
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(11) == 255));
            Assert.True(CommandParser.TryParseCommand("f2@0%", out error, new System.Collections.ArrayList(), true, out lastGood), error);
            Assert.True(CoreShow.WaitFor(() => universe.GetLevel(11) == 0));
        }

        [Fact]
        public void TheProgrammerRaisesAnyChangedAsItsLevelsComeAndGo()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(1);
            int raised = 0;
            EventHandler count = (s, e) => raised++;
            AppController.Show.AddAnyChanged(count);
            try
            {
                AppController.Show.SetActiveLevel(dimmers[0], dimmers[0].GetAttrib(0).GetTitle(), new Span(1f));
                Assert.NotEqual(0, raised);
                raised = 0;
                AppController.Show.ClearAll();
                Assert.NotEqual(0, raised);
            }
            finally
            {
                AppController.Show.RemoveAnyChanged(count);
            }
        }
    }

    public class UniverseLogTests
    {
        [Fact]
        public void TheUniverseLoggerWritesTheLevelsItLoggedToItsFile()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(1);
            Universe universe = AppController.ActiveProject().GetUniversesById(0)[0];
            string folder = Path.Combine(Path.GetTempPath(), "limelight-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // The logger as a tab of the workspace window (MainForm6) holds it: the first universe,
            // addresses 0 to 12.
            using (Form window = new Form())
            {
                UniverseLogControl logger = new UniverseLogControl();
                window.Controls.Add(logger);
                window.Show();
                TreeView universes = (TreeView)logger.Controls["treeView"];
                universes.SelectedNode = universes.Nodes[0];
                ((NumericUpDown)logger.Controls["endEntry"]).Value = 12;
                Control startStop = logger.Controls["execButton"];
                // The dimmer at 50 % before the logger starts, as the user sets it.
                AppController.Show.SetPrimaryLevel(dimmers[0], dimmers[0].GetAttrib(0).GetTitle(), new Span(0.5f));
                Assert.True(CoreShow.WaitFor(() => universe.GetLevel(10) == 127));
                TestProgram.Click(startStop);
                // It logs each output frame, and the output thread makes one on each change.
                AppController.Show.SetPrimaryLevel(dimmers[0], dimmers[0].GetAttrib(0).GetTitle(), new Span(0.5f));
                System.Collections.ArrayList logged = (System.Collections.ArrayList)typeof(UniverseLogControl).GetField("loggedData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(logger);
                Assert.True(CoreShow.WaitFor(() => logged.Count > 0));
                // Stopping asks where to save the log: the offered name, in the test's folder.
                using (TestProgram.InDialog(dialog =>
                {
                    Control name = dialog.Controls.Cast<Control>().First(c => c.Text.EndsWith(LimeLight.Properties.Resources.function_export_ext));
                    name.Text = Path.Combine(folder, name.Text);
                    dialog.AcceptButton.PerformClick();
                }))
                    TestProgram.Click(startStop);
            }

            string[] rows = File.ReadAllLines(Assert.Single(Directory.GetFiles(folder)));
            Assert.NotEmpty(rows);
            // Each row: the time, then the level of each address, each followed by the separator.
            Assert.All(rows, row => Assert.Equal("127", row.Split(',')[1 + 10]));
            Directory.Delete(folder, true);
        }
    }

    public class DeviceScanTests
    {
        [Fact]
        public void TheUsbScanFindsNoDeviceAndRaisesNoLicence()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            AppController.RescanDevices();
            Assert.Equal(AccessLevel2.None, AppController.LicenseGate.GetModeFlags());
            Assert.False(AppController.LicenseGate.HasEntitlement());
            ShowData show = AppController.ActiveProject();
            for (int i = 0; i < show.InterfaceCount(); i++)
                Assert.IsNotType<DmxDevice>(show.GetInterface(i));
            var device = new DmxDevice(1, "test", 0);
            Assert.False(device.IsConnected);
            device.Disconnect();
            var box = new UsbDevice(0);
            Assert.False(box.IsOpen());
        }
    }
}
