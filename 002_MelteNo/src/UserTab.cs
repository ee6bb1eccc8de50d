/*
 * Holds the open comparison table (LccData) and shows its name and one row per case in a ListView.
 * The menu handlers ask whether to save before discarding changes, then call New, Open, SaveAs or
 * OutputExcel. The File dialogs all start in the shared LastPath. MainForm must set Connection,
 * ClassList and OverlapList before Open, Display or OutputExcel use them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MelteNo.Data;

namespace MelteNo
{
    /// <summary>
    /// 開いている比較表を持ち、その比較表名称とケースの一覧を表示する。
    /// </summary>
    public class UserTab : UserControl
    {
        // 開く・保存・Excel出力のダイアログが始まるフォルダ
        public static string LastPath = "";

        // 比較表のテンプレートと Excel のテンプレート（プログラムと同じフォルダ）
        public static readonly string TemplateFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template.lcc");
        /// <summary>
        /// LastPath is static, so every UserTab shares the last folder chosen in any dialog.
        /// </summary>
        public static readonly string ExcelTemplateFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template.xlsx");
        private const string FILTER = "LCC比較表 (*.lcc)|*.lcc";

        public LccData Lcc;
        public DBConnection Connection;
        public ClassificationList ClassList;
        public OverlapExaminationList OverlapList;

        private Label 比較表名称 = new Label();
        private ListView 一覧 = new ListView();

        public UserTab()
        {
            比較表名称.Dock = DockStyle.Top;
            一覧.Dock = DockStyle.Fill;
            一覧.View = View.Details;
            foreach (string column in new string[] { "設計書番号", "名称", "初期費用", "出力", "LCC" })
            {
                一覧.Columns.Add(column, 120);
            }
            this.Controls.Add(一覧);
            this.Controls.Add(比較表名称);
        }

        /// <summary>
        /// テンプレートから新しい比較表を作る
        /// </summary>
        public void New()
        {
            // A new table keeps the template as its FileName. On上書き保存 uses this to send the first
            // save to Save As instead of overwriting the template.
            Lcc = new LccData(TemplateFileName, Application.ProductVersion);
            Display();
        }

        public void Open(string fileName)
        {
            // The file is loaded into a local object first, so Lcc is replaced only if Load
            // returns without throwing.
            LccData lcc = new LccData();
            lcc.Load(fileName, OverlapList);
            Lcc = lcc;
            Display();
        }

        public void SaveAs(string fileName)
        {
            Lcc.SaveAs(fileName);
        }

        /// <summary>
        /// Excel のテンプレートからブックを作り、比較表を書き込んで fileName に保存する
        /// </summary>
        public void OutputExcel(string fileName)
        {
            ExcelCreator.XlsCreator xlsCreator = new ExcelCreator.XlsCreator();
            xlsCreator.OpenBook(fileName, ExcelTemplateFileName);
            new Print().CreateExcel(xlsCreator, Lcc, ClassList, OverlapList, Connection);
            xlsCreator.CloseBook(true);
        }

        /// <summary>
        /// 保存されたファイルから変更されているか
        /// </summary>
        public bool IsModified()
        {
            // Compares the table in memory with the file named by FileName. For a new table that
            // file is the template, so an untouched new table counts as unmodified.
            return Lcc.CompareTo(Lcc.FileName, Application.ProductVersion) != 0;
        }

        /// <summary>
        /// 変更されていれば保存するか尋ねる。続けてよければ true を返す。
        /// </summary>
        public bool ConfirmSave()
        {
            // With no table open there is nothing to lose, so the caller may go on.
            if (Lcc == null || !IsModified()) return true;

            // Yes continues only if the save succeeds, so cancelling the Save As dialog also
            // stops. Cancel, or closing the box, falls through and returns false.
            switch (MessageBox.Show("比較表が変更されています。保存しますか？", "LCC比較表", MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Yes:
                    return On上書き保存();
                case DialogResult.No:
                    return true;
            }
            return false;
        }

        public void On新規作成()
        {
            if (ConfirmSave()) New();
        }

        public void On開く()
        {
            if (!ConfirmSave()) return;
            string fileName = ShowDialog(new OpenFileDialog(), FILTER);
            if (fileName != null) Open(fileName);
        }

        public bool On上書き保存()
        {
            if (Lcc == null) return false;
            // 新規の比較表はまだテンプレートを指しているので、名前を付けて保存する
            if (Lcc.FileName == TemplateFileName) return On名前を付けて保存();

            Lcc.Save();
            return true;
        }

        public bool On名前を付けて保存()
        {
            // With no table open, no dialog is shown and the method returns false.
            string fileName = Lcc == null ? null : ShowDialog(new SaveFileDialog(), FILTER);
            if (fileName == null) return false;

            SaveAs(fileName);
            return true;
        }

        public void OnExcel出力()
        {
            string fileName = Lcc == null ? null : ShowDialog(new SaveFileDialog(), "Excel ブック (*.xlsx)|*.xlsx");
            if (fileName != null) OutputExcel(fileName);
        }

        private string ShowDialog(FileDialog dialog, string filter)
        {
            dialog.Filter = filter;
            dialog.InitialDirectory = LastPath;
            // On cancel, LastPath is left unchanged.
            if (dialog.ShowDialog(this) != DialogResult.OK) return null;

            LastPath = Path.GetDirectoryName(dialog.FileName);
            return dialog.FileName;
        }

        /// <summary>
        /// 比較表名称と、ケースごとに設計書番号・名称・初期費用・出力・99年のLCCを表示する
        /// </summary>
        private void Display()
        {
            // Format 0 is a thousands-grouped whole number; for example, 1234.5 shows as "1,235".
            string format = Dorbebex.Tools.Forms.GetDisplayFormat(0);
            比較表名称.Text = Lcc.比較表名称;
            一覧.Items.Clear();
            foreach (Plan plan in Lcc.Items)
            {
                一覧.Items.Add(new ListViewItem(new string[] {
                    plan.設計書番号, plan.名称, plan.初期費用.ToString(format), plan.出力 ? "○" : "",
                    plan.Calc(Lcc.基準, Lcc.環境条件, ClassList, 99).ToString(format) }));
            }
        }
    }
}
