using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ConvertServer.Tests
{
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<App>
    {
    }

    /// <summary>
    /// The program started once, as Program.Main starts it, on a UI thread of its own. Tests reach
    /// its controls through Invoke, as the user's clicks would.
    /// </summary>
    public class App
    {
        public readonly MainForm Form;
        public readonly ListView Menu;

        public App()
        {
            Thread ui = new Thread(() => typeof(MainForm).Assembly.GetType("ConvertServer.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Form = WaitFor(() => Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.IsHandleCreated && f.Visible));
            Menu = Ui(() => (ListView)Form.Controls.Find("lvMenu", true)[0]);
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>
        /// Picks a mode from the View menu.
        /// </summary>
        public void Mode(string menuItem)
        {
            Ui(() => { Field<ToolStripMenuItem>(menuItem).PerformClick(); return 0; });
        }

        /// <summary>
        /// Double-clicks an item of the side menu: 0 config, 1 start/stop, 2 clear, 3 log.
        /// </summary>
        public void DoubleClick(int index)
        {
            Ui(() => { Click(index); return 0; });
        }

        /// <summary>
        /// The same for an item that opens a modal dialog: returns once the dialog is up.
        /// </summary>
        public T OpenDialog<T>(Action open) where T : Form
        {
            Form.BeginInvoke(open);
            return WaitFor(() => Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault()));
        }

        public void Click(int index)
        {
            Menu.Items[index].Selected = true;
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Menu, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
        }

        public string MenuText()
        {
            return Ui(() => Menu.Items[1].Text);
        }

        /// <summary>
        /// The log's rows as "IP message".
        /// </summary>
        public string[] Rows()
        {
            return Ui(() => Field<ListView>("lvLogList").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[1].Text + " " + i.SubItems[2].Text).ToArray());
        }

        public string WaitLog(string text)
        {
            return WaitFor(() => Rows().FirstOrDefault(r => r.Contains(text)));
        }

        public static T WaitFor<T>(Func<T> f) where T : class
        {
            for (int i = 0; i < 200; i++)
            {
                T value = f();
                if (value != null)
                {
                    return value;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException();
        }

        internal static void Configure(Action<ConvertServer.Properties.Settings> set)
        {
            var setting = new ConvertServer.Properties.Settings();
            set(setting);
            setting.Save();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Sends raw bytes to a loopback server that has just been started and reads until it
        /// closes.
        /// </summary>
        public static string Exchange(int port, string request)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", port))
                    {
                        client.ReceiveTimeout = 10000;
                        NetworkStream stream = client.GetStream();
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(request);
                        stream.Write(data, 0, data.Length);
                        return new System.IO.StreamReader(stream).ReadToEnd();
                    }
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
