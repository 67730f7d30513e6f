namespace ConvertServer
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ファイルToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmWeb = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmProxy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSnmp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmNtp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmNTPClient = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヘルプの表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblCap = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblNum = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblSCRL = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sideMenu1 = new ConvertServer.myControls.SideMenu();
            this.lvLogList = new System.Windows.Forms.ListView();
            this.headerTime = new System.Windows.Forms.ColumnHeader();
            this.headerIP = new System.Windows.Forms.ColumnHeader();
            this.headerMessage = new System.Windows.Forms.ColumnHeader();
            this.lvDummy = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Silver;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(779, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ファイルToolStripMenuItem
            // 
            this.ファイルToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmExit});
            this.ファイルToolStripMenuItem.Name = "ファイルToolStripMenuItem";
            this.ファイルToolStripMenuItem.Size = new System.Drawing.Size(36, 20);
            this.ファイルToolStripMenuItem.Text = "File";
            // 
            // tsmExit
            // 
            this.tsmExit.Image = ((System.Drawing.Image)(resources.GetObject("tsmExit.Image")));
            this.tsmExit.Name = "tsmExit";
            this.tsmExit.ShortcutKeyDisplayString = "";
            this.tsmExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
            this.tsmExit.Size = new System.Drawing.Size(129, 22);
            this.tsmExit.Text = "Exit";
            this.tsmExit.Click += new System.EventHandler(this.tsmExit_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmWeb,
            this.tsmProxy,
            this.tsmSnmp,
            this.tsmNtp,
            this.tsmNTPClient});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(42, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // tsmWeb
            // 
            this.tsmWeb.Image = ((System.Drawing.Image)(resources.GetObject("tsmWeb.Image")));
            this.tsmWeb.Name = "tsmWeb";
            this.tsmWeb.Size = new System.Drawing.Size(143, 22);
            this.tsmWeb.Text = "Webサーバ";
            this.tsmWeb.Click += new System.EventHandler(this.tsmWeb_Click);
            // 
            // tsmProxy
            // 
            this.tsmProxy.Image = ((System.Drawing.Image)(resources.GetObject("tsmProxy.Image")));
            this.tsmProxy.Name = "tsmProxy";
            this.tsmProxy.Size = new System.Drawing.Size(143, 22);
            this.tsmProxy.Text = "PROXYサーバ";
            this.tsmProxy.Click += new System.EventHandler(this.tsmProxy_Click);
            // 
            // tsmSnmp
            // 
            this.tsmSnmp.Image = ((System.Drawing.Image)(resources.GetObject("tsmSnmp.Image")));
            this.tsmSnmp.Name = "tsmSnmp";
            this.tsmSnmp.Size = new System.Drawing.Size(143, 22);
            this.tsmSnmp.Text = "SNMPサーバ";
            this.tsmSnmp.Click += new System.EventHandler(this.tsmSnmp_Click);
            // 
            // tsmNtp
            // 
            this.tsmNtp.Image = ((System.Drawing.Image)(resources.GetObject("tsmNtp.Image")));
            this.tsmNtp.Name = "tsmNtp";
            this.tsmNtp.Size = new System.Drawing.Size(143, 22);
            this.tsmNtp.Text = "NTPサーバ";
            this.tsmNtp.Click += new System.EventHandler(this.tsmNtp_Click);
            // 
            // tsmNTPClient
            // 
            this.tsmNTPClient.Image = ((System.Drawing.Image)(resources.GetObject("tsmNTPClient.Image")));
            this.tsmNTPClient.Name = "tsmNTPClient";
            this.tsmNTPClient.Size = new System.Drawing.Size(143, 22);
            this.tsmNTPClient.Text = "NTPクライアント";
            this.tsmNTPClient.Click += new System.EventHandler(this.tsmNTPClient_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ヘルプの表示ToolStripMenuItem,
            this.tsmVersion});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // ヘルプの表示ToolStripMenuItem
            // 
            this.ヘルプの表示ToolStripMenuItem.Name = "ヘルプの表示ToolStripMenuItem";
            this.ヘルプの表示ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.ヘルプの表示ToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.ヘルプの表示ToolStripMenuItem.Text = "ヘルプの表示";
            // 
            // tsmVersion
            // 
            this.tsmVersion.Image = ((System.Drawing.Image)(resources.GetObject("tsmVersion.Image")));
            this.tsmVersion.Name = "tsmVersion";
            this.tsmVersion.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Alt)));
            this.tsmVersion.Size = new System.Drawing.Size(193, 22);
            this.tsmVersion.Text = "About 2BDaemon";
            this.tsmVersion.Click += new System.EventHandler(this.tsmVersion_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.lblCap,
            this.lblNum,
            this.lblSCRL});
            this.statusStrip1.Location = new System.Drawing.Point(0, 483);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(779, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(100, 17);
            this.toolStripStatusLabel1.Text = "For Help, press F1";
            // 
            // lblCap
            // 
            this.lblCap.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lblCap.Margin = new System.Windows.Forms.Padding(530, 3, 0, 2);
            this.lblCap.Name = "lblCap";
            this.lblCap.Size = new System.Drawing.Size(32, 17);
            this.lblCap.Text = "CAP";
            // 
            // lblNum
            // 
            this.lblNum.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lblNum.Name = "lblNum";
            this.lblNum.Size = new System.Drawing.Size(34, 17);
            this.lblNum.Text = "NUM";
            // 
            // lblSCRL
            // 
            this.lblSCRL.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lblSCRL.Name = "lblSCRL";
            this.lblSCRL.Size = new System.Drawing.Size(38, 17);
            this.lblSCRL.Text = "SCRL";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.sideMenu1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvLogList);
            this.splitContainer1.Size = new System.Drawing.Size(779, 459);
            this.splitContainer1.SplitterDistance = 183;
            this.splitContainer1.TabIndex = 2;
            // 
            // sideMenu1
            // 
            this.sideMenu1.BackColor = System.Drawing.SystemColors.Desktop;
            this.sideMenu1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sideMenu1.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.sideMenu1.Location = new System.Drawing.Point(0, 0);
            this.sideMenu1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.sideMenu1.Message = "";
            this.sideMenu1.Name = "sideMenu1";
            this.sideMenu1.ServerType = ConvertServer.myControls.ViewMode.WEB;
            this.sideMenu1.Size = new System.Drawing.Size(183, 459);
            this.sideMenu1.TabIndex = 1;
            this.sideMenu1.Target = "";
            this.sideMenu1.LogClear += new System.EventHandler(this.sideMenu1_LogClear);
            this.sideMenu1.LogWrite += new System.EventHandler(this.sideMenu1_LogWrite);
            // 
            // lvLogList
            // 
            this.lvLogList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerTime,
            this.headerIP,
            this.headerMessage});
            this.lvLogList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLogList.FullRowSelect = true;
            this.lvLogList.GridLines = true;
            this.lvLogList.Location = new System.Drawing.Point(0, 0);
            this.lvLogList.MultiSelect = false;
            this.lvLogList.Name = "lvLogList";
            this.lvLogList.Size = new System.Drawing.Size(592, 459);
            this.lvLogList.SmallImageList = this.lvDummy;
            this.lvLogList.TabIndex = 0;
            this.lvLogList.UseCompatibleStateImageBehavior = false;
            this.lvLogList.View = System.Windows.Forms.View.Details;
            // 
            // headerTime
            // 
            this.headerTime.Text = "時刻";
            this.headerTime.Width = 150;
            // 
            // headerIP
            // 
            this.headerIP.Text = "IP";
            this.headerIP.Width = 100;
            // 
            // headerMessage
            // 
            this.headerMessage.Text = "メッセージ";
            this.headerMessage.Width = 300;
            // 
            // lvDummy
            // 
            this.lvDummy.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.lvDummy.ImageSize = new System.Drawing.Size(21, 21);
            this.lvDummy.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 505);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "2BDaemon";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvLogList;
        private System.Windows.Forms.ColumnHeader headerTime;
        private System.Windows.Forms.ImageList lvDummy;
        private System.Windows.Forms.ColumnHeader headerIP;
        private System.Windows.Forms.ColumnHeader headerMessage;
        private System.Windows.Forms.ToolStripMenuItem ファイルToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmWeb;
        private System.Windows.Forms.ToolStripMenuItem tsmSnmp;
        private System.Windows.Forms.ToolStripMenuItem tsmNtp;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmExit;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private myControls.SideMenu sideMenu1;
        private System.Windows.Forms.ToolStripStatusLabel lblCap;
        private System.Windows.Forms.ToolStripStatusLabel lblNum;
        private System.Windows.Forms.ToolStripStatusLabel lblSCRL;
        private System.Windows.Forms.ToolStripMenuItem tsmVersion;
        private System.Windows.Forms.ToolStripMenuItem tsmProxy;
        private System.Windows.Forms.ToolStripMenuItem tsmNTPClient;
        private System.Windows.Forms.ToolStripMenuItem ヘルプの表示ToolStripMenuItem;
    }
}
