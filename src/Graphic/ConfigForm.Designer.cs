namespace Graphic
{
  partial class ConfigForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.labelMode = new System.Windows.Forms.Label();
      this.comboMode = new System.Windows.Forms.ComboBox();
      this.labelDomainHost = new System.Windows.Forms.Label();
      this.textDomainHost = new System.Windows.Forms.TextBox();
      this.labelHost = new System.Windows.Forms.Label();
      this.textHost = new System.Windows.Forms.TextBox();
      this.labelUser = new System.Windows.Forms.Label();
      this.textUser = new System.Windows.Forms.TextBox();
      this.labelPassword = new System.Windows.Forms.Label();
      this.textPassword = new System.Windows.Forms.TextBox();
      this.labelConsumerHost = new System.Windows.Forms.Label();
      this.textConsumerHost = new System.Windows.Forms.TextBox();
      this.labelConsumerPort = new System.Windows.Forms.Label();
      this.numConsumerPort = new System.Windows.Forms.NumericUpDown();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.numConsumerPort)).BeginInit();
      this.SuspendLayout();
      // 
      // labelMode
      // 
      this.labelMode.Location = new System.Drawing.Point(10, 10);
      this.labelMode.Name = "labelMode";
      this.labelMode.Size = new System.Drawing.Size(150, 20);
      this.labelMode.TabIndex = 0;
      this.labelMode.Text = "Connect mode:";
      this.labelMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // comboMode
      // 
      this.comboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboMode.Items.AddRange(new object[] {
            "0 - local",
            "1 - local domain",
            "2 - remote"});
      this.comboMode.Location = new System.Drawing.Point(170, 10);
      this.comboMode.Name = "comboMode";
      this.comboMode.Size = new System.Drawing.Size(200, 20);
      this.comboMode.TabIndex = 1;
      // 
      // labelDomainHost
      // 
      this.labelDomainHost.Location = new System.Drawing.Point(10, 40);
      this.labelDomainHost.Name = "labelDomainHost";
      this.labelDomainHost.Size = new System.Drawing.Size(150, 20);
      this.labelDomainHost.TabIndex = 2;
      this.labelDomainHost.Text = "Provider domain hostname:";
      this.labelDomainHost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textDomainHost
      // 
      this.textDomainHost.Location = new System.Drawing.Point(170, 40);
      this.textDomainHost.Name = "textDomainHost";
      this.textDomainHost.Size = new System.Drawing.Size(200, 20);
      this.textDomainHost.TabIndex = 3;
      // 
      // labelHost
      // 
      this.labelHost.Location = new System.Drawing.Point(10, 70);
      this.labelHost.Name = "labelHost";
      this.labelHost.Size = new System.Drawing.Size(150, 20);
      this.labelHost.TabIndex = 4;
      this.labelHost.Text = "Provider hostname:";
      this.labelHost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textHost
      // 
      this.textHost.Location = new System.Drawing.Point(170, 70);
      this.textHost.Name = "textHost";
      this.textHost.Size = new System.Drawing.Size(200, 20);
      this.textHost.TabIndex = 5;
      // 
      // labelUser
      // 
      this.labelUser.Location = new System.Drawing.Point(10, 100);
      this.labelUser.Name = "labelUser";
      this.labelUser.Size = new System.Drawing.Size(150, 20);
      this.labelUser.TabIndex = 6;
      this.labelUser.Text = "Username:";
      this.labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textUser
      // 
      this.textUser.Location = new System.Drawing.Point(170, 100);
      this.textUser.Name = "textUser";
      this.textUser.Size = new System.Drawing.Size(200, 20);
      this.textUser.TabIndex = 7;
      // 
      // labelPassword
      // 
      this.labelPassword.Location = new System.Drawing.Point(10, 130);
      this.labelPassword.Name = "labelPassword";
      this.labelPassword.Size = new System.Drawing.Size(150, 20);
      this.labelPassword.TabIndex = 8;
      this.labelPassword.Text = "Password:";
      this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textPassword
      // 
      this.textPassword.Location = new System.Drawing.Point(170, 130);
      this.textPassword.Name = "textPassword";
      this.textPassword.Size = new System.Drawing.Size(200, 20);
      this.textPassword.TabIndex = 9;
      this.textPassword.UseSystemPasswordChar = true;
      // 
      // labelConsumerHost
      // 
      this.labelConsumerHost.Location = new System.Drawing.Point(10, 160);
      this.labelConsumerHost.Name = "labelConsumerHost";
      this.labelConsumerHost.Size = new System.Drawing.Size(150, 20);
      this.labelConsumerHost.TabIndex = 10;
      this.labelConsumerHost.Text = "Consumer host:";
      this.labelConsumerHost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textConsumerHost
      // 
      this.textConsumerHost.Location = new System.Drawing.Point(170, 160);
      this.textConsumerHost.Name = "textConsumerHost";
      this.textConsumerHost.Size = new System.Drawing.Size(200, 20);
      this.textConsumerHost.TabIndex = 11;
      // 
      // labelConsumerPort
      // 
      this.labelConsumerPort.Location = new System.Drawing.Point(10, 190);
      this.labelConsumerPort.Name = "labelConsumerPort";
      this.labelConsumerPort.Size = new System.Drawing.Size(150, 20);
      this.labelConsumerPort.TabIndex = 12;
      this.labelConsumerPort.Text = "Consumer port:";
      this.labelConsumerPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // numConsumerPort
      // 
      this.numConsumerPort.Location = new System.Drawing.Point(170, 190);
      this.numConsumerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.numConsumerPort.Name = "numConsumerPort";
      this.numConsumerPort.Size = new System.Drawing.Size(200, 20);
      this.numConsumerPort.TabIndex = 13;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(210, 225);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 25);
      this.btnOK.TabIndex = 14;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(295, 225);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 25);
      this.btnCancel.TabIndex = 15;
      this.btnCancel.Text = "Cancel";
      // 
      // ConfigForm
      // 
      this.AcceptButton = this.btnOK;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(380, 260);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.numConsumerPort);
      this.Controls.Add(this.labelConsumerPort);
      this.Controls.Add(this.textConsumerHost);
      this.Controls.Add(this.labelConsumerHost);
      this.Controls.Add(this.textPassword);
      this.Controls.Add(this.labelPassword);
      this.Controls.Add(this.textUser);
      this.Controls.Add(this.labelUser);
      this.Controls.Add(this.textHost);
      this.Controls.Add(this.labelHost);
      this.Controls.Add(this.textDomainHost);
      this.Controls.Add(this.labelDomainHost);
      this.Controls.Add(this.comboMode);
      this.Controls.Add(this.labelMode);
      this.Font = new System.Drawing.Font("Tahoma", 8F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ConfigForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Settings";
      ((System.ComponentModel.ISupportInitialize)(this.numConsumerPort)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Label labelMode;
    private System.Windows.Forms.ComboBox comboMode;
    private System.Windows.Forms.Label labelDomainHost;
    private System.Windows.Forms.TextBox textDomainHost;
    private System.Windows.Forms.Label labelHost;
    private System.Windows.Forms.TextBox textHost;
    private System.Windows.Forms.Label labelUser;
    private System.Windows.Forms.TextBox textUser;
    private System.Windows.Forms.Label labelPassword;
    private System.Windows.Forms.TextBox textPassword;
    private System.Windows.Forms.Label labelConsumerHost;
    private System.Windows.Forms.TextBox textConsumerHost;
    private System.Windows.Forms.Label labelConsumerPort;
    private System.Windows.Forms.NumericUpDown numConsumerPort;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
  }
}
