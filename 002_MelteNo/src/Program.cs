/*
 * Main refuses to start a second instance and requires the first command-line argument to equal
 * the launch password from EswL. Only then does it build MainForm. The optional arguments at index
 * 2 and 3 set UserTab.LastPath and the MainForm constructor argument, and the form runs only after
 * its license check passes.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace MelteNo
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // ２重起動の抑止
            if (Dorbebex.Tools.Program.PrevInstance())
            {
                MessageBox.Show("このプログラムは複数個起動できません。");
                return;
            }

            // 起動用パスワードの取得
            string  AryArgs = null;
            // With no arguments, index 1 is out of range; the empty catch leaves AryArgs null, so
            // the check below rejects the launch.
            try
            {
                AryArgs = System.Environment.GetCommandLineArgs()[1];
            }
            catch
            {
            }

            string sPass = EswL.GetCallPass();
            if (AryArgs == null || sPass != AryArgs)
            {
                MessageBox.Show("ESCON Plusより起動して下さい");
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 引数が与えられていれば
            string[] sAry = System.Environment.GetCommandLineArgs();
            MainForm mainForm;
            
            // Index 0 holds the executable path, so Length > 3 means sAry[3] exists.
            if (sAry.Length > 3 ) // 引数(3)
            {
                mainForm = new MainForm(sAry[3]);
            }
            else
            {
                mainForm = new MainForm();
            }

            if (sAry.Length > 2) // 引数(2)
            {
                UserTab.LastPath = sAry[2];
            }
            // If the license check fails, Main returns without running the form.
            if (!mainForm.CheckLicenses())
            {
                return;
            }
            Application.Run(mainForm);
        }
    }
}
