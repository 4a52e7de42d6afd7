/*
 * Runs the bridge against a temporary folder named by MANAGEMENT_STUB_DIR and a loopback TCP
 * listener. The tests check event forwarding, the retrying of links that are down, the reader
 * query, alarm errors and log repeats. Events are raised by appending lines to the namespace's
 * Lnl_Event file.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public class BridgeTests
{
    // The stand-in's folder for this test, and in it the namespace ManagementAdapter uses.
    readonly string space;

    /// <summary>
    /// xUnit builds one instance per test, so each test gets a fresh folder. The namespace folder
    /// is not created here, and until a test creates it the provider counts as down.
    /// </summary>
    public BridgeTests()
    {
        var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("MANAGEMENT_STUB_DIR", root);
        space = Path.Combine(root, "root", "OnGuard");
    }

    static Bridge.Config Local(int port)
    {
        return new Bridge.Config("127.0.0.1", port) { iConnectMode = 0 };
    }

    /// <summary>
    /// Binding port 0 lets the system pick a port, which is then released so that nothing listens
    /// on it yet.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The bridge run as MainForm runs it, with the stages it notifies.
    /// </summary>
    sealed class Run : IDisposable
    {
        readonly ConcurrentQueue<Bridge.Stage> stages = new ConcurrentQueue<Bridge.Stage>();
        readonly Thread thread;
        /// <summary>
        /// Volatile so that the bridge thread sees the false that Dispose sets.
        /// </summary>
        volatile bool running = true;

        public Run(Bridge.Config config)
        {
            thread = new Thread(() => Bridge.Run(config, () => running, (stage, message) => stages.Enqueue(stage)));
            thread.Start();
        }

        public void WaitFor(Bridge.Stage stage)
        {
            // Wait needs a reference type, so the probe gives "" once the stage is queued and null
            // until then.
            Ui.Wait(() => stages.Contains(stage) ? "" : null);
        }

        public void Dispose()
        {
            running = false;
            // Hangs if Bridge.Run never notices that running turned false.
            thread.Join();
        }
    }

    [Fact]
    public void EventsReachTheConsumerAsJsonLinesInOrderThenKeepAlive()
    {
        Directory.CreateDirectory(space);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using (var run = new Run(Local(((IPEndPoint)listener.LocalEndpoint).Port)))
        using (var client = listener.AcceptTcpClient())
        {
            run.WaitFor(Bridge.Stage.ProviderReady);
            run.WaitFor(Bridge.Stage.ConsumerReady);
            // Gives the watcher time to start before the lines are appended.
            Thread.Sleep(500);
            // Quotes, a backslash and a control character test the JSON escaping. SerialNumber=1
            // is parsed as an Int32, yet it is expected as the string "1".
            File.AppendAllText(Path.Combine(space, "Lnl_Event"),
                "__CLASS=Lnl_AccessEvent\tSerialNumber=1\tDescription=say \"hi\" \\ \u0001\n" +
                "__CLASS=Lnl_AccessEvent\tSerialNumber=2\n");

            client.ReceiveTimeout = 15000;
            var stream = client.GetStream();
            // Both events are in the socket before the first read, and each line read leaves the
            // next one in the stream.
            Thread.Sleep(1000);
            Func<string> next = () =>
            {
                // The bridge's own test alarm may come first.
                var line = stream.ReadLine();
                // SendAlarm appends a Lnl_IncomingEvent line to the same Lnl_Event file, so the
                // watcher forwards it too.
                return line.Contains("\"Lnl_IncomingEvent\"") ? stream.ReadLine() : line;
            };
            Assert.Equal("{\"__CLASS\":\"Lnl_AccessEvent\",\"SerialNumber\":\"1\",\"Description\":\"say \\\"hi\\\" \\\\ \\u0001\"}", next());
            Assert.Equal("{\"__CLASS\":\"Lnl_AccessEvent\",\"SerialNumber\":\"2\"}", next());
            // After the two events the bridge is expected to send an empty object as a keep-alive.
            Assert.Equal("{}", next());

            // A stopped run closes its socket, so that a restarted bridge is the only one left.
            run.Dispose();
            // A null line means the bridge closed the socket.
            Assert.Null(stream.ReadLine());
        }
        listener.Stop();
    }

    [Fact]
    public void LinksThatAreDownAreRetriedUntilTheyAnswer()
    {
        var port = FreePort();
        using (var run = new Run(Local(port)))
        {
            // Neither the namespace folder nor a listener exists yet, so both links fail.
            run.WaitFor(Bridge.Stage.ProviderError);
            run.WaitFor(Bridge.Stage.ConsumerError);

            Directory.CreateDirectory(space);
            // Connects are accepted into the backlog without AcceptTcpClient, which is enough for
            // the consumer to report ready.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            run.WaitFor(Bridge.Stage.ProviderReady);
            run.WaitFor(Bridge.Stage.ConsumerReady);
            listener.Stop();
        }
    }

    [Fact]
    public void QueryDeviceListsTheReadersUpToOneItCannotRead()
    {
        Directory.CreateDirectory(space);
        // PanelID=x stays a string, so Broken cannot be read, and After must be left out even
        // though it is valid.
        File.WriteAllText(Path.Combine(space, "Lnl_Reader"),
            "Name=Front\tPanelID=1\tReaderID=2\nName=Back\tPanelID=1\tReaderID=3\n" +
            "Name=Broken\tPanelID=x\tReaderID=4\nName=After\tPanelID=2\tReaderID=5\n");

        var list = Bridge.QueryDevice(Local(1));

        Assert.Equal(new[] { "Front 1 2", "Back 1 3" }, list.Select(d => d.Name + " " + d.PanelID + " " + d.DeviceID));
    }

    [Fact]
    public void SendAlarmTellsALostProviderFromAnUnreachableHost()
    {
        // With no namespace folder, Connect fails with 0x800706BE, which the adapter is expected
        // to raise as ConnectionLostException.
        Assert.Throws<ManagementAdapter.ConnectionLostException>(() => new ManagementAdapter(Local(1)).SendAlarm("x"));

        Directory.CreateDirectory(space);
        // An empty host is expected to surface as 0x800706BA, the code Connect throws for a host
        // it cannot reach.
        var unreachable = new Bridge.Config("127.0.0.1", 1) { ProviderDomainHostname = "" };
        var error = Assert.Throws<COMException>(() => new ManagementAdapter(unreachable).SendAlarm("x"));
        Assert.Equal(unchecked((int)0x800706BA), error.ErrorCode);
    }

    [Fact]
    public void LogOnceSkipsOnlyARepeatOfItsLastMessage()
    {
        // The id picks out this test's lines in the day's log, which other runs share.
        var id = Guid.NewGuid().ToString();
        var logger = new Logger();
        logger.LogOnce(id + "a");
        logger.LogOnce(id + "a");
        logger.LogOnce(id + "b");
        logger.Log(id + "c");
        // Logged again because the last message was c; a, a, b, c, b gives a, b, c, b.
        logger.LogOnce(id + "b");

        var lines = File.ReadAllLines(Ui.LogFile);
        Assert.Equal(new[] { "a", "b", "c", "b" }, lines.Where(l => l.Contains(id)).Select(l => l.Substring(l.IndexOf(id) + id.Length)));
    }
}
