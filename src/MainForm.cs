/*
 * Hosts a side menu control next to a log list and routes events between them. The View menu items
 * switch which server view the side menu shows by setting its ServerType. The side menu's LogWrite
 * and LogClear events add rows to or empty the log list. Separately, an idle handler keeps the
 * CAP, NUM and SCRL status labels in step with the lock keys, and closing the form stops every
 * server through the side menu.
 */
using System;
using System.Windows.Forms;

namespace ConvertServer
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();

            // Idle fires each time the message queue runs empty, so the lock-key labels refresh
            // after each burst of input without a timer.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        private void sideMenu1_LogWrite(object sender, EventArgs e)
        {
            // LogWrite can be raised off the UI thread. Target and Message are read here on the
            // raising thread, and BeginInvoke then adds the row on the UI thread without waiting
            // for it.
            string[] addItem = new string[3];
            addItem[0] = DateTime.Now.ToString();
            addItem[1] = sideMenu1.Target;
            addItem[2] = sideMenu1.Message;
            lvLogList.BeginInvoke(new MethodInvoker(delegate
            {
                lvLogList.Items.Add(new ListViewItem(addItem));
            }));
        }

        private void sideMenu1_LogClear(object sender, EventArgs e)
        {
            // Unlike LogWrite, this touches the list directly, so LogClear has to be raised on the
            // UI thread.
            lvLogList.Items.Clear();
        }

        #region メニュー

        private void tsmNtp_Click(object sender, EventArgs e)
        {
            // Each View item only sets ServerType; the side menu decides what that switch does.
            sideMenu1.ServerType = ConvertServer.myControls.ViewMode.NTP;
        }

        private void tsmSnmp_Click(object sender, EventArgs e)
        {
            sideMenu1.ServerType = ConvertServer.myControls.ViewMode.SNMP;
        }

        private void tsmWeb_Click(object sender, EventArgs e)
        {
            sideMenu1.ServerType = ConvertServer.myControls.ViewMode.WEB;
        }

        private void tsmProxy_Click(object sender, EventArgs e)
        {
            sideMenu1.ServerType = ConvertServer.myControls.ViewMode.PROXY;
        }

        private void tsmNTPClient_Click(object sender, EventArgs e)
        {
            sideMenu1.ServerType = ConvertServer.myControls.ViewMode.NTP_CLIENT;
        }


        private void tsmExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so exiting through the menu also stops the servers.
            this.Close();
        }

        private void tsmVersion_Click(object sender, EventArgs e)
        {
            VersionForm vf = new VersionForm();
            // ShowDialog blocks this form until the version window is closed.
            vf.ShowDialog();
        }

        #endregion

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Only the left margin changes, pushing the lock-key labels toward the right edge; at
            // a form width of 800 it becomes 580.
            this.lblCap.Margin = new Padding(Size.Width - 220, this.lblCap.Margin.Top, this.lblCap.Margin.Right, this.lblCap.Margin.Bottom);
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            //NUMキーの状態を取得し、ラベルに表示する
            if (System.Windows.Forms.Control.IsKeyLocked(Keys.NumLock))
            {
                this.lblNum.Text = "NUM";
            }
            else
            {
                // Spaces rather than an empty string keep the bordered label visible as a blank
                // box.
                this.lblNum.Text = "     ";
            }

            //CapsLockキーの状態を取得し、ラベルに表示する
            if (System.Windows.Forms.Control.IsKeyLocked(Keys.Capital))
            {
                this.lblCap.Text = "CAP";
            }
            else
            {
                this.lblCap.Text = "     ";
            }

            //ScrollLockキーの状態を取得し、ラベルに表示する
            if (System.Windows.Forms.Control.IsKeyLocked(Keys.Scroll))
            {
                this.lblSCRL.Text = "SCRL";
            }
            else
            {
                this.lblSCRL.Text = "      ";
            }
        }

        private void sideMenu1_ModeChenged(object sender, EventArgs e)
        {
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs before the form closes, so the servers are stopped while the side menu still
            // exists.
            sideMenu1.StopAllServer();
        }
    }
}
