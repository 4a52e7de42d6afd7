/*
 * Drives the real main window on a separate UI thread and checks its behaviour from the outside:
 * launch and end logging, the first-run settings dialog, settings kept only on OK, the
 * auto-startup checkbox and its Run value, the about dialog, hiding to the tray and the close
 * confirmation. Each test starts the window through Ui, acts on controls with Ui.Do and Ui.Click,
 * reads state back with Ui.Get, and ends with Ui.Exit or a thread join. Tests share the per-user
 * registry settings and the log file, so two of them read only the log text written after a
 * recorded length.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Graphic;
using Microsoft.Win32;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// Registry.GetValue takes a full path that begins with the hive name, so the key is kept in
    /// that form.
    /// </summary>
    static readonly string runKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run";

    /// <summary>
    /// Returns the log text after the first length characters, and Math.Min keeps Substring in
    /// range: a length of 120 on a 100-character log returns an empty string.
    /// </summary>
    static string LogSince(long length)
    {
        var text = File.ReadAllText(Ui.LogFile);
        return text.Substring((int)Math.Min(length, text.Length));
    }

    static long LogLength()
    {
        // A missing log counts as length 0, so a test then reads the log from its start.
        return File.Exists(Ui.LogFile) ? new FileInfo(Ui.LogFile).Length : 0;
    }

    [Fact]
    public void StartOpensTheWindowAndLogsLaunchAndEnd()
    {
        Ui.SaveSettings();
        var before = LogLength();
        // Main is non-public and static, so it is called through reflection, and the program's own
        // startup and shutdown path runs.
        var thread = Ui.Run(() => typeof(Entry).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
        var form = Ui.Find<MainForm>();

        Assert.Equal("LenelBridge", Ui.Product);
        Assert.Equal(Ui.Product, Ui.Get(form, () => form.Text));
        Assert.NotNull(Ui.Get(form, () => form.Icon));
        Assert.Equal("Settings", Ui.Child(form, "btnSetting").Text);
        Assert.Equal("Refresh", Ui.Child(form, "btnQuery").Text);
        Assert.Equal("Auto startup", Ui.Child(form, "btnAuto").Text);
        Assert.NotNull(Ui.Child(form, "btnInfo"));
        Assert.Equal(new[] { "Name", "Panel ID", "Device ID" },
            ((ListView)Ui.Child(form, "listDevice")).Columns.Cast<ColumnHeader>().Select(c => c.Text));
        Assert.Equal("Connection Status", Ui.Child(form, "groupStatus").Text);

        Ui.Exit(form, thread);
        var log = LogSince(before);
        Assert.Contains("\tLaunched", log);
        // If Terminated were absent, IndexOf would return -1 and this check would fail as well.
        Assert.True(log.IndexOf("\tLaunched") < log.IndexOf("\tTerminated"));
    }

    [Fact]
    public void FirstRunAsksForTheSettingsBeforeTheBridgeStarts()
    {
        // Passing false means no error is raised if the key is already missing, and the program
        // then starts as on a first run.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\TALTEFEN\LenelBridge", false);
        var thread = Ui.Run(() => Application.Run(new MainForm()));
        var dialog = Ui.Find<ConfigForm>();

        // The first-run dialog must offer no way out, neither a control box nor a visible cancel
        // button.
        Assert.False(Ui.Get(dialog, () => dialog.ControlBox || Ui.Child(dialog, "btnCancel").Visible));
        Ui.Do(dialog, () =>
        {
            ((ComboBox)Ui.Child(dialog, "comboMode")).SelectedIndex = 2;
            Ui.Child(dialog, "textDomainHost").Text = "";
            Ui.Child(dialog, "textHost").Text = "provider";
            Ui.Child(dialog, "textUser").Text = "user";
            Ui.Child(dialog, "textPassword").Text = "secret";
            Ui.Child(dialog, "textConsumerHost").Text = "127.0.0.1";
            ((NumericUpDown)Ui.Child(dialog, "numConsumerPort")).Value = 1;
        });
        Ui.Click(dialog, "btnOK");
        Ui.Gone(dialog);
        var form = Ui.Find<MainForm>();

        Assert.False(Config.IsFirstTime());
        var config = Config.LoadConfig();
        // The values are listed in the order they were entered, so mode index 2 must come back as
        // iConnectMode 2.
        Assert.Equal(new object[] { 2, "", "provider", "user", "secret", "127.0.0.1", 1 },
            new object[] { config.iConnectMode, config.ProviderDomainHostname, config.ProviderHostname, config.ProviderUsername,
                config.ProviderPassword, config.ConsumerHost, config.ConsumerPort });
        // The password is not kept in the registry as plain text.
        Assert.DoesNotContain("secret", Encoding.UTF8.GetString((byte[])Config.GetValue("ProviderPassword")));
        Ui.Exit(form, thread);
    }

    [Fact]
    public void SettingsAreChangedOnOkOnly()
    {
        var form = Ui.Start(out var thread);

        var before = LogLength();
        // Opens the settings dialog, expects the port 1 saved earlier, sets it to 2 and leaves by
        // the given button.
        void ChangePort(string button)
        {
            Ui.Click(form, "btnSetting");
            var dialog = Ui.Find<ConfigForm>();
            var port = (NumericUpDown)Ui.Child(dialog, "numConsumerPort");
            Assert.Equal(1, Ui.Get(dialog, () => port.Value));
            Ui.Do(dialog, () => port.Value = 2);
            Ui.Click(dialog, button);
            Ui.Gone(dialog);
        }
        ChangePort("btnCancel");
        Assert.Equal(1, Config.LoadConfig().ConsumerPort);
        ChangePort("btnOK");
        Assert.Equal(2, Config.LoadConfig().ConsumerPort);
        // The ApplySettings line, holding the configuration's own text, is waited for rather than
        // asserted at once.
        Ui.Wait(() => LogSince(before).Contains("\tApplySettings\t" + Config.LoadConfig() + "\n") ? "" : null);
        Ui.Exit(form, thread);
    }

    [Fact]
    public void AutoStartupWritesTheRunValueAndIsRestored()
    {
        // Storing 0 first fixes the checkbox's starting state, whatever an earlier run left
        // behind.
        Config.SetValue("AutoStartup", 0);
        var form = Ui.Start(out var thread);
        var box = (CheckBox)Ui.Child(form, "btnAuto");
        Assert.False(Ui.Get(form, () => box.Checked));

        Ui.Do(form, () => box.Checked = true);
        Assert.Equal(1, Config.GetValue("AutoStartup"));
        Assert.Equal(Application.ExecutablePath, Registry.GetValue(runKey, "LenelBridge", null));
        Ui.Exit(form, thread);

        // A second start checks that the checked state is restored from the stored value.
        form = Ui.Start(out thread);
        box = (CheckBox)Ui.Child(form, "btnAuto");
        Assert.True(Ui.Get(form, () => box.Checked));
        Ui.Do(form, () => box.Checked = false);
        Assert.Equal(0, Config.GetValue("AutoStartup"));
        // Unchecking removes the Run value, so GetValue returns its null default.
        Assert.Null(Registry.GetValue(runKey, "LenelBridge", null));
        Ui.Exit(form, thread);
    }

    [Fact]
    public void InfoShowsTheAboutDialog()
    {
        var form = Ui.Start(out var thread);

        Ui.Click(form, "btnInfo");
        var dialog = Ui.Find<AboutDialog>();
        var text = Ui.Get(dialog, () => string.Join("\n", dialog.Controls.Cast<Control>().Select(c => c.Text)));
        Assert.Contains(Ui.Product, text);
        Assert.Contains(Ui.Version, text);
        Ui.Do(dialog, () => ((Button)dialog.AcceptButton).PerformClick());
        Ui.Gone(dialog);
        Assert.True(Ui.Get(form, () => form.Visible));
        Ui.Exit(form, thread);
    }

    [Fact]
    public void MinimizingHidesTheWindowInTheTray()
    {
        var form = Ui.Start(out var thread);
        // The tray icon is a private field of the form, read through reflection.
        var tray = (NotifyIcon)typeof(MainForm).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        Ui.Do(form, () => form.WindowState = FormWindowState.Minimized);
        Ui.Wait(() => Ui.Get(form, () => form.Visible) ? null : form);
        Assert.True(tray.Visible);
        Assert.Equal(Ui.Product, tray.Text);
        // The tray must use a 16-pixel icon.
        Assert.Equal(16, tray.Icon.Width);

        // OnDoubleClick is protected, so it is invoked through reflection and raises DoubleClick
        // as a user's double-click would.
        var doubleClick = typeof(NotifyIcon).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
        Ui.Do(form, () => doubleClick.Invoke(tray, new object[] { EventArgs.Empty }));
        // The window shows again, though Mono's Visible stays false after a minimize.
        Ui.Wait(() => Ui.Get(form, () => form.WindowState == FormWindowState.Normal) ? form : null);
        Assert.False(tray.Visible);
        Ui.Exit(form, thread);
    }

    [Fact]
    public void ClosingAsksAndQuitsOnYesOnly()
    {
        var form = Ui.Start(out var thread);
        // Counts the close attempts whose question has been answered.
        var asked = 0;
        // Runs after the program's own handler, once its question is answered.
        Ui.Do(form, () => form.FormClosing += (sender, e) => asked++);

        void Answer(DialogResult answer)
        {
            // Mono ignores a close while a modal dialog is still the active form.
            Ui.Wait(() => Ui.Get(form, () => Form.ActiveForm == null || Form.ActiveForm == form || !Form.ActiveForm.Modal) ? form : null);
            // BeginInvoke only posts the close, because the close opens a modal question, and a
            // blocking Invoke would not return before it is answered.
            form.BeginInvoke(new Action(form.Close));
            var box = Ui.Find<Form>(f => f.Text == "Confirm");
            // The wanted button is picked by the enum's name, such as "No".
            var button = Ui.Get(box, () => box.Controls.OfType<Button>().Single(b => b.Text == answer.ToString()));
            Ui.Do(box, button.PerformClick);
        }
        Answer(DialogResult.No);
        // Each Invoke also wakes Mono's modal loop, which may otherwise wait for the next X event.
        Ui.Wait(() => Ui.Get(form, () => asked) == 1 ? form : null);
        // After No, the handler has run once and the window stays open.
        Assert.True(Ui.Get(form, () => form.Visible));
        Answer(DialogResult.Yes);
        // After Yes the UI thread must end within ten seconds.
        Assert.True(thread.Join(10000));
    }
}
