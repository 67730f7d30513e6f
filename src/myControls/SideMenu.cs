/*
 * Builds a side menu that drives five features from one set of menu items: an HTTP file server, a
 * TCP proxy, SNMP trap reception, the Windows NTP server and an NTP/SNTP client. Each service
 * button sets v_mode and re-stacks the controls so the ListView sits directly under the chosen
 * button. The ListView's second item then starts or stops whichever service v_mode names, and the
 * Start* flags record what is running. Every feature reports through EventCreate, which stores
 * Target and Message and raises LogWrite for the host to read. The web and proxy loops run on
 * Tasks and end when their listener is stopped from the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ConvertServer.myControls
{
	public partial class SideMenu : UserControl
	{
		/// <summary>
		/// Holds the five service buttons in top-to-bottom order; AttachScreen uses its Count to
		/// size the list, so each button added here takes LOCATION_Y pixels away from the ListView.
		/// </summary>
		private List<Button> CommandButtons = new List<Button>();
		/// <summary>
		/// The selected service; the click handlers set it, and the start/stop item,
		/// CheckServerStart and the settings dialog all read it to decide which service they act
		/// on.
		/// </summary>
		private ViewMode v_mode = ViewMode.WEB;

		/// <summary>
		/// Height of each button in pixels and the stride of the stacked layout; the designer
		/// buttons are 37 high, so this value and their Size must change together.
		/// </summary>
		private const int LOCATION_Y = 37;

		/// <summary>
		/// When false, EventCreate stops raising LogWrite; the fourth menu item toggles it and
		/// StopAllServer clears it.
		/// </summary>
		private bool LogOutput = true;

		/// <summary>
		/// RunWeb sets this just before its listener starts and uses it as its loop condition, so
		/// clearing it from the UI thread ends the loop after the current request.
		/// </summary>
		private bool StartWeb = false;
		private bool StartProxy = false;		
/// <summary>
/// Created anew on each RunProxy; the stop branch of the double-click handler calls Stop on it to
/// break out of AcceptSocket.
/// </summary>
private TcpListener Proxy_listener;
		private bool StartSNMP = false;
		private bool StartNTP = false;
		/// <summary>
		/// True only while the repeating sync timer runs; a one-shot sync never sets it.
		/// </summary>
		private bool StartNTP_Client = false;

		/// <summary>
		/// Read by LogWrite handlers to get the source of the latest log entry, which EventCreate
		/// stores before raising the event.
		/// </summary>
		public string Target	{
			get { return _Target; }
			set { _Target = value; }
		}
		/// <summary>
		/// The text of the latest log entry, set together with Target under logLock.
		/// </summary>
		public string Message
		{
			get { return _Message; }
			set { _Message = value; }
		}

		/// <summary>
		/// Win32 call that sets the clock from a local time; RunSNTPClient calls it after adding
		/// the configured zone offset and turns a false return into an exception.
		/// </summary>
		[DllImport("kernel32.dll")]
		public extern static bool SetLocalTime(ref SystemTime sysTime);

		/// <summary>
		/// Mirrors the Win32 SYSTEMTIME layout of eight 16-bit fields in this order, so it can be
		/// passed by reference to SetLocalTime; reordering the fields would shift every value.
		/// </summary>
		public struct SystemTime {
			public ushort wYear,wMonth,wDayOfWeek, wDay, wHour, wMinute, wSecond, wMiliseconds;
		}

		/// <summary>
		/// Set by RunSNMP and cleared by StopSNMP; it stays null if RunSNMP failed before creating
		/// it.
		/// </summary>
		ManagementEventWatcher watcher = null;
		private string _Target="";
		private string _Message="";
		/// <summary>
		/// Serializes EventCreate, which can be called at the same time from the UI thread, the web
		/// and proxy tasks and the WMI event thread.
		/// </summary>
		private readonly object logLock = new object();

		Task task_Web = null;
		Task task_Proxy = null;
		/// <summary>
		/// One listener is kept for the control's lifetime. RunWeb adds the port prefix and starts
		/// it, and stopping it from the UI thread makes the pending GetContext throw so RunWeb
		/// leaves its loop.
		/// </summary>
		HttpListener Http_listener = new HttpListener();

		/// <summary>
		/// Registers the buttons and sizes them to the control through AttachScreen, then places
		/// everything in the WEB order.
		/// </summary>
		public SideMenu()
		{
			InitializeComponent();
			CommandButtons.Add(btnWEB);
			CommandButtons.Add(btnProxy);
			CommandButtons.Add(btnSNMP);
			CommandButtons.Add(btnNTP);
			CommandButtons.Add(btnNTPClient);
			AttachScreen();

			btnWEB.Location = new Point(0, 0);
			lvMenu.Location = new Point(1, LOCATION_Y);
			// With the designer height of 477 the list is 477 − 5 × 37 = 292 high, so Proxy lands
			// at 37 + 292 = 329, SNMP at 366, NTP at 403 and NTP Client at 440, filling the
			// control exactly.
			btnProxy.Location = new Point(0, LOCATION_Y + lvMenu.Size.Height);
			btnSNMP.Location = new Point(0, (LOCATION_Y * 2) + lvMenu.Size.Height);
			btnNTP.Location = new Point(0, (LOCATION_Y * 3) + lvMenu.Size.Height);
			btnNTPClient.Location = new Point(0, (LOCATION_Y * 4) + lvMenu.Size.Height);

		}
		/// <summary>
		/// Setting the mode clicks the matching button, so v_mode, the layout, the start/stop item
		/// and ModeChenged all change as they would on a user click; the setter itself never
		/// assigns v_mode.
		/// </summary>
		public ViewMode ServerType
		{
			get { return v_mode; }
			set {
				switch (value)
				{
				case ViewMode.WEB:
					btnWEB.PerformClick();
					break;
				case ViewMode.PROXY:
					btnProxy.PerformClick();
					break;
				case ViewMode.SNMP:
					btnSNMP.PerformClick();
					break;
                case ViewMode.NTP:
                    btnNTP.PerformClick();
                    break;
                case ViewMode.NTP_CLIENT:
                    btnNTPClient.PerformClick();
                    break;
				}
			}
		}

		/// <summary>
		/// Stretches each button to the control width and gives the list the height left over after
		/// the five buttons. It then clicks the current mode's button to rerun that mode's layout
		/// with the new list height.
		/// </summary>
		private void AttachScreen() {
			foreach (Button btn in CommandButtons) {
				btn.Size = new Size(Size.Width, btn.Size.Height);
			}
			// For example, a control 162 × 500 gives a list 161 × (500 − 185) = 315; the one-pixel
			// width cut matches the list's x offset of 1.
			lvMenu.Size = new Size(Size.Width - 1, Size.Height - CommandButtons.Count * LOCATION_Y);

			switch (v_mode)
			{
			case ViewMode.WEB:
				btnWEB.PerformClick();
				break;
			case ViewMode.PROXY:
				btnProxy.PerformClick();
				break;
			case ViewMode.SNMP:
				btnSNMP.PerformClick();
				break;
            case ViewMode.NTP:
                btnNTP.PerformClick();
                break;
            case ViewMode.NTP_CLIENT:
                btnNTPClient.PerformClick();
                break;
			}
		}

		/// <summary>
		/// Any resize reflows the whole menu, because every button below the list is placed from
		/// the list height.
		/// </summary>
		private void SideMenu_SizeChanged(object sender, EventArgs e)
		{
			AttachScreen();
		}

		// eventhandler
		public event EventHandler ModeChenged;
	    public event EventHandler LogClear;
		public event EventHandler LogWrite;

		/// <summary>
		/// Raised by the Clear List item; this control keeps no log of its own, so the handlers do
		/// the clearing.
		/// </summary>
		protected void onLogClear(EventArgs e)
		{
			if (LogClear != null)
			{
				LogClear(this, e);
			}
		}
		/// <summary>
		/// Raised by EventCreate while it holds logLock; handlers read Target and Message during
		/// the call.
		/// </summary>
		protected void onLogWrite(EventArgs e)
		{
			if (LogWrite != null)
			{
				LogWrite(this, e);
			}
		}
		
		/// <summary>
		/// Raised after every mode button click, including clicks raised through ServerType and
		/// AttachScreen.
		/// </summary>
		protected void onModeChenged(EventArgs e)
		{
			if (ModeChenged != null)
			{
				ModeChenged(this, e);
			}
		}

		

		/// <summary>
		/// Each mode handler stacks the buttons up to and including its own at the top, puts the
		/// list directly under that button, and places the remaining buttons below the list. Here
		/// only WEB is above, so the list starts at 37.
		/// </summary>
		private void btnWEB_Click(object sender, EventArgs e)
		{
			v_mode = ViewMode.WEB;
			btnWEB.Location = new Point(0, 0);
			lvMenu.Location = new Point(1, LOCATION_Y);
			btnProxy.Location = new Point(0, LOCATION_Y + lvMenu.Size.Height);
			btnSNMP.Location = new Point(0, (LOCATION_Y * 2) + lvMenu.Size.Height);
			btnNTP.Location = new Point(0, (LOCATION_Y * 3) + lvMenu.Size.Height);
			btnNTPClient.Location = new Point(0, (LOCATION_Y * 4) + lvMenu.Size.Height);

			CheckServerStart(StartWeb);
			onModeChenged(new EventArgs());
		}
		/// <summary>
		/// WEB and Proxy sit on top and the list starts at 74.
		/// </summary>
		private void btnProxy_Click(object sender, EventArgs e)
		{
			v_mode = ViewMode.PROXY;
			btnWEB.Location = new Point(0, 0);
			btnProxy.Location = new Point(0, LOCATION_Y);
			lvMenu.Location = new Point(1, LOCATION_Y * 2);
			btnSNMP.Location = new Point(0, (LOCATION_Y * 2) + lvMenu.Size.Height);
			btnNTP.Location = new Point(0, (LOCATION_Y * 3) + lvMenu.Size.Height);
			btnNTPClient.Location = new Point(0, (LOCATION_Y * 4) + lvMenu.Size.Height);
			CheckServerStart(StartProxy);
			onModeChenged(new EventArgs());
		}
		/// <summary>
		/// Example with a list height of 292: WEB at 0, Proxy at 37, SNMP at 74, the list at 111,
		/// NTP at 37 × 3 + 292 = 403 and NTP Client at 440.
		/// </summary>
		private void btnSNMP_Click(object sender, EventArgs e)
		{
			v_mode = ViewMode.SNMP;
			btnWEB.Location = new Point(0, 0);
			btnProxy.Location = new Point(0, LOCATION_Y);
			btnSNMP.Location = new Point(0, (LOCATION_Y * 2));
			lvMenu.Location = new Point(1, LOCATION_Y * 3);
			btnNTP.Location = new Point(0, (LOCATION_Y * 3) + lvMenu.Size.Height);
			btnNTPClient.Location = new Point(0, (LOCATION_Y * 4) + lvMenu.Size.Height);
			CheckServerStart(StartSNMP);
			onModeChenged(new EventArgs());
		}
		
		/// <summary>
		/// Four buttons sit on top, the list starts at 148, and NTP Client goes below it at 148 +
		/// 292 = 440.
		/// </summary>
		private void btnNTP_Click(object sender, EventArgs e)
		{
			v_mode = ViewMode.NTP;
			btnWEB.Location = new Point(0, 0);
			btnProxy.Location = new Point(0, LOCATION_Y);
			btnSNMP.Location = new Point(0, (LOCATION_Y * 2));
			btnNTP.Location = new Point(0, (LOCATION_Y * 3));
			lvMenu.Location = new Point(1, LOCATION_Y * 4);
			btnNTPClient.Location = new Point(0, (LOCATION_Y * 4) + lvMenu.Size.Height);
			// The NTP flag is read again from the registry on each selection, so a change made
			// outside this program shows on the start/stop item.
			StartNTP = ReadNTPRegistry();
            CheckServerStart(StartNTP);
			onModeChenged(new EventArgs());
		}
		private void btnNTPClient_Click(object sender, EventArgs e)
		{
			v_mode = ViewMode.NTP_CLIENT;
			btnWEB.Location = new Point(0, 0);
			btnProxy.Location = new Point(0, LOCATION_Y);
			btnSNMP.Location = new Point(0, (LOCATION_Y * 2));
			btnNTP.Location = new Point(0, (LOCATION_Y * 3));
			btnNTPClient.Location = new Point(0, (LOCATION_Y * 4));
			// The list sits under all five buttons.
			lvMenu.Location = new Point(1, LOCATION_Y * 5);
			// Shows a Stop or Start label on the toggle item according to whether the repeating
			// sync timer is running.
			CheckServerStart(StartNTP_Client);
			onModeChenged(new EventArgs());
		}
		
		/// <summary>
		/// When the chosen service runs, sets the second list item to the stop icon and a Stop
		/// label; otherwise sets the start icon and a Start label. Images 0 and 1 are the play and
		/// stop icons in imgBig, and the NTP client gets its own wording.
		/// </summary>
		private void CheckServerStart(bool start_server)
		{
			if (start_server)
			{
				lvMenu.Items[1].ImageIndex = 1;
				if (v_mode == ViewMode.NTP_CLIENT)
				{
					lvMenu.Items[1].Text = "Stop NTP Client";
				}
				else
				{
					lvMenu.Items[1].Text = "Stop Server";

				}
			}
			else
			{
				lvMenu.Items[1].ImageIndex = 0;
				if (v_mode == ViewMode.NTP_CLIENT)
				{
					lvMenu.Items[1].Text = "Start NTP Client";
				}
				else
				{
					lvMenu.Items[1].Text = "Start Server";

				}
			}
		}

		/// <summary>
		/// The action depends on the selected item's index, not its text. Index 0 opens the
		/// settings dialog for the current mode, 1 starts or stops the current service, 2 asks the
		/// host to clear the log, and 3 toggles log output.
		/// </summary>
		private void lvMenu_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			switch (lvMenu.SelectedIndices[0])
			{
			case 0:
				// The dialog receives the mode as its integer enum value.
				setServerForm form = new setServerForm((int)v_mode);
				form.ShowDialog();
				break;
			case 1:
				// Set only when a service was started by this click, and the label switches to
				// Stop after the switch. The stop branches rely on EventCreate or their own code
				// to restore the Start label.
				bool start_flag = false;

				switch (v_mode)
				{
				case ViewMode.WEB:
					if (!StartWeb)
					{
						// task_Web stays assigned until RunWeb clears it on exit, so a later start
						// creates a new Task.
						if (task_Web == null)
						{
							task_Web = new Task(RunWeb);
						}
						// 2重起動チェック
						if (task_Web.Status != TaskStatus.Running)
						{
							task_Web.Start();
							start_flag = true;
						}
					}
					else
					{
						// Clearing the flag lets the loop end, and stopping the listener unblocks
						// GetContext; RunWeb's exit path then resets the toggle item.
						StartWeb = false;
						Http_listener.Stop();
					}
					break;
				case ViewMode.PROXY:
					if (!StartProxy)
					{
						if (task_Proxy == null)
						{
							task_Proxy = new Task(RunProxy);
						}
						// 2重起動チェック
						if (task_Proxy.Status != TaskStatus.Running)
						{
							task_Proxy.Start();
							start_flag = true;
						}
					}
					else {
						// Stopping the listener makes AcceptSocket throw, which ends RunProxy's
						// loop and resets the toggle item through EventCreate.
						StartProxy = false;
						Proxy_listener.Stop();						
					}
					break;
				case ViewMode.SNMP:
					if (!StartSNMP)
					{
						// The Windows SNMP services are started before the WMI watcher. RunSNMP
						// clears StartSNMP again if the watcher can't start, so start_flag shows
						// the real result.
						SNMPServicesStart();
						StartSNMP = true;
						RunSNMP();
						start_flag = StartSNMP;
					}
					else
					{
						// The services are stopped before the watcher; StopSNMP also resets the
						// toggle item.
						SNMPServicesStop();
						StopSNMP();
						StartSNMP = false;
					}
					break;
                case ViewMode.NTP:
                    if (!StartNTP)
                    {
                        // RunNTP blocks the UI thread until the time service restart command
                        // finishes.
                        RunNTP();
                        StartNTP = true;
                        start_flag = true;
                    }
                    else
                    {
                        StopNTP();
                        StartNTP = false;
                    }
                    break;
                case ViewMode.NTP_CLIENT:
                    if (!StartNTP_Client)
					{
						var setting = new ConvertServer.Properties.Settings();
						// In continuous mode the timer performs every sync, and the first one
						// comes only after one interval; an interval setting of 30 gives 30000 ms.
						// Otherwise one sync runs now and start_flag stays false, so the item
						// keeps its Start label.
						if(setting.ntp_client_continu){
							timer_NTP_Client.Interval = 1000 * setting.ntp_client_interval;
							timer_NTP_Client.Start();
							start_flag = true;
							StartNTP_Client = true;
						}else{
							if (setting.ntp_client_protcol_ntp)
							{
								RunNTPClient();
							}
							else
							{
								RunSNTPClient();
							}
							start_flag = false;
						}
                    }
                    else
                    {
						// The timer is stopped and the label is set here directly, because no
						// EventCreate call with finish runs for the client.
						StartNTP_Client = false;
						timer_NTP_Client.Stop();
						lvMenu.SelectedItems[0].ImageIndex = 0;
						lvMenu.SelectedItems[0].Text = "Start NTP Client";
					}
					break;
				}
				// NTP_CLIENT has its own label, so this check must come before the general one.
				if (v_mode == ViewMode.NTP_CLIENT && start_flag)
				{
					lvMenu.SelectedItems[0].ImageIndex = 1;
					lvMenu.SelectedItems[0].Text = "Stop NTP Client";
				}
				else if (start_flag)
				{
					lvMenu.SelectedItems[0].ImageIndex = 1;
					lvMenu.SelectedItems[0].Text = "Stop Server";
				}
				break;
			case 2:
				onLogClear(new EventArgs());
				break;
			case 3:
				if (LogOutput)
				{
					LogOutput = false;
					// Images 5 and 4 are the comment-remove and comment icons.
					lvMenu.Items[3].Text = "StartLog";
					lvMenu.Items[3].ImageIndex = 5;
				}
				else
				{
					LogOutput = true;
					lvMenu.Items[3].Text = "StopLog";
					lvMenu.Items[3].ImageIndex = 4;
				}
				break;
			}
		}

		/*
		 * Web Server Method
		 */

		private void RunWeb()
		{

			// Settings are read once per start, so a changed root or port takes effect on the next
			// start.
			ConvertServer.Properties.Settings  setting = new ConvertServer.Properties.Settings();

			try
			{
				// wwwroot is joined to file names by plain concatenation, so it must end with a
				// separator for the default Shift_JIS index.html to land inside it.
				if (!Directory.Exists(setting.wwwroot))
				{
					Directory.CreateDirectory(setting.wwwroot);
					File.WriteAllText(setting.wwwroot + "index.html", "こんにちわ、世界", System.Text.Encoding.GetEncoding("shift_jis"));
				}
				EventCreate("localhost", "HTTPサービスを開始", false);
				string _root = setting.wwwroot;
				// The trailing separator stops IsUnderRoot from accepting a sibling folder: with
				// the root C:\www\, the path C:\www2\a.html does not start with it.
				string rootFull = Path.GetFullPath(_root);
				if (!rootFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					rootFull += Path.DirectorySeparatorChar;
				}

				// 受け入れるURIのプレフィクスを登録
				Http_listener.Prefixes.Add(string.Format("http://*:{0}/",(setting.http_port)));

				// Set before Start so the loop runs; the UI thread ends the loop by clearing this
				// flag and stopping the listener.
				StartWeb = true;
				// 処理の受け入れ開始
				Http_listener.Start();

				while (StartWeb)
				{
					// リクエストが来るまで待機
					HttpListenerContext context = Http_listener.GetContext();
					// リクエストを処理
					HttpListenerRequest request = context.Request;

					// レスポンスを返す
					HttpListenerResponse response = context.Response;

					// ファイルパスを設定
					string filePath = _root + request.RawUrl.Replace("/", Path.DirectorySeparatorChar.ToString());
					// RawUrl "/a/b.html" maps to root + "\a\b.html". Only the bare "/" gets
					// index.html appended, so a folder URL such as "/a/" does not.
					if (request.RawUrl == "/")
					{
						filePath += "index.html";
					}
					// Each request is logged with the client address as the target and
					// "【method】url" as the message.
					EventCreate(request.RemoteEndPoint.Address.ToString(), string.Format("【{1}】{0}", request.Url.ToString(),request.HttpMethod), false);

					try
					{
						// ページがあるかチェック
						if (IsUnderRoot(rootFull, filePath) && File.Exists(filePath))
						{
							// 指定のパスからファイルを取得
							byte[] fileData = File.ReadAllBytes(filePath);
							// A request outside the root or for a missing file gets no body, and
							// Close sends the response empty.
							response.OutputStream.Write(fileData, 0, fileData.Length);
						}

						// レスポンスを返す
						response.Close();
					}
					catch (SystemException)
					{
						// A response that fails, as when the client goes away while the file is
						// sent, is dropped alone, and the server goes on to the next request.
						response.Abort();
					}
				}
			}
			catch (SystemException se)
			{
				// Reached when the listener fails to start or is stopped while waiting; in either
				// case the cleanup below runs.
				Console.WriteLine(se.Message);
			}
			// Clearing task_Web lets the next start create a fresh Task. EventCreate with finish
			// resets the toggle item from this task thread through Invoke.
			Http_listener.Stop();
			task_Web = null;
			EventCreate("localhost", "HTTPサービスを終了", true);
		}

		/// <summary>
		/// GetFullPath resolves ".." segments before the prefix test, so a path such as
		/// "/../other.txt" that resolves above the root fails. Paths that GetFullPath rejects also
		/// return false, and the comparison ignores case.
		/// </summary>
		private static bool IsUnderRoot(string rootFull, string path)
		{
			try
			{
				string full = Path.GetFullPath(path);
				return full.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase);
			}
			catch (SystemException)
			{
				return false;
			}
		}

		/*
		 * Proxy Server Method
		 */
		private void RunProxy()
		{
			// Each start builds a new TcpListener on all addresses with the configured port.
			var setting = new ConvertServer.Properties.Settings();
			try
			{
				EventCreate("localhost", "Proxyサービスを開始", false);
				StartProxy = true;
				Proxy_listener = new TcpListener(IPAddress.Any, setting.proxy_http_port);
				Proxy_listener.Start();
				// The loop has no exit condition; it ends only when Stop on the listener makes
				// AcceptSocket throw.
				while (true)
				{
					Socket socket = Proxy_listener.AcceptSocket();
					// Each accepted socket goes to its own ClientConnection, and its onGet reports
					// are logged with the connection's remote address; the loop then returns to
					// AcceptSocket.
					ClientConnection connection = new ClientConnection(socket);
					connection.onGet += new ClientConnection.ProxyGetEventHandler(client_onGet);
					connection.StartHandling();
				}
			}
			catch (SystemException se)
			{
				Console.WriteLine(se.Message);
			}
			Proxy_listener.Stop();
			// Clearing task_Proxy lets the next start create a new Task, and the EventCreate call
			// resets the toggle item through Invoke.
			task_Proxy = null;
			EventCreate("localhost", "Proxyサービスを終了", true);
		}

		private void client_onGet(object sender, string e)
		{
			EventCreate(((ClientConnection)sender).RemoteAddress, e, false);
		}

		/*
		 * SNMP Server Method
		 */

		private void RunSNMP()
		{
			try
			{
				// Watches SNMP notification events through WMI's SNMP provider on the local
				// machine. The handler is attached before Start so that no event arrives
				// unhandled.
				ManagementPath path = new ManagementPath(@"\\.\root\snmp\localhost:SNMP_RFC1213_MIB_system");
				ManagementScope mgmtScope = new ManagementScope(path);
				watcher = new ManagementEventWatcher(mgmtScope, new EventQuery("SELECT * FROM SnmpNotification"));

				watcher.EventArrived += new
					EventArrivedEventHandler(trapRecieveEvent);
				EventCreate("localhost", "SNMPサービスを開始", false);
				watcher.Start();
			}
			catch (SystemException se)
			{
				System.Console.WriteLine(se.Message);
				// The trap events can't be received, so SNMP is not marked as started.
				StartSNMP = false;
			}
		}

		/// <summary>
		/// Logs the stop and resets the toggle item first, then detaches the handler and stops and
		/// disposes the watcher. Any failure, including a watcher that was never created, is
		/// written to the console and the method returns normally.
		/// </summary>
		public void StopSNMP()
		{
			try
			{
				EventCreate("localhost", "SNMPサービスを終了", true);
				// Removing the handler with a new delegate works because delegates compare equal
				// by target and method.
				watcher.EventArrived -= new
						EventArrivedEventHandler(trapRecieveEvent);
				watcher.Stop();
				watcher.Dispose();
				watcher = null;
			}
			catch (SystemException se)
			{
				System.Console.WriteLine(se.Message);
			}
		}

		/// <summary>
		/// Runs on a WMI thread, not the UI thread, once for each trap. Each variable binding is
		/// logged with its OID as the target and its raw value bytes decoded with the system
		/// default encoding.
		/// </summary>
		private void trapRecieveEvent(Object sender,
						EventArrivedEventArgs e)
		{
			var agent = e.NewEvent.Properties["AgentAddress"].Value.ToString();
			var transport = e.NewEvent.Properties["AgentTransportAddress"].Value.ToString();
			var protocol = e.NewEvent.Properties["AgentTransportProtocol"].Value.ToString();
			var community = e.NewEvent.Properties["Community"].Value.ToString();
			var id = e.NewEvent.Properties["Identification"].Value.ToString();

			// e.NewEvent.Propertiesの中にはさらにデータが入っている可能性がある。  
			if (e.NewEvent.Properties["VarBindList"] != null)
			{
				// The VarBindList value is an array of embedded WMI objects, each carrying
				// ObjectIdentifier, Encoding and Value.
				var source = (ManagementBaseObject[])e.NewEvent.Properties["VarBindList"].Value;

				List<VariableBinding> bindList = new List<VariableBinding>();

				foreach (ManagementBaseObject o in source)
				{
					bindList.Add(new VariableBinding
					{
						Oid = (string)o.Properties["ObjectIdentifier"].Value,
						Encoding = (string)o.Properties["Encoding"].Value,
						Value = (byte[])o.Properties["Value"].Value,
					});
					if (bindList.Count > 0)
					{
						EventCreate(bindList[bindList.Count - 1].Oid, Encoding.Default.GetString(bindList[bindList.Count - 1].Value), false);
					}
				}
			}
		}

		/// <summary>
		/// Brings both the SNMP and SNMPTRAP Windows services to a running state: paused ones are
		/// resumed, stopped ones are started, and other states are left as they are. Start and
		/// Continue return without waiting for the new state.
		/// </summary>
		private void SNMPServicesStart()
		{
			//サービスを取得
			System.ServiceProcess.ServiceController sc_Snmp = new System.ServiceProcess.ServiceController("SNMP");
			System.ServiceProcess.ServiceController sc_SnmpTrap = new System.ServiceProcess.ServiceController("SNMPTRAP");

			// ステータスによって処理を変える
			switch (sc_Snmp.Status)
			{
				case System.ServiceProcess.ServiceControllerStatus.Paused:
					//一時停止中だったら再開する
					sc_Snmp.Continue();
					break;
				case System.ServiceProcess.ServiceControllerStatus.Stopped:
					//停止中だったら開始する
					sc_Snmp.Start();
					break;
			}
			switch (sc_SnmpTrap.Status)
			{
				case System.ServiceProcess.ServiceControllerStatus.Paused:
					//一時停止中だったら再開する
					sc_SnmpTrap.Continue();
					return;
				case System.ServiceProcess.ServiceControllerStatus.Stopped:
					//停止中だったら開始する
					sc_SnmpTrap.Start();
					break;
			}
		}

		/// <summary>
		/// Stops each of the two services when it is running or paused; services that are already
		/// stopped or in a pending state are not touched.
		/// </summary>
		private void SNMPServicesStop()
		{
			//サービスを取得
			System.ServiceProcess.ServiceController sc_Snmp = new System.ServiceProcess.ServiceController("SNMP");
			System.ServiceProcess.ServiceController sc_SnmpTrap = new System.ServiceProcess.ServiceController("SNMPTRAP");

			// ステータスによって処理を変える
			switch (sc_Snmp.Status)
			{
				case System.ServiceProcess.ServiceControllerStatus.Running:
					//実行中だったら停止する
					sc_Snmp.Stop();
					break;
				case System.ServiceProcess.ServiceControllerStatus.Paused:
					//一時停止中だったら停止する
					sc_Snmp.Stop();
					break;
			}
			switch (sc_SnmpTrap.Status)
			{
				case System.ServiceProcess.ServiceControllerStatus.Running:
					//実行中だったら停止する
					sc_SnmpTrap.Stop();
					break;
				case System.ServiceProcess.ServiceControllerStatus.Paused:
					//一時停止中だったら停止する
					sc_SnmpTrap.Stop();
					break;
			}
		}

		/*
		 * NTP Server Method
		 */

		private void RunNTP()
		{
			// ReadNTPRegistry treats the value pair 5 and 1 as the NTP server being on; StopNTP
			// writes 5 and 0.
			NTPRegistryEdit(5, 1);
			EventCreate("localhost", "NTPサービスを起動", false);
			
		}

		private void StopNTP()
		{
			NTPRegistryEdit(5, 0);
			EventCreate("localhost", "NTPサービスを終了", true);
		}
		
		/// <summary>
		/// Writes the two W32Time values under HKLM, then restarts the time service through the
		/// command interpreter so they take effect. All of this runs on the calling thread.
		/// </summary>
		private void NTPRegistryEdit(int AnnounceFlags, int NTPEnabled)
		{
		    // サービスの実行要求を終了したタイミングじゃないとレジストリを編集しても効果が現れないため、messageとDoevents()で時間を稼いでいる。
			EventCreate("localhost", "NTPサービスの設定変更中........", false);
			// DoEvents lets the UI repaint and handle the log message before the blocking registry
			// and process work.
			Application.DoEvents();

			// レジストリにデータをセットする
			Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\Config", "AnnounceFlags", AnnounceFlags);
			Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\TimeProviders\NtpServer", "Enabled", NTPEnabled);

			// コマンドプロンプトでサービスを再起動するコマンドを発行する
			ProcessStartInfo psInfo = new ProcessStartInfo();
			// ComSpec names the command interpreter, and "&&" makes net start run only if net stop
			// succeeded.
			psInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
			psInfo.RedirectStandardInput = false;
			psInfo.RedirectStandardOutput = true;
			psInfo.UseShellExecute = false;
			psInfo.CreateNoWindow = true;
			psInfo.Arguments = @"/c net stop w32time && net start w32time";

			// コマンド実行。
			Process p = Process.Start(psInfo);
			// Output is read to the end before WaitForExit, because with redirected output a full
			// pipe would otherwise keep the process from exiting.
			string result = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			p.Close();

			// 結果をコンソールに出力する。
			Console.WriteLine(result);
		}

		/*
		 * NTP Client Method
		 */

		private void RunSNTPClient()
		{
			var setting = new ConvertServer.Properties.Settings();
			try
			{
				EventCreate("localhost", "【開始】" + setting.ntp_client_server_address + "との同期を開始しました。(SNTP)", false);

				// 今は通常モードのみ対応
				UdpClient udpClient;
				// Port 0 binds the socket to any free local port.
				IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
				udpClient = new UdpClient(ipEndPoint);
				// Without an answer, Receive throws after 2000 ms, as in NtpClient.
				udpClient.Client.ReceiveTimeout = 2000;
				// Builds a 48-byte request with only its first byte set.
				byte[] sendData = new byte[48];
				sendData[0] = 0x0B;
				byte[] resv;
				try
				{
					udpClient.Send(sendData, sendData.GetLength(0), setting.ntp_client_server_address, setting.ntp_client_server_port);
					// Receive overwrites ipEndPoint with the sender's address.
					resv = udpClient.Receive(ref ipEndPoint);
				}
				finally
				{
					// The socket is closed whether or not the send and receive worked; a failure
					// still reaches the outer catch and logs the failure line.
					udpClient.Close();
				}

				// Bytes 40 to 43 are read big-endian as whole seconds since 1900-01-01 UTC. The
				// fraction bytes are not used, so the time that is set has no milliseconds.
				long timestamp = ((long)(resv[40] * Math.Pow(2, 24) +
						 resv[41] * Math.Pow(2, 16) +
						 resv[42] * Math.Pow(2, 8) +
						 resv[43]));
				// Worked example: 90061 seconds gives day 1, hour 1, minute 1 and second 1, so dt
				// is 1900-01-02 01:01:01 before the zone offset.
				long day = timestamp / (60 * 60 * 24);
				timestamp %= 60 * 60 * 24;
				long hour = timestamp / (60 * 60);
				timestamp %= 60 * 60;
				long min = timestamp / (60);
				timestamp %= 60;
				DateTime dt = new DateTime(1900, 1, 1);
				dt = dt.AddDays(day);
				dt = dt.AddHours(hour);
				dt = dt.AddMinutes(min);
				dt = dt.AddSeconds(timestamp);
				// The zone setting is added as whole hours because SetLocalTime takes local time;
				// a setting of 9 turns 00:00 UTC into 09:00.
				dt = dt.AddHours(setting.ntp_client_zone);

				SystemTime st;
				// default() zeroes every field, so wDayOfWeek goes in as 0.
				st = default(SystemTime);
				st.wYear = (ushort)dt.Year;
				st.wMonth = (ushort)dt.Month;
				st.wDay = (ushort)dt.Day;
				st.wHour = (ushort)dt.Hour;
				st.wMinute = (ushort)dt.Minute;
				st.wSecond = (ushort)dt.Second;
				st.wMiliseconds = (ushort)dt.Millisecond;

				if (!SetLocalTime(ref st))
				{
					// Win32Exception is a SystemException, so a refused clock change ends in the
					// failure log line below.
					throw new System.ComponentModel.Win32Exception();
				}
				EventCreate("localhost", "【成功】" + setting.ntp_client_server_address + "との同期に成功しました。(SNTP)", false);
			}
			catch (SystemException)
			{
				EventCreate("localhost", "【失敗】" + setting.ntp_client_server_address + "との同期に失敗しました。(SNTP)", false);
			}
		}

		private void RunNTPClient()
		{
			var setting = new ConvertServer.Properties.Settings();
			try
			{
				EventCreate("localhost", "【開始】" + setting.ntp_client_server_address + "との同期を開始しました。(NTP)", false);
				// Any SystemException from fetching or applying the time is caught below and
				// logged as a communication failure.
				NtpClient client = new NtpClient();
				NtpPacket packet = client.GetNtpData();

				// 結果の表示
				TimeSynchronizer sync = new TimeSynchronizer();
				sync.Synchronize(packet);
				EventCreate("localhost", "【終了】" + setting.ntp_client_server_address + "との同期が完了しました。(NTP)", false);
			}
			catch (SystemException)
			{
				EventCreate("localhost", "【失敗】" + setting.ntp_client_server_address + "との同期に失敗しました。通信に失敗した可能性があります。(NTP)", false);
			}
		}
		/// <summary>
		/// Settings are read again on each tick, so a protocol change applies from the next sync.
		/// </summary>
		private void timer_NTP_Client_Tick(object sender, EventArgs e)
		{
			var setting = new ConvertServer.Properties.Settings();
			if (setting.ntp_client_protcol_ntp)
			{
				RunNTPClient();
			}
			else
			{
				RunSNTPClient();
			}
		}

		/// <summary>
		/// Turns log output off, then reverts the changes this control made outside the process:
		/// the NTP registry values and the SNMP services, each only if its flag is set.
		/// </summary>
		public void StopAllServer() {
			LogOutput = false;
			if (StartNTP)
			{
				StopNTP();
			}
			if (StartSNMP)
			{
				SNMPServicesStop();
			}
		}

		/// <summary>
		/// Target and Message are stored first, then LogWrite fires, and handlers read them back
		/// through the properties. The lock keeps events from other threads out until the
		/// handlers have read them, so handlers must not wait for the UI thread. When finish is
		/// true, item 1 is reset through Invoke because the web and proxy loops call this from
		/// task threads.
		/// </summary>
		private void EventCreate(string t, string m,bool finish)
		{
			// With logging off nothing is raised, but a call with finish still resets the toggle
			// item.
			if (LogOutput)
			{
				lock (logLock)
				{
					_Target = t;
					_Message = m;
					onLogWrite(new EventArgs());
				}
			}
			if (finish) {
				// Invoke marshals the reset to the UI thread and waits for it; when called from
				// the UI thread it runs at once.
				lvMenu.Invoke((MethodInvoker)(() =>
				{
					lvMenu.Items[1].ImageIndex = 0;
					lvMenu.Items[1].Text = "Start Server";
				}));
			}
		}

		private bool ReadNTPRegistry()
		{
			try
			{
				// GetValue returns the "0" default when the value is missing and null when the key
				// is missing. Convert.ToInt32 turns null into 0, so either case reads as off.
				int Config_AnnounceFlags = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\Config", "AnnounceFlags","0"));
				int NTPProvider_Enabled = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\TimeProviders\NtpServer", "Enabled","0"));

				if (Config_AnnounceFlags == 5 && NTPProvider_Enabled == 1)
				{
					return true;
				}
			}
			catch (SystemException se)
			{
				// A value that can't be converted ends here and counts as off.
				System.Console.WriteLine(se.Message);
			}
			return false;
		}

		/// <summary>
		/// On load, UDP port 123 is opened in the firewall and this executable is authorized.
		/// StartNTP is also read so StopAllServer knows whether to revert the NTP settings.
		/// </summary>
		private void SideMenu_Load(object sender, EventArgs e)
		{
			OpenPort(Application.ProductName + "_NTP", 123, NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP);
			AuthorizeApplication(Application.ProductName + " Application", Application.ExecutablePath);
			StartNTP = ReadNTPRegistry();
		}

		/// <summary>
		/// Creates the Windows Firewall manager COM object from its ProgID and casts it to the
		/// interop interface.
		/// </summary>
		private static NetFwTypeLib.INetFwMgr GetFirewallManager()
		{
			Type objectType = Type.GetTypeFromProgID("HNetCfg.FwMgr");
			return (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(objectType);
		}

		/// <summary>
		/// Adds this executable, by full path, to the current profile's authorized applications for
		/// any remote address and IP version.
		/// </summary>
		private void AuthorizeApplication(string title, string filePath)
		{
			// ファイアウォールで許可アプリケーション作成
			Type type = Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication");
			NetFwTypeLib.INetFwAuthorizedApplication auth =
				(NetFwTypeLib.INetFwAuthorizedApplication)Activator.CreateInstance(type);
			auth.Name = title;
			auth.ProcessImageFileName = Path.GetFullPath(filePath);
			auth.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
			auth.IpVersion = NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
			auth.Enabled = true;

			// ファイアウォールマネージャーから、アプリケーションを登録
			var mgr = GetFirewallManager();
			mgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(auth);
		}

		/// <summary>
		/// Adds a globally open port with the given name, number and protocol to the current
		/// firewall profile, for any remote address and IP version.
		/// </summary>
		public void OpenPort(string title, int portNo, NetFwTypeLib.NET_FW_IP_PROTOCOL_ protocol)
		{
			// ポート開放
			const string PROGID_OPENPORT = "HNetCfg.FWOpenPort";
			Type type = Type.GetTypeFromProgID(PROGID_OPENPORT);
			NetFwTypeLib.INetFwOpenPort port =
				(NetFwTypeLib.INetFwOpenPort)Activator.CreateInstance(type);
			port.Name = title;
			port.Port = portNo;
			port.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
			port.Protocol = protocol;
			port.IpVersion = NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
			var mgr = GetFirewallManager();
			mgr.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(port);
		}
	}
}
