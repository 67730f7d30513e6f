using System;
using System.Windows.Forms;

namespace ConvertServer
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // 画面の処理で起きた例外は出力して続ける。Mono には続行を選ぶダイアログがなく、
            // ハンドラがないとそのまま終了してしまう (SideMenu_Load のファイアウォール設定など)。
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                Console.WriteLine(e.Exception.Message);
            };
            Application.Run(new MainForm());
        }
    }
}
