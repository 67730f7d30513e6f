namespace ConvertServer.myControls
{
	partial class SideMenu
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Config Server"}, 2, System.Drawing.Color.White, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Start Server"}, 0, System.Drawing.Color.White, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "Clear List"}, 3, System.Drawing.Color.White, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            "StopLog"}, 4, System.Drawing.Color.White, System.Drawing.Color.Empty, null);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SideMenu));
			this.lvMenu = new System.Windows.Forms.ListView();
			this.imgBig = new System.Windows.Forms.ImageList(this.components);
			this.btnWEB = new System.Windows.Forms.Button();
			this.btnNTP = new System.Windows.Forms.Button();
			this.btnSNMP = new System.Windows.Forms.Button();
			this.btnProxy = new System.Windows.Forms.Button();
			this.btnNTPClient = new System.Windows.Forms.Button();
			this.timer_NTP_Client = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lvMenu
			// 
			this.lvMenu.BackColor = System.Drawing.Color.Black;
			this.lvMenu.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4});
			this.lvMenu.LargeImageList = this.imgBig;
			this.lvMenu.Location = new System.Drawing.Point(1, 34);
			this.lvMenu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.lvMenu.MultiSelect = false;
			this.lvMenu.Name = "lvMenu";
			this.lvMenu.ShowGroups = false;
			this.lvMenu.Size = new System.Drawing.Size(160, 299);
			this.lvMenu.TabIndex = 1;
			this.lvMenu.UseCompatibleStateImageBehavior = false;
			this.lvMenu.View = System.Windows.Forms.View.Tile;
			this.lvMenu.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvMenu_MouseDoubleClick);
			// 
			// imgBig
			// 
			this.imgBig.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgBig.ImageStream")));
			this.imgBig.TransparentColor = System.Drawing.Color.Transparent;
			this.imgBig.Images.SetKeyName(0, "Actions-media-playback-start-icon.png");
			this.imgBig.Images.SetKeyName(1, "Actions-media-playback-stop-icon.png");
			this.imgBig.Images.SetKeyName(2, "Setting-icon.png");
			this.imgBig.Images.SetKeyName(3, "Delete-icon.png");
			this.imgBig.Images.SetKeyName(4, "comments-icon.png");
			this.imgBig.Images.SetKeyName(5, "comments-remove-icon.png");
			// 
			// btnWEB
			// 
			this.btnWEB.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnWEB.Image = ((System.Drawing.Image)(resources.GetObject("btnWEB.Image")));
			this.btnWEB.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnWEB.Location = new System.Drawing.Point(0, 0);
			this.btnWEB.Name = "btnWEB";
			this.btnWEB.Size = new System.Drawing.Size(162, 37);
			this.btnWEB.TabIndex = 2;
			this.btnWEB.Text = "HTTP";
			this.btnWEB.UseVisualStyleBackColor = true;
			this.btnWEB.Click += new System.EventHandler(this.btnWEB_Click);
			// 
			// btnNTP
			// 
			this.btnNTP.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnNTP.Image = ((System.Drawing.Image)(resources.GetObject("btnNTP.Image")));
			this.btnNTP.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNTP.Location = new System.Drawing.Point(0, 405);
			this.btnNTP.Name = "btnNTP";
			this.btnNTP.Size = new System.Drawing.Size(162, 37);
			this.btnNTP.TabIndex = 2;
			this.btnNTP.Text = "NTP";
			this.btnNTP.UseVisualStyleBackColor = true;
			this.btnNTP.Click += new System.EventHandler(this.btnNTP_Click);
			// 
			// btnSNMP
			// 
			this.btnSNMP.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSNMP.Image = ((System.Drawing.Image)(resources.GetObject("btnSNMP.Image")));
			this.btnSNMP.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSNMP.Location = new System.Drawing.Point(0, 369);
			this.btnSNMP.Name = "btnSNMP";
			this.btnSNMP.Size = new System.Drawing.Size(162, 37);
			this.btnSNMP.TabIndex = 2;
			this.btnSNMP.Text = "SNMP";
			this.btnSNMP.UseVisualStyleBackColor = true;
			this.btnSNMP.Click += new System.EventHandler(this.btnSNMP_Click);
			// 
			// btnProxy
			// 
			this.btnProxy.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnProxy.Image = ((System.Drawing.Image)(resources.GetObject("btnProxy.Image")));
			this.btnProxy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnProxy.Location = new System.Drawing.Point(0, 333);
			this.btnProxy.Name = "btnProxy";
			this.btnProxy.Size = new System.Drawing.Size(162, 37);
			this.btnProxy.TabIndex = 2;
			this.btnProxy.Text = "Proxy";
			this.btnProxy.UseVisualStyleBackColor = true;
			this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
			// 
			// btnNTPClient
			// 
			this.btnNTPClient.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnNTPClient.Image = ((System.Drawing.Image)(resources.GetObject("btnNTPClient.Image")));
			this.btnNTPClient.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNTPClient.Location = new System.Drawing.Point(0, 440);
			this.btnNTPClient.Name = "btnNTPClient";
			this.btnNTPClient.Size = new System.Drawing.Size(162, 37);
			this.btnNTPClient.TabIndex = 2;
			this.btnNTPClient.Text = "NTP Client";
			this.btnNTPClient.UseVisualStyleBackColor = true;
			this.btnNTPClient.Click += new System.EventHandler(this.btnNTPClient_Click);
			// 
			// timer_NTP_Client
			// 
			this.timer_NTP_Client.Interval = 5000;
			this.timer_NTP_Client.Tick += new System.EventHandler(this.timer_NTP_Client_Tick);
			// 
			// SideMenu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Desktop;
			this.Controls.Add(this.btnProxy);
			this.Controls.Add(this.btnSNMP);
			this.Controls.Add(this.btnNTPClient);
			this.Controls.Add(this.btnNTP);
			this.Controls.Add(this.btnWEB);
			this.Controls.Add(this.lvMenu);
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "SideMenu";
			this.Size = new System.Drawing.Size(162, 477);
			this.Load += new System.EventHandler(this.SideMenu_Load);
			this.SizeChanged += new System.EventHandler(this.SideMenu_SizeChanged);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ListView lvMenu;
		private System.Windows.Forms.Button btnWEB;
		private System.Windows.Forms.Button btnNTP;
		private System.Windows.Forms.Button btnSNMP;
		private System.Windows.Forms.ImageList imgBig;
		private System.Windows.Forms.Button btnProxy;
		private System.Windows.Forms.Button btnNTPClient;
		private System.Windows.Forms.Timer timer_NTP_Client;
	}
}
