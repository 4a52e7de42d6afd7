using System;
using System.Threading;
using System.Net.Sockets;
using System.Management;
using System.Collections.Generic;

/// <summary>
/// Bridge ACS events to a TCP consumer.
/// </summary>
public class Bridge
{

    /*
     * Set connect mode. These modes change the way to connect to the 
     * ACS event provider. 
     * 
     * Mode 0. <local>
     * - Access to the computer locally which means that provider-
     *   hostname should be set to '.' or 'localhost'.
     *
     * Mode 1. <local domain>
     * - Connect to the machine in local domain. Provider-hostname must be 
     *   an computer account. Assuming "." is used for the provider-domain-
     *   hostname, "acs" for provider-hostname, then this program can only 
     *   be run as "domain\acs" in domain "domain". 
     * 
     * Mode 2. <remote>
     * - Connect to the machine as the user who is remote and has authority 
     *   to connect as if the user were sitting in front of the machine. The 
     *   remote could be on a separated domain or workgroup. Property names
     *   are self-explanatory. 
     */

    public struct Config
    {
        public string ProviderDomainHostname;
        public string ProviderHostname;
        public string ProviderUsername;
        public string ProviderPassword;
        public string ConsumerHost;
        public int ConsumerPort;
        public int iConnectMode;

        public Config(string host, int port)
        {
            ProviderDomainHostname = ProviderHostname = ProviderUsername = ProviderPassword = null;
            ConsumerHost = host;
            ConsumerPort = port;
            // Mode 1 (local domain) is the default, and it uses only ProviderDomainHostname.
            iConnectMode = 1;
        }

        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.AppendFormat("({0}) \\\\{1}\\{2}, {3}:{4} {5}",
                iConnectMode == 0 ? "local" : "remote",
                ProviderHostname,
                ProviderUsername,
                ConsumerHost,
                ConsumerPort,
                iConnectMode
            );
            return builder.ToString();
        }
    }

    public class DeviceInfo
    {
        public string Name { get; private set; }
        public int PanelID { get; private set; }
        public int DeviceID { get; private set; }

        public DeviceInfo(ManagementBaseObject obj)
        {
            // Readers expose their ID as "ReaderID", while other classes use "ID".
            var isAcsReader = "Lnl_Reader" == obj["__CLASS"] as string;
            Name = obj["Name"] as string;
            // An unboxing cast; it throws if the property is null or not an Int32.
            PanelID = (int)obj["PanelID"];
            DeviceID = (int)obj[isAcsReader ? "ReaderID" : "ID"];
        }
    }

    /// <summary>
    /// Notification functor type.
    /// </summary>
    /// <param name="stage">Event stage</param>
    /// <param name="message">Message, if any</param>
    public delegate void Notification(Stage stage, string message);

    /// <summary>
    /// Continue functor type.
    /// </summary>
    /// <returns>True to continue, false to interrupt</returns>
    public delegate bool Signal();

    private Config config;
    private Signal cont;
    private Notification notify;

    private ManagementAdapter adapter;

    private Timestamp providerTouched;
    private ManagementEventWatcher provider;

    private Timestamp consumerTouched;
    private TcpClient consumer;
    private ManualResetEvent consumerConnected;

    /// <summary>
    /// Query set of ACS objects.
    /// </summary>
    /// <param name="config">Configuration</param>
    /// <returns>Collection of queried objects, possibly partial when an error occurs</returns>
    public static List<DeviceInfo> QueryDevice(Config config)
    {
        var list = new List<DeviceInfo>();
        var adapter = new ManagementAdapter(config);
        var queries = new[] { "Lnl_Reader" };
        try
        {
            foreach (var query in queries)
            {
                var searcher = adapter.CreateObjectSearcher("SELECT * FROM " + query);
                foreach (var device in searcher.Get())
                {
                    list.Add(new DeviceInfo(device));
                }
            }
        }
        catch (Exception)
        {
        }
        return list;
    }

    /// <summary>
    /// Construct bridge object.
    /// </summary>
    /// <param name="config">Configuration</param>
    /// <param name="cont">Continue signal</param>
    /// <param name="notify">Notification functor</param>
    private Bridge(Config config, Signal cont, Notification notify)
    {
        this.config = config;
        this.cont = cont;
        this.notify = notify;
        adapter = new ManagementAdapter(this.config);
        provider = null;
        providerTouched = new Timestamp();
        consumer = null;
        consumerTouched = new Timestamp();
        consumerConnected = new ManualResetEvent(false);
    }

    /// <summary>
    /// Run the bridge.
    /// </summary>
    private void Run()
    {
        // The consumer loop runs on its own thread while the provider loop uses the calling
        // thread. Both stop only when cont returns false; the consumer thread is a background
        // one, so that the program still ends where its window closes without cancelling.
        var consumerThread = new Thread(ConsumerProcedure) { IsBackground = true };
        consumerThread.Start();
        ProviderProcedure();
        consumerThread.Join();
        // The watcher and the socket end with the run, so that a bridge restarted with new
        // settings is the only one left delivering.
        if (provider != null)
            provider.Stop();
        if (consumer != null)
            consumer.Close();
    }

    /// <summary>
    /// Provider connection procedure.
    /// </summary>
    private void ProviderProcedure()
    {
        while (cont())
        {
            // The lock keeps Delivery from resetting the timestamp while the watcher is being
            // rebuilt.
            lock (providerTouched)
            {
                ConnectProvider();
            }
            while (cont())
            {
                lock (providerTouched)
                {
                    if (!MonitorProviderConnection())
                        break;
                }
                Thread.Sleep(1000);
            }
        }
    }

    /// <summary>
    /// Consumer connection procedure.
    /// </summary>
    private void ConsumerProcedure()
    {
        while (cont())
        {
            lock (consumerTouched)
            {
                ConnectConsumer();
                // Set only after Connect has returned, because Delivery takes this event as
                // permission to write.
                consumerConnected.Set();
            }
            while (cont())
            {
                lock (consumerTouched)
                {
                    if (!MonitorConsumerConnection())
                    {
                        // Clearing the event first stops Delivery from writing to the TcpClient
                        // that ConnectConsumer is about to replace.
                        consumerConnected.Reset();
                        break;
                    }
                }
                Thread.Sleep(1000);
            }
        }
    }

    /// <summary>
    /// Test provider connection.
    /// </summary>
    /// <returns>Connection test status</returns>
    private bool MonitorProviderConnection()
    {
        // The provider is probed only after two minutes without an event or test. Each delivered
        // event resets the clock, so a busy link is never probed.
        if (providerTouched.Elapse >= new TimeSpan(0, 2, 0))
        {
            if (!TestProviderConnection())
                return false;
        }
        return true;
    }

    /// <summary>
    /// Test consumer connection.
    /// </summary>
    /// <returns>Connection test status</returns>
    private bool MonitorConsumerConnection()
    {
        // Connected reflects only the last socket operation, so the keep-alive below is still
        // needed.
        if (!consumer.Connected)
            return false;
        // A keep-alive "{}" is sent after 10 seconds without a write. Writes fail on a dead peer
        // sooner than Connected turns false.
        if (consumerTouched.Elapse >= new TimeSpan(0, 0, 10))
        {
            if (!TestConsumerConnection())
                return false;
        }
        return true;
    }

    /// <summary>
    /// Wrap management event watcher and start it.
    /// </summary>
    private void ConnectProvider()
    {
        EventArrivedEventHandler handler = null;
        notify(Stage.ProviderReset, null);
        // A new watcher is created on every reconnect, and the previous one is stopped first so
        // that it delivers no more; the event handler is attached only after Start and a
        // successful alarm test.
        if (provider != null)
            provider.Stop();
        provider = adapter.CreateEventWatcher("SELECT * FROM Lnl_Event");
        while (cont())
        {
            try
            {
                provider.Start();
                // Start alone does not prove the remote side answers, so a test alarm must also
                // succeed before the provider counts as ready.
                if (!TestProviderConnection())
                    throw new Exception("Unable to test connection.");
                // The handler is created once, so a retry after a failure further down reuses the
                // same delegate instead of building a new one.
                if (handler == null)
                    handler = (sender, e) => Delivery(e.NewEvent);
                provider.EventArrived += handler;
            }
            catch (Exception ex)
            {
                notify(Stage.ProviderError, ex.Message);
                WaitForRetry(5);
                continue;
            }
            notify(Stage.ProviderReady, null);
            providerTouched.Reset();
            return;
        }
    }

    /// <summary>
    /// Connect to consumer socket server.
    /// </summary>
    private void ConnectConsumer()
    {
        notify(Stage.ConsumerReset, null);
        if (consumer != null)
            consumer.Close();
        consumer = new TcpClient();
        while (cont())
        {
            try
            {
                consumer.Connect(config.ConsumerHost, config.ConsumerPort);
            }
            catch (Exception ex)
            {
                notify(Stage.ConsumerError, ex.Message);
                WaitForRetry(5);
                continue;
            }
            notify(Stage.ConsumerReady, null);
            consumerTouched.Reset();
            return;
        }
    }

    /// <summary>
    /// Convert ACS event to JSON and deliver it to associated client.
    /// </summary>
    /// <param name="ev">ACS event</param>
    private void Delivery(ManagementBaseObject ev)
    {
        try
        {
            lock (providerTouched)
            {
                providerTouched.Reset();
            }
            // A zero timeout makes this a non-blocking check: events arriving while the consumer
            // is down are dropped rather than queued, and the provider thread is never held up.
            if (consumerConnected.WaitOne(0))
            {
                lock (consumerTouched)
                {
                    // Runs under the consumer lock so an event line and a keep-alive cannot
                    // interleave on the stream, and so the consumer is not replaced mid-write.
                    consumer.GetStream().WriteLine(JSON.Stringify(ev));
                    consumerTouched.Reset();
                }
            }
        }
        catch (Exception ex)
        {
            notify(Stage.DeliveryError, ex.Message);
        }
    }

    /// <summary>
    /// Test connection of the provider.
    /// </summary>
    private bool TestProviderConnection()
    {
        try
        {
            adapter.SendAlarm("Bridge Alive");
        }
        catch (ManagementAdapter.ConnectionLostException)
        {
            return false;
        }
        catch (Exception ex)
        {
            notify(Stage.TestConnError, ex.Message);
            return false;
        }
        providerTouched.Reset();
        return true;
    }

    /// <summary>
    /// Test connection of the consumer.
    /// </summary>
    private bool TestConsumerConnection()
    {
        try
        {
            consumer.GetStream().WriteLine(JSON.EmptyObject);
        }
        catch (System.IO.IOException)
        {
            return false;
        }
        catch (Exception ex)
        {
            notify(Stage.TestConnError, ex.Message);
            return false;
        }
        consumerTouched.Reset();
        return true;
    }

    /// <summary>
    /// Wait before retrying, as long as the continue signal holds.
    /// </summary>
    /// <param name="second">Seconds to wait</param>
    private void WaitForRetry(int second)
    {
        // The post-decrement gives exactly `second` sleeps, for example 5 gives five one-second
        // sleeps, and the wait ends early once cont returns false.
        while (cont() && second-- > 0)
        {
            Thread.Sleep(1000);
        }
    }

    /// <summary>
    /// Run the bridge until the process ends.
    /// </summary>
    /// <param name="config">Configuration</param>
    public static void Run(Config config)
    {
        Run(config, () => true);
    }

    /// <summary>
    /// Run the bridge until the process ends, reporting stages.
    /// </summary>
    /// <param name="config">Configuration</param>
    /// <param name="notify">Notification functor</param>
    public static void Run(Config config, Notification notify)
    {
        Run(config, () => true, notify);
    }

    public static void Run(Config config, Signal cont)
    {
        Run(config, cont, (stage, message) => { return; });
    }

    public static void Run(Config config, Signal cont, Notification notify)
    {
        new Bridge(config, cont, notify).Run();
    }

    // Connection stage type for notification.
    public enum Stage
    {
        ProviderReset,
        ProviderError,
        ProviderReady,
        ConsumerReset,
        ConsumerError,
        ConsumerReady,
        DeliveryError,
        TestConnError
    }

}
