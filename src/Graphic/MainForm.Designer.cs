namespace Graphic
{
  partial class MainForm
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
      this.components = new System.ComponentModel.Container();
      this.workerBridge = new System.ComponentModel.BackgroundWorker();
      this.btnSetting = new System.Windows.Forms.Button();
      this.workerQuery = new System.ComponentModel.BackgroundWorker();
      this.btnQuery = new System.Windows.Forms.Button();
      this.listDevice = new System.Windows.Forms.ListView();
      this.colName = new System.Windows.Forms.ColumnHeader();
      this.colPanel = new System.Windows.Forms.ColumnHeader();
      this.colDevice = new System.Windows.Forms.ColumnHeader();
      this.btnAuto = new System.Windows.Forms.CheckBox();
      this.groupStatus = new System.Windows.Forms.GroupBox();
      this.statusConsumer = new System.Windows.Forms.Label();
      this.picConsumer = new System.Windows.Forms.PictureBox();
      this.labelConsumer = new System.Windows.Forms.Label();
      this.statusProvider = new System.Windows.Forms.Label();
      this.picProvider = new System.Windows.Forms.PictureBox();
      this.labelProvider = new System.Windows.Forms.Label();
      this.btnInfo = new System.Windows.Forms.Button();
      this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
      this.groupStatus.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picConsumer)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // workerBridge
      // 
      this.workerBridge.WorkerReportsProgress = true;
      this.workerBridge.WorkerSupportsCancellation = true;
      this.workerBridge.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerBridge_DoWork);
      this.workerBridge.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerBridge_RunWorkerCompleted);
      this.workerBridge.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.workerBridge_ProgressChanged);
      // 
      // btnSetting
      // 
      this.btnSetting.Image = global::Graphic.Properties.Resources.Setting;
      this.btnSetting.Location = new System.Drawing.Point(10, 10);
      this.btnSetting.Name = "btnSetting";
      this.btnSetting.Size = new System.Drawing.Size(80, 30);
      this.btnSetting.TabIndex = 0;
      this.btnSetting.Text = "Settings";
      this.btnSetting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
      // 
      // workerQuery
      // 
      this.workerQuery.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerQuery_DoWork);
      this.workerQuery.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerQuery_RunWorkerCompleted);
      // 
      // btnQuery
      // 
      this.btnQuery.Image = global::Graphic.Properties.Resources.Refresh;
      this.btnQuery.Location = new System.Drawing.Point(100, 10);
      this.btnQuery.Name = "btnQuery";
      this.btnQuery.Size = new System.Drawing.Size(80, 30);
      this.btnQuery.TabIndex = 1;
      this.btnQuery.Text = "Refresh";
      this.btnQuery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
      // 
      // listDevice
      // 
      this.listDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colPanel,
            this.colDevice});
      this.listDevice.GridLines = true;
      this.listDevice.Location = new System.Drawing.Point(10, 50);
      this.listDevice.Name = "listDevice";
      this.listDevice.Size = new System.Drawing.Size(380, 300);
      this.listDevice.TabIndex = 2;
      this.listDevice.UseCompatibleStateImageBehavior = false;
      this.listDevice.View = System.Windows.Forms.View.Details;
      // 
      // colName
      // 
      this.colName.DisplayIndex = 2;
      this.colName.Text = "Name";
      this.colName.Width = 220;
      // 
      // colPanel
      // 
      this.colPanel.DisplayIndex = 0;
      this.colPanel.Text = "Panel ID";
      this.colPanel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // colDevice
      // 
      this.colDevice.DisplayIndex = 1;
      this.colDevice.Text = "Device ID";
      this.colDevice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // btnAuto
      // 
      this.btnAuto.Location = new System.Drawing.Point(200, 10);
      this.btnAuto.Name = "btnAuto";
      this.btnAuto.Size = new System.Drawing.Size(100, 30);
      this.btnAuto.TabIndex = 3;
      this.btnAuto.Text = "Auto startup";
      this.btnAuto.CheckedChanged += new System.EventHandler(this.btnAuto_CheckedChanged);
      // 
      // groupStatus
      // 
      this.groupStatus.Controls.Add(this.statusConsumer);
      this.groupStatus.Controls.Add(this.picConsumer);
      this.groupStatus.Controls.Add(this.labelConsumer);
      this.groupStatus.Controls.Add(this.statusProvider);
      this.groupStatus.Controls.Add(this.picProvider);
      this.groupStatus.Controls.Add(this.labelProvider);
      this.groupStatus.Location = new System.Drawing.Point(10, 360);
      this.groupStatus.Name = "groupStatus";
      this.groupStatus.Size = new System.Drawing.Size(380, 100);
      this.groupStatus.TabIndex = 4;
      this.groupStatus.TabStop = false;
      this.groupStatus.Text = "Connection Status";
      // 
      // statusConsumer
      // 
      this.statusConsumer.Location = new System.Drawing.Point(180, 60);
      this.statusConsumer.Name = "statusConsumer";
      this.statusConsumer.Size = new System.Drawing.Size(80, 20);
      this.statusConsumer.TabIndex = 3;
      this.statusConsumer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // picConsumer
      // 
      this.picConsumer.Image = global::Graphic.Properties.Resources.Disconnect;
      this.picConsumer.Location = new System.Drawing.Point(160, 60);
      this.picConsumer.Name = "picConsumer";
      this.picConsumer.Size = new System.Drawing.Size(20, 20);
      this.picConsumer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picConsumer.TabIndex = 4;
      this.picConsumer.TabStop = false;
      // 
      // labelConsumer
      // 
      this.labelConsumer.Location = new System.Drawing.Point(20, 60);
      this.labelConsumer.Name = "labelConsumer";
      this.labelConsumer.Size = new System.Drawing.Size(140, 20);
      this.labelConsumer.TabIndex = 2;
      this.labelConsumer.Text = "TALTEFEN Metadata Server:";
      this.labelConsumer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // statusProvider
      // 
      this.statusProvider.Location = new System.Drawing.Point(180, 30);
      this.statusProvider.Name = "statusProvider";
      this.statusProvider.Size = new System.Drawing.Size(80, 20);
      this.statusProvider.TabIndex = 1;
      this.statusProvider.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // picProvider
      // 
      this.picProvider.Image = global::Graphic.Properties.Resources.Disconnect;
      this.picProvider.Location = new System.Drawing.Point(160, 30);
      this.picProvider.Name = "picProvider";
      this.picProvider.Size = new System.Drawing.Size(20, 20);
      this.picProvider.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picProvider.TabIndex = 5;
      this.picProvider.TabStop = false;
      // 
      // labelProvider
      // 
      this.labelProvider.Location = new System.Drawing.Point(20, 30);
      this.labelProvider.Name = "labelProvider";
      this.labelProvider.Size = new System.Drawing.Size(140, 20);
      this.labelProvider.TabIndex = 0;
      this.labelProvider.Text = "Lenel OnGuard System:";
      this.labelProvider.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnInfo
      // 
      this.btnInfo.BackgroundImage = global::Graphic.Properties.Resources.Info;
      this.btnInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.btnInfo.FlatAppearance.BorderSize = 0;
      this.btnInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnInfo.Location = new System.Drawing.Point(10, 470);
      this.btnInfo.Name = "btnInfo";
      this.btnInfo.Size = new System.Drawing.Size(20, 20);
      this.btnInfo.TabIndex = 5;
      this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
      // 
      // notifyIcon
      // 
      this.notifyIcon.BalloonTipText = "This program is running in the background.";
      this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
      // 
      // MainForm
      // 
      this.ClientSize = new System.Drawing.Size(400, 500);
      this.Controls.Add(this.btnInfo);
      this.Controls.Add(this.btnAuto);
      this.Controls.Add(this.groupStatus);
      this.Controls.Add(this.listDevice);
      this.Controls.Add(this.btnQuery);
      this.Controls.Add(this.btnSetting);
      this.Font = new System.Drawing.Font("Tahoma", 8F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "MainForm";
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Resize += new System.EventHandler(this.MainForm_Resize);
      this.groupStatus.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.picConsumer)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picProvider)).EndInit();
      this.ResumeLayout(false);
    }

    private System.ComponentModel.BackgroundWorker workerBridge;
    private System.Windows.Forms.Button btnSetting;
    private System.ComponentModel.BackgroundWorker workerQuery;
    private System.Windows.Forms.Button btnQuery;
    private System.Windows.Forms.ListView listDevice;
    private System.Windows.Forms.ColumnHeader colName;
    private System.Windows.Forms.ColumnHeader colPanel;
    private System.Windows.Forms.ColumnHeader colDevice;
    private System.Windows.Forms.CheckBox btnAuto;
    private System.Windows.Forms.GroupBox groupStatus;
    private System.Windows.Forms.Label labelProvider;
    private System.Windows.Forms.Label labelConsumer;
    private System.Windows.Forms.PictureBox picConsumer;
    private System.Windows.Forms.PictureBox picProvider;
    private System.Windows.Forms.Label statusConsumer;
    private System.Windows.Forms.Label statusProvider;
    private System.Windows.Forms.Button btnInfo;
    private System.Windows.Forms.NotifyIcon notifyIcon;
  }
}
