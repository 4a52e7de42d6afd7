/*
 * Builds a single WMI scope on the root\OnGuard namespace, chosen by the connect mode. Searchers,
 * event watchers and classes are then created against that shared scope. SendAlarm is the probe
 * Bridge uses to test the provider: it invokes a method on Lnl_IncomingEvent.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;

class ManagementAdapter
{

    static readonly string path = "root\\OnGuard";

    private ManagementScope scope;

    public ManagementAdapter(Bridge.Config config)
    {
        // Mode 0 connects locally with no host. Mode 1 uses ProviderDomainHostname with the
        // process's own account. Any other value, including a negative one, takes the host, user
        // and password path.
        if (config.iConnectMode == 0)
            scope = CreateScope();

        else if (config.iConnectMode == 1)
            scope = CreateScope(config.ProviderDomainHostname);

        else
            scope = CreateScope(config.ProviderHostname, config.ProviderUsername, config.ProviderPassword);
    }

    private ManagementScope CreateScope()
    {
        return new ManagementScope(path);
    }

    /// <summary>
    /// For host "acs" the path is \\acs\root\OnGuard. No credentials are given, so the current
    /// account is used.
    /// </summary>
    private ManagementScope CreateScope(string host)
    {
        return new ManagementScope
        {
            Path = new ManagementPath(@"\\" + host + "\\" + path)
        };
    }

    /// <summary>
    /// The username is qualified with the host, so host "acs" and user "op" give "acs\op".
    /// </summary>
    private ManagementScope CreateScope(string host, string username, string password)
    {
        return new ManagementScope
        {
            // A connection will lead to 2 hop network building like this:
            //                                                                       <       remote       > 
            //0. C# manager application -- [local machine: domain\myself] --- [remote machine: domain\acs] ---> [OnGuard]
            //1. C# manager application -- [local machine: domain\acs]    --- ...
            // If 'Impersonate' is not set, the [local machine] side authority cannot be inherited to [remote machine] which means 
            // the connection attempt will be refused by [remote machine].
            Path = new ManagementPath(@"\\" + host + "\\" + path),
            Options = new ConnectionOptions
            {
                Username = host + "\\" + username,
                Password = password,
                Impersonation = ImpersonationLevel.Impersonate
            }
        };
    }

    public ManagementClass CreateClass(string name)
    {
        return new ManagementClass
        {
            Scope = scope,
            Path = new ManagementPath(name)
        };
    }

    /// <summary>
    /// The search only connects when Get is called, so connection errors surface there.
    /// </summary>
    public ManagementObjectSearcher CreateObjectSearcher(string query)
    {
        return new ManagementObjectSearcher()
        {
            Scope = scope,
            Query = new ObjectQuery(query)
        };
    }

    /// <summary>
    /// The watcher only connects on Start, which is why Bridge catches its errors around Start.
    /// </summary>
    public ManagementEventWatcher CreateEventWatcher(string query)
    {
        return new ManagementEventWatcher()
        {
            Scope = scope,
            Query = new EventQuery(query)
        };
    }

    public void SendAlarm(string description)
    {
        try
        {
            var @class = CreateClass("Lnl_IncomingEvent");
            const string method = "SendIncomingEvent";
            var parameters = @class.GetMethodParameters(method);
            parameters.Properties["Source"].Value = "Metadata Bridge";
            parameters.Properties["Description"].Value = description;
            @class.InvokeMethod(method, parameters, null);
        }
        catch (COMException e)
        {
            // This one COM code becomes ConnectionLostException, which TestProviderConnection
            // treats as a failure without notifying. Other COM errors are rethrown with their
            // stack intact.
            if (e.ErrorCode == unchecked((int)0x800706BE))
                throw new ConnectionLostException(e.Message);
            throw;
        }
    }

    public class ConnectionLostException : Exception
    {
        public ConnectionLostException() { }
        public ConnectionLostException(string message) : base(message) { }
    }
}
