/*
 * Main window that keeps the bridge running on one background worker and lists devices fetched on
 * a second. workerBridge hands Bridge.Run a callback that turns false once cancellation is
 * requested. Each stage it reports is shown as status icons and log lines on the UI thread. Its
 * completion handler starts it again, so cancelling it after saved settings restarts it with the
 * config reloaded. Minimizing hides the form to a tray icon, and a user close asks for
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Graphic
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Each source has its own Logger, so LogOnce's repeat check for one source is not reset by
    /// lines from another.
    /// </summary>
    Logger providerLog;
    Logger consumerLog;
    Logger otherLog;

    public MainForm()
    {
      providerLog = new Logger();
      consumerLog = new Logger();
      otherLog = new Logger();

      InitializeComponent();

      Icon = Properties.Resources.Bridge;
      notifyIcon.Icon = new Icon(Icon, 16, 16);

      Text = Application.ProductName;
      notifyIcon.Text = Application.ProductName;
    }

    private void MainForm_Load(object sender, EventArgs e)
    {
			// ShowDialog blocks, so the worker and the first query start only after the dialog
			// closes and read whatever it saved.
			if (Config.IsFirstTime())
			{
				new ConfigForm(true).ShowDialog(this);
			}

      workerBridge.RunWorkerAsync();
      btnQuery.PerformClick();

      // If the stored value is 1, setting Checked raises CheckedChanged, which writes 1 again and
      // re-adds the Run entry. With 0 or no value the box stays unchecked and no event fires.
      btnAuto_Load();
    }

    private void workerBridge_DoWork(object sender, DoWorkEventArgs e)
    {
			// Config is reloaded on every run, which is how new settings take effect. Each stage
			// crosses to the UI thread through ReportProgress, with the enum's int value carried
			// in the percentage slot.
			Bridge.Run(Config.LoadConfig(),
				() => { return !workerBridge.CancellationPending; },
				(Bridge.Stage stage, string message) =>
				{
					workerBridge.ReportProgress((int)stage, message);
				});
    }

    private void workerBridge_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // Reports queued before a cancel can still arrive afterwards; dropping them keeps the
      // "connecting..." state set in btnSetting_Click from being overwritten by the stopping run.
      if (workerBridge.CancellationPending)
      {
        return;
      }

      Bridge.Stage stage = (Bridge.Stage)e.ProgressPercentage;
      // The cast "as string" gives null if UserState holds no string.
      string message = e.UserState as string;

      switch (stage)
      {
          // provider's status
          case Bridge.Stage.ProviderReset:
              picProvider.Image = Properties.Resources.Disconnect;
              statusProvider.ForeColor = Color.Firebrick;
              statusProvider.Text = "connecting...";
              break;

          case Bridge.Stage.ProviderReady:
              picProvider.Image = Properties.Resources.Connect;
              statusProvider.ForeColor = SystemColors.ControlText;
              statusProvider.Text = "connected";
              break;

          // consumer's status
          case Bridge.Stage.ConsumerReset:
              picConsumer.Image = Properties.Resources.Disconnect;
              statusConsumer.ForeColor = Color.Firebrick;
              statusConsumer.Text = "connecting...";
              break;

          case Bridge.Stage.ConsumerReady:
              picConsumer.Image = Properties.Resources.Connect;
              statusConsumer.ForeColor = SystemColors.ControlText;
              statusConsumer.Text = "connected";
              break;
      }

      // Reset and Ready go through Log, which clears the remembered message, so an error that
      // recurs after a reconnect is written again. Errors go through LogOnce, so the same error
      // reported over and over in a row is written only once.
      switch (stage)
      {
          case Bridge.Stage.ProviderReset:
          case Bridge.Stage.ProviderReady:
              providerLog.Log(stage.ToString());
              break;

          case Bridge.Stage.ProviderError:
              providerLog.LogOnce(stage.ToString() + '\t' + message);
              break;

          case Bridge.Stage.ConsumerReset:
          case Bridge.Stage.ConsumerReady:
              consumerLog.Log(stage.ToString());
              break;

          case Bridge.Stage.ConsumerError:
              consumerLog.LogOnce(stage.ToString() + '\t' + message);
              break;

          case Bridge.Stage.DeliveryError:
          case Bridge.Stage.TestConnError:
              otherLog.LogOnce(stage.ToString() + '\t' + message);
              break;
      }
    }

    private void btnSetting_Click(object sender, EventArgs e)
    {
      if (new ConfigForm(false).ShowDialog(this) == DialogResult.OK)
      {
        // This only asks Bridge.Run to stop. workerBridge_RunWorkerCompleted then starts a new run
        // that loads the settings just saved.
        workerBridge.CancelAsync();
        picProvider.Image = Properties.Resources.Disconnect;
        statusProvider.ForeColor = Color.Firebrick;
        statusProvider.Text = "connecting...";
        picConsumer.Image = Properties.Resources.Disconnect;
        statusConsumer.ForeColor = Color.Firebrick;
        statusConsumer.Text = "connecting...";
        // The config object is concatenated, so the log line holds its ToString result.
        Logger.Write("ApplySettings\t" + Config.LoadConfig());
        btnQuery.PerformClick();
      }
    }

    private void workerBridge_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Fires however Bridge.Run ended, whether it was cancelled, returned or threw; an exception
      // sits unread in e.Error.
      workerBridge.RunWorkerAsync();
    }

    private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      workerBridge.CancelAsync();
    }

    private void btnQuery_Click(object sender, EventArgs e)
    {
      // The button stays disabled until the query completes, because RunWorkerAsync throws while
      // the worker is still busy.
      btnQuery.Enabled = false;
      listDevice.Items.Clear();
      workerQuery.RunWorkerAsync();
    }

    private void workerQuery_DoWork(object sender, DoWorkEventArgs e)
    {
			e.Result = Bridge.QueryDevice(Config.LoadConfig());
		}

		private void workerQuery_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Result is read only when DoWork ended without an exception, and the button is enabled
			// again either way.
			var list = e.Error == null ? e.Result as List<Bridge.DeviceInfo> : null;
			foreach (var i in list ?? new List<Bridge.DeviceInfo>())
			{
				// Values go in column order Name, Panel ID, Device ID; the designer's DisplayIndex
				// shows them as Panel ID, Device ID, Name.
				string[] data = new string[3] { i.Name, i.PanelID.ToString(), i.DeviceID.ToString() };
				listDevice.Items.Add(new ListViewItem(data));
			}
			btnQuery.Enabled = true;
		}

		private void btnAuto_Load()
    {
      object value = Config.GetValue("AutoStartup");
      if (value != null)
      {
        // btnAuto_CheckedChanged stores 0 or 1, and any nonzero value counts as checked.
        btnAuto.Checked = 0 != (int)value;
      }
    }

    private void btnAuto_CheckedChanged(object sender, EventArgs e)
    {
      Config.SetValue("AutoStartup", btnAuto.Checked ? 1 : 0);
      Config.RunAtStartup(btnAuto.Checked);
    }

    private void btnInfo_Click(object sender, EventArgs e)
    {
      new AboutDialog().ShowDialog(this);
    }

    private void MainForm_Resize(object sender, EventArgs e)
    {
      if (WindowState == FormWindowState.Minimized)
      {
        Hide();
        notifyIcon.Visible = true;   // notify user that this program will run in system tray.
        notifyIcon.ShowBalloonTip(5000);
      }
    }

    private void notifyIcon_DoubleClick(object sender, EventArgs e)
    {
      Show();
      // Show alone would leave the window minimized, so the state is reset as well.
      WindowState = FormWindowState.Normal;
      notifyIcon.Visible = false;
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Application.Exit raises FormClosing again with CloseReason.ApplicationExitCall, which
      // skips this block, so the confirmed exit is not cancelled.
      if (e.CloseReason == CloseReason.UserClosing)
      {
        // The close is cancelled first, so the form stays open unless Yes leads to
        // Application.Exit.
        e.Cancel = true;
        DialogResult dr = MessageBox.Show(this, "Do you really want to quit?", "Confirm", MessageBoxButtons.YesNo,
          MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
        if (dr == DialogResult.Yes)
        {
          Application.Exit();
        }
      }
    }
  }
}
