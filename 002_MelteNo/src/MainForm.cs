/*
 * Builds the main window: a File menu whose items call UserTab handlers, with the UserTab filling
 * the rest of the window. When the form loads, it opens the company database and the two master
 * lists and hands them to the UserTab, then opens the file given to the constructor, if any.
 * Closing is cancelled when UserTab.ConfirmSave returns false. CheckLicenses checks the
 * LicFileLicenseProvider attribute on this class through LicenseManager.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelteNo
{
    /// <summary>
    /// メインウィンドウ。メニュー「ファイル」と、比較表を表示する UserTab を持つ。
    /// </summary>
    [LicenseProvider(typeof(LicFileLicenseProvider))]
    public class MainForm : Form
    {
        // 読み込み時に開くファイル
        private string fileName;
        private UserTab userTab = new UserTab();

        public MainForm() : this(null)
        {
        }

        public MainForm(string fileName)
        {
            this.fileName = fileName;
            this.Text = "LCC比較表";

            ToolStripMenuItem file = new ToolStripMenuItem("ファイル(&F)");
            file.DropDownItems.Add("新規作成(&N)", null, delegate { userTab.On新規作成(); });
            file.DropDownItems.Add("開く(&O)...", null, delegate { userTab.On開く(); });
            file.DropDownItems.Add("上書き保存(&S)", null, delegate { userTab.On上書き保存(); });
            file.DropDownItems.Add("名前を付けて保存(&A)...", null, delegate { userTab.On名前を付けて保存(); });
            file.DropDownItems.Add("Excel出力(&E)...", null, delegate { userTab.OnExcel出力(); });
            file.DropDownItems.Add("終了(&X)", null, delegate { this.Close(); });
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(file);

            userTab.Dock = DockStyle.Fill;
            this.Controls.Add(userTab);
            // The menu is added after the fill control. WinForms docks the last-added control
            // first, so the menu takes the top and userTab fills the remaining area instead of
            // covering it.
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
        }

        /// <summary>
        /// ライセンスを確認する。無ければその旨を表示して false を返す。
        /// </summary>
        public bool CheckLicenses()
        {
            if (LicenseManager.IsValid(typeof(MainForm))) return true;

            MessageBox.Show("ライセンスが確認できません。", this.Text);
            return false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The order matters: the lists read from Connection, and Open passes OverlapList to
            // LccData.Load, so both must exist before a file is opened.
            userTab.Connection = new DBConnection();
            userTab.ClassList = new ClassificationList(userTab.Connection);
            userTab.OverlapList = new OverlapExaminationList(userTab.Connection);
            if (fileName != null) userTab.Open(fileName);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // If the user cancels the save question or the save dialog, the window stays open.
            e.Cancel = !userTab.ConfirmSave();
            base.OnFormClosing(e);
        }
    }
}
