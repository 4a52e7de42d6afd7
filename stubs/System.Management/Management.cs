// Stand-in for System.Management (WMI) and the access-control system's provider behind it, for
// machines without WMI. It holds only what the bridge calls. The provider is a folder of text files:
// the environment variable MANAGEMENT_STUB_DIR names it; in it one subfolder per namespace path
// (root\OnGuard is root/OnGuard) and in that one file per class, named after the class, one object
// a line as tab-separated Name=Value pairs.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3
    }

    public class ConnectionOptions
    {
        // Credentials are kept but not checked: no sign-in service stands behind the stand-in.
        public string Username { get; set; }
        public string Password { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope()
        {
        }

        public ManagementScope(string path)
        {
            Path = new ManagementPath(path);
        }

        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }

        /// <summary>
        /// Checks the link as WMI does and gives the namespace's folder. An unreachable host throws
        /// 0x800706BA, a missing namespace folder (the provider is down) 0x800706BE.
        /// </summary>
        internal string Connect()
        {
            var path = Path.Path;
            var host = ".";
            if (path.StartsWith(@"\\"))
            {
                var end = path.IndexOf('\\', 2);
                host = end < 0 ? path.Substring(2) : path.Substring(2, end - 2);
                path = end < 0 ? string.Empty : path.Substring(end + 1);
            }
            if (!Reachable(host))
                throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
            var root = Environment.GetEnvironmentVariable("MANAGEMENT_STUB_DIR");
            var folder = string.IsNullOrEmpty(root) ? null :
                System.IO.Path.Combine(root, path.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            if (folder == null || !Directory.Exists(folder))
                throw new COMException("The remote procedure call failed.", unchecked((int)0x800706BE));
            return folder;
        }

        private static bool Reachable(string host)
        {
            if (host == "." || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase))
                return true;
            if (host.Length == 0)
                return false;
            try
            {
                return Dns.GetHostAddresses(host).Length > 0;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }

        /// <summary>
        /// The class that "SELECT * FROM X" names.
        /// </summary>
        internal string ClassName
        {
            get
            {
                var words = QueryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                var from = Array.FindIndex(words, w => string.Equals(w, "FROM", StringComparison.OrdinalIgnoreCase));
                return words[from + 1];
            }
        }
    }

    public class EventQuery : ObjectQuery
    {
        public EventQuery(string query) : base(query)
        {
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly List<PropertyData> list = new List<PropertyData>();

        internal void Add(string name, object value)
        {
            list.Add(new PropertyData(name, value));
        }

        /// <summary>
        /// Throws, as WMI does, when the object has no such property.
        /// </summary>
        public PropertyData this[string propertyName]
        {
            get
            {
                var found = list.Find(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                    throw new KeyNotFoundException("Not found: " + propertyName);
                return found;
            }
        }

        public IEnumerator<PropertyData> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ManagementBaseObject
    {
        private readonly string className;

        internal ManagementBaseObject(string className, PropertyDataCollection properties)
        {
            this.className = className;
            Properties = properties;
        }

        /// <summary>
        /// The system property __CLASS is answered here but not listed in Properties.
        /// </summary>
        public object this[string propertyName]
        {
            get { return propertyName == "__CLASS" ? className : Properties[propertyName].Value; }
        }

        public PropertyDataCollection Properties { get; private set; }

        /// <summary>
        /// Reads one line of a class file: a __CLASS pair names the class (else the file's),
        /// a whole number is an Int32 and any other value a string.
        /// </summary>
        internal static ManagementBaseObject Parse(string line, string className)
        {
            var properties = new PropertyDataCollection();
            foreach (var pair in line.TrimEnd('\r').Split('\t'))
            {
                var split = pair.IndexOf('=');
                if (split < 0)
                    continue;
                var name = pair.Substring(0, split);
                var text = pair.Substring(split + 1);
                int number;
                if (name == "__CLASS")
                    className = text;
                else if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
                    properties.Add(name, number);
                else
                    properties.Add(name, text);
            }
            return new ManagementBaseObject(className, properties);
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>
    {
        private readonly List<ManagementBaseObject> list;

        internal ManagementObjectCollection(List<ManagementBaseObject> list)
        {
            this.list = list;
        }

        public IEnumerator<ManagementBaseObject> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        public ManagementScope Scope { get; set; }
        public ObjectQuery Query { get; set; }

        /// <summary>
        /// The objects in the file of the query's class; none where there is no such file.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            var file = Path.Combine(Scope.Connect(), Query.ClassName);
            var list = new List<ManagementBaseObject>();
            if (File.Exists(file))
            {
                foreach (var line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length > 0)
                        list.Add(ManagementBaseObject.Parse(line, Query.ClassName));
                }
            }
            return new ManagementObjectCollection(list);
        }
    }

    public class InvokeMethodOptions
    {
    }

    public class ManagementClass
    {
        public ManagementScope Scope { get; set; }
        public ManagementPath Path { get; set; }

        /// <summary>
        /// The provider defines one method: Lnl_IncomingEvent.SendIncomingEvent(Source, Description).
        /// </summary>
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            Method(methodName);
            var parameters = new PropertyDataCollection();
            parameters.Add("Source", null);
            parameters.Add("Description", null);
            return new ManagementBaseObject("__PARAMETERS", parameters);
        }

        /// <summary>
        /// Raises the incoming event: it is appended to the namespace's Lnl_Event file, where the
        /// watchers read it like any other event.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            var folder = Method(methodName);
            var line = new StringBuilder("__CLASS=" + Path.Path);
            foreach (var parameter in inParameters.Properties)
                line.Append('\t').Append(parameter.Name).Append('=').Append(parameter.Value);
            File.AppendAllText(System.IO.Path.Combine(folder, "Lnl_Event"), line.Append('\n').ToString());
            return null;
        }

        /// <summary>
        /// Checks the link and the method, and gives the namespace's folder.
        /// </summary>
        private string Method(string methodName)
        {
            var folder = Scope.Connect();
            if (Path.Path != "Lnl_IncomingEvent" || methodName != "SendIncomingEvent")
                throw new KeyNotFoundException("Not found: " + Path.Path + "." + methodName);
            return folder;
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; private set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        private volatile Thread reader;

        public ManagementScope Scope { get; set; }
        public EventQuery Query { get; set; }

        public event EventArrivedEventHandler EventArrived;

        /// <summary>
        /// Checks the link, then reads the lines appended to the query's class file from now on.
        /// A started watcher starts no second reader.
        /// </summary>
        public void Start()
        {
            var folder = Scope.Connect();
            if (reader != null && reader.IsAlive)
                return;
            var file = Path.Combine(folder, Query.ClassName);
            var offset = File.Exists(file) ? new FileInfo(file).Length : 0;
            // A background thread, so that the program can still exit.
            reader = new Thread(() => Read(folder, file, offset)) { IsBackground = true };
            reader.Start();
        }

        public void Stop()
        {
            reader = null;
        }

        /// <summary>
        /// Raises EventArrived, in order, for each complete line until Stop; stops as well when the
        /// namespace folder disappears, since the subscription dies with the link.
        /// </summary>
        private void Read(string folder, string file, long offset)
        {
            while (reader == Thread.CurrentThread && Directory.Exists(folder))
            {
                try
                {
                    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    {
                        stream.Position = offset;
                        var bytes = new byte[Math.Max(0, stream.Length - offset)];
                        var count = 0;
                        for (int n; count < bytes.Length && (n = stream.Read(bytes, count, bytes.Length - count)) > 0; )
                            count += n;
                        var end = count == 0 ? 0 : Array.LastIndexOf(bytes, (byte)'\n', count - 1) + 1;
                        offset += end;
                        foreach (var line in Encoding.UTF8.GetString(bytes, 0, end).Split('\n'))
                        {
                            var handler = EventArrived;
                            if (line.Trim().Length > 0 && handler != null)
                                handler(this, new EventArrivedEventArgs(ManagementBaseObject.Parse(line, Query.ClassName)));
                        }
                    }
                }
                catch (IOException)
                {
                    // No file yet, or one in use: read again at the next poll.
                }
                Thread.Sleep(200);
            }
        }
    }
}
