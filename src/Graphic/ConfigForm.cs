using System;
using System.Windows.Forms;

namespace Graphic
{
  /// <summary>
  /// Edits the seven values of Bridge.Config kept in the registry.
  /// </summary>
  public partial class ConfigForm : Form
  {
    /// <summary>
    /// On the first run the settings must be saved before the bridge starts, so no Cancel is
    /// offered.
    /// </summary>
    public ConfigForm(bool firstRun)
    {
      InitializeComponent();

      btnCancel.Visible = !firstRun;
      ControlBox = !firstRun;

      var config = Config.LoadConfig();
      comboMode.SelectedIndex = config.iConnectMode;
      textDomainHost.Text = config.ProviderDomainHostname;
      textHost.Text = config.ProviderHostname;
      textUser.Text = config.ProviderUsername;
      textPassword.Text = config.ProviderPassword;
      textConsumerHost.Text = config.ConsumerHost;
      numConsumerPort.Value = config.ConsumerPort;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      var config = new Bridge.Config(textConsumerHost.Text, (int)numConsumerPort.Value);
      config.iConnectMode = comboMode.SelectedIndex;
      config.ProviderDomainHostname = textDomainHost.Text;
      config.ProviderHostname = textHost.Text;
      config.ProviderUsername = textUser.Text;
      config.ProviderPassword = textPassword.Text;
      Config.SaveConfig(config);
      DialogResult = DialogResult.OK;
    }
  }
}
