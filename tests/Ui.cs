using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The tests share the registry, the log and the stand-in's setting.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a window's message loop on a thread of its own, as Entry.Main does, and reaches its
/// controls from the test's thread.
/// </summary>
static class Ui
{
    /// <summary>
    /// The program's product name and version (the test runner is the entry assembly here).
    /// </summary>
    public static readonly string Product = typeof(Graphic.MainForm).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
    public static readonly string Version = typeof(Graphic.MainForm).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

    public static Thread Run(Action main)
    {
        // Windows have the Run key; Mono's registry starts without it.
        Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").Close();
        var thread = new Thread(() => main()) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return thread;
    }

    /// <summary>
    /// Starts the window as a later start of the program does.
    /// </summary>
    public static Graphic.MainForm Start(out Thread thread)
    {
        SaveSettings();
        thread = Run(() => Application.Run(new Graphic.MainForm()));
        return Find<Graphic.MainForm>();
    }

    /// <summary>
    /// Saved settings whose links stay down, so that no test's bridge reaches another's.
    /// </summary>
    public static void SaveSettings()
    {
        Config.SaveConfig(new Bridge.Config("127.0.0.1", 1)
        {
            ProviderDomainHostname = "", ProviderHostname = "", ProviderUsername = "", ProviderPassword = ""
        });
    }

    /// <summary>
    /// The day's log file of Logger.
    /// </summary>
    public static string LogFile
    {
        get
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALTEFEN", "LenelBridge", "log");
            return Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        }
    }

    public static T Wait<T>(Func<T> probe) where T : class
    {
        var end = DateTime.Now.AddSeconds(20);
        while (true)
        {
            T found = null;
            try
            {
                found = probe();
            }
            catch (InvalidOperationException)
            {
                // The open forms changed while they were read.
            }
            if (found != null)
                return found;
            Assert.True(DateTime.Now < end, "timed out waiting for " + typeof(T).Name);
            Thread.Sleep(100);
        }
    }

    /// <summary>
    /// Waits for a shown form of that type.
    /// </summary>
    public static T Find<T>(Func<T, bool> match = null) where T : Form
    {
        return Wait(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f))));
    }

    public static void Gone(Form form)
    {
        Wait(() => form.IsDisposed || !form.Visible ? form : null);
    }

    public static T Get<T>(Control control, Func<T> read)
    {
        return (T)control.Invoke(read);
    }

    public static void Do(Control control, Action act)
    {
        control.Invoke(act);
    }

    public static Control Child(Form form, string name)
    {
        return Get(form, () => form.Controls.Find(name, true).Single());
    }

    /// <summary>
    /// Clicks without waiting, since a click may open a modal dialog.
    /// </summary>
    public static void Click(Form form, string name)
    {
        var button = (Button)Child(form, name);
        form.BeginInvoke(new Action(button.PerformClick));
    }

    /// <summary>
    /// Ends the loop by disposing the window, which asks no question.
    /// </summary>
    public static void Exit(Form form, Thread thread)
    {
        Do(form, form.Dispose);
        Assert.True(thread.Join(10000));
    }
}
