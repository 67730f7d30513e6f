using System.Linq;
using System.Windows.Forms;
using ConvertServer.myControls;
using Xunit;

namespace ConvertServer.Tests
{
    [Collection("app")]
    public class MainFormTests
    {
        private readonly App app;

        public MainFormTests(App app)
        {
            this.app = app;
        }

        [Fact]
        public void MainWindowHasSideMenuAndLogAndViewMenuMovesMode()
        {
            app.Mode("tsmWeb");
            Assert.Equal(new[] { "HTTP", "Proxy", "SNMP", "NTP", "NTP Client" }, app.Ui(() =>
                new[] { "btnWEB", "btnProxy", "btnSNMP", "btnNTP", "btnNTPClient" }.Select(n => app.Form.Controls.Find(n, true)[0].Text).ToArray()));
            Assert.Equal(new[] { "Config Server", "Start Server", "Clear List", "StopLog" },
                app.Ui(() => app.Menu.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
            Assert.Equal(new[] { "時刻", "IP", "メッセージ" },
                app.Ui(() => app.Field<ListView>("lvLogList").Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray()));

            app.Mode("tsmSnmp");
            Assert.Equal(ViewMode.SNMP, app.Ui(() => app.Field<SideMenu>("sideMenu1").ServerType));
            Assert.Equal(37 * 3, app.Ui(() => app.Menu.Top));
            app.Mode("tsmNTPClient");
            Assert.Equal("Start NTP Client", app.MenuText());
        }

        [Fact]
        public void ConfigOkSavesAndCancelLeavesSettings()
        {
            app.Mode("tsmProxy");
            int port = App.FreePort();

            setServerForm dialog = app.OpenDialog<setServerForm>(() => app.Click(0));
            app.Ui(() => { ((NumericUpDown)dialog.Controls["proxy_http_port"]).Value = port; ((Button)dialog.Controls["btnOK"]).PerformClick(); return 0; });
            Assert.Equal(port, new ConvertServer.Properties.Settings().proxy_http_port);

            dialog = app.OpenDialog<setServerForm>(() => app.Click(0));
            app.Ui(() => { ((NumericUpDown)dialog.Controls["proxy_http_port"]).Value = port + 1; ((Button)dialog.Controls["btnCancel"]).PerformClick(); return 0; });
            Assert.Equal(port, new ConvertServer.Properties.Settings().proxy_http_port);
        }

        [Fact]
        public void AboutShowsProductAndVersion()
        {
            VersionForm about = app.OpenDialog<VersionForm>(() => app.Field<ToolStripMenuItem>("tsmVersion").PerformClick());
            string text = app.Ui(() => string.Join(" ", about.Controls.Cast<Control>().Select(c => c.Text)));
            app.Ui(() => { about.AcceptButton.PerformClick(); return 0; });
            Assert.Contains("ConvertServer  Version 1.0.0", text);
        }
    }
}
