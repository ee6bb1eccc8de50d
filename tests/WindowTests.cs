/*
 * Drives the real MainForm and UserTab against the database that TestData resets. Each test shows
 * a form, which runs OnLoad and opens any file given, then acts on the UserTab directly. The saved
 * file, the displayed rows or the Excel output are checked with ClosedXML. Message boxes are
 * answered by xdotool from another thread or process, so these tests need an X display.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using MelteNo.Data;
using Xunit;

namespace MelteNo.Tests
{
    /// <summary>
    /// 起動とメインウィンドウ（開く・新規作成・保存・変更の確認・Excel出力）
    /// </summary>
    public class WindowTests
    {
        public WindowTests()
        {
            // xUnit builds a new instance for each test, so every test starts with fresh master
            // rows.
            TestData.ResetDatabase();
        }

        /// <summary>
        /// ウィンドウを表示して（読み込み時に会社DBとファイルを開く）その UserTab を返す
        /// </summary>
        private static UserTab Show(MainForm form)
        {
            form.Show();
            return form.Controls.OfType<UserTab>().Single();
        }

        private static bool Xdotool(string arguments)
        {
            // xdotool exits with code 0 only when the search finds a window or the command
            // succeeds.
            Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            xdotool.WaitForExit();
            return xdotool.ExitCode == 0;
        }

        [Fact]
        public void 単体で起動するとランチャからの起動を求めて終わる()
        {
            Application.DoEvents();  // 他のテストで閉じたウィンドウを消しておく
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MelteNo.exe");
            Process program = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
            bool shown = false;
            // Polls for up to 60 × 0.5 s = 30 s for the message window.
            for (int i = 0; i < 60 && !(shown = Xdotool("search --onlyvisible --name ^OK$")); i++) Thread.Sleep(500);

            Assert.True(shown);
            // 題名の無いメッセージだけで、メインウィンドウもライセンスのメッセージ（題名 LCC比較表）も出ない
            Assert.False(Xdotool("search --onlyvisible --name ^LCC"));
            Xdotool("key Return");
            // Return closes the message, and the program must then exit cleanly within 20 s.
            Assert.True(program.WaitForExit(20000));
            Assert.Equal(0, program.ExitCode);
        }

        [Fact]
        public void 開くと比較表名称とケースごとのLCCを表示する()
        {
            using (MainForm form = new MainForm(TestData.SaveComparison(2)))
            {
                UserTab tab = Show(form);
                Assert.Equal("橋梁", tab.Controls.OfType<Label>().Single().Text);
                ListViewItem row = tab.Controls.OfType<ListView>().Single().Items[1];
                // Case 2: initial cost 2000, plus 33 from TestData, gives an LCC of 2,033.
                Assert.Equal(new[] { "D2", "案2", "2,000", "○", "2,033" },
                    row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            }
        }

        [Fact]
        public void 新規作成して名前を付けて保存する()
        {
            using (MainForm form = new MainForm())
            {
                UserTab tab = Show(form);
                tab.New();
                Assert.Equal(UserTab.TemplateFileName, tab.Lcc.FileName);
                // New keeps FileName on the template, and IsModified compares with that template,
                // so the new table is unmodified.
                Assert.False(tab.IsModified());
                tab.Lcc.比較表名称 = "新規";
                tab.Lcc.Items.Add(new Plan(tab.OverlapList));

                string fileName = Path.GetTempFileName();
                tab.SaveAs(fileName);
                tab.Open(fileName);
                Assert.Equal("新規", tab.Lcc.比較表名称);
                Assert.Equal(10, tab.Lcc.Items.Single().構造仕様.Count);
                // Reopening the saved file gives a table equal to the file, so it is not modified.
                Assert.False(tab.IsModified());
            }
        }

        [Fact]
        public void 上書き保存して開き直すと同じ比較表になる()
        {
            string fileName = TestData.SaveComparison(1);
            using (MainForm form = new MainForm(fileName))
            {
                UserTab tab = Show(form);
                tab.Lcc.基準 = e基準.日本鋼構造協会;
                tab.Lcc.Items[0].検討項目[0].数量 = 5;
                // The file is not the template, so On上書き保存 saves in place without a dialog and
                // returns true.
                Assert.True(tab.On上書き保存());

                LccData saved = tab.Lcc;
                tab.Open(fileName);
                Assert.Equal(0, tab.Lcc.CompareTo(saved));
                Assert.Equal(e基準.日本鋼構造協会, tab.Lcc.基準);
            }
        }

        [Fact]
        public void 変更があれば閉じる前に保存するか尋ねる()
        {
            string fileName = TestData.SaveComparison(1);
            // No using here: closing after a Yes answer disposes the form, as the assert below
            // checks.
            MainForm form = new MainForm(fileName);
            UserTab tab = Show(form);
            Assert.False(tab.IsModified());

            tab.Lcc.比較表名称 = "変更";
            Assert.True(tab.IsModified());
            // 尋ねられたら「はい」（Enter）で保存して閉じる
            new Thread(() =>
            {
                for (int i = 0; i < 60 && !Xdotool("search --onlyvisible --name ^Yes$"); i++) Thread.Sleep(500);
                Xdotool("key Return");
            }).Start();
            form.Close();
            Assert.True(form.IsDisposed);
            tab.Open(fileName);
            Assert.Equal("変更", tab.Lcc.比較表名称);
        }

        [Fact]
        public void Excel出力はケースの内訳と図書表を書く()
        {
            using (MainForm form = new MainForm(TestData.SaveComparison(2)))
            {
                UserTab tab = Show(form);
                // System 9 is not in the master. Case 2 shows "未登録項目" at C9, and 1 thousand at
                // year 50 raises its painting cost to 28 and its 99-year LCC to 2034.
                tab.Lcc.Items[1].検討項目.Add(TestData.Item("0", "1", "1", "9", 1, 1000, 50));
                string fileName = Path.GetTempFileName() + ".xlsx";
                tab.OutputExcel(fileName);

                using (XLWorkbook book = new XLWorkbook(fileName))
                {
                    IXLWorksheet cover = book.Worksheet(1), case2 = book.Worksheet(3);
                    Assert.Equal("基準：ライフサイクルコスト研究委員会\u3000環境条件：都市部", cover.Cell("A1").GetString());
                    Assert.Equal("形式 鋼橋1 鋼橋2 1000 2000", string.Join(" ", new[] { "A5", "C5", "E5", "C18", "E18" }.Select(c => cover.Cell(c).GetString())));
                    // 分類ごとの行：分類名とケースごとの99年までの費用
                    Assert.Equal("塗装 27 28 床版 6", string.Join(" ", new[] { "A19", "C19", "E19", "A20", "C20" }.Select(c => cover.Cell(c).GetString())));
                    // 5年ごとのLCC（2行ずつ、ケースごとに P 列から）
                    Assert.Equal("1000 1000 1003 2011 2034", string.Join(" ", new[] { "P19", "P20", "P23", "Q31", "Q57" }.Select(c => cover.Cell(c).GetString())));

                    Assert.Equal("内訳ケース(2)", case2.Name);
                    Assert.Equal("橋梁:ケース2", case2.Cell("A1").GetString());
                    Assert.Equal(2000, case2.Cell("D4").GetDouble());
                    Assert.Equal("塗装 全面塗替え 10 2 1.5 3", string.Join(" ", new[] { "A8", "C8", "E8", "G8", "I8", "K8" }.Select(c => case2.Cell(c).GetString())));
                    Assert.Equal("未登録項目", case2.Cell("C9").GetString());
                    Assert.Equal(2034, case2.Cell("B42").GetDouble());
                }
            }
        }

        [Fact]
        public void Excel出力_6ケースは図書表を2ページにし5年ごとのLCCを3枚目に書く()
        {
            using (MainForm form = new MainForm(TestData.SaveComparison(6)))
            {
                UserTab tab = Show(form);
                string fileName = Path.GetTempFileName() + ".xlsx";
                tab.OutputExcel(fileName);

                using (XLWorkbook book = new XLWorkbook(fileName))
                {
                    // Page 1 holds cases 1 to 5, ending with 5000 in K18. Case 6 moves to the
                    // second sheet, and the case detail sheets start at sheet 4.
                    Assert.Equal(5000, book.Worksheet(1).Cell("K18").GetDouble());
                    Assert.Equal("形式 鋼橋6 6000 27", string.Join(" ", new[] { "A5", "C5", "C18", "C19" }.Select(c => book.Worksheet(2).Cell(c).GetString())));
                    Assert.Equal(6033, book.Worksheet(3).Cell("U57").GetDouble());
                    Assert.Equal("内訳ケース(1) 内訳ケース(6)", book.Worksheet(4).Name + " " + book.Worksheet(9).Name);
                }
            }
        }

        [Fact]
        public void Excel出力_12ケースは図書表の2ページ目に6から10ケース目を書く()
        {
            using (MainForm form = new MainForm(TestData.SaveComparison(12)))
            {
                UserTab tab = Show(form);
                string fileName = Path.GetTempFileName() + ".xlsx";
                tab.OutputExcel(fileName);

                using (XLWorkbook book = new XLWorkbook(fileName))
                {
                    Assert.Equal("鋼橋6 6000 鋼橋10 10000", string.Join(" ", new[] { "C5", "C18", "K5", "K18" }.Select(c => book.Worksheet(2).Cell(c).GetString())));
                    // Nothing is written past case 10's column on page 2, nor in Z19 on the third
                    // sheet.
                    Assert.Equal("", book.Worksheet(2).Cell("M19").GetString() + book.Worksheet(3).Cell("Z19").GetString());
                }
            }
        }

        [Fact]
        public void Excel出力の内訳は選んだ基準の項目を11行まで書く()
        {
            using (MainForm form = new MainForm(TestData.SaveComparison(1)))
            {
                UserTab tab = Show(form);
                // 並べ替えると先に来る、別の基準の項目が11件
                tab.Lcc.基準 = e基準.建設コンサルタンツ協会;
                // These criterion "0" items are not for the chosen criterion, so they are not
                // written.
                for (int i = 1; i <= 11; i++) tab.Lcc.Items[0].検討項目.Add(TestData.Item("0", "3", "1", i.ToString(), 1, 1000, 10));
                for (int i = 1; i <= 12; i++) tab.Lcc.Items[0].検討項目.Add(TestData.Item("1", "1", "1", i.ToString(), 1, 1000, 10));
                string fileName = Path.GetTempFileName() + ".xlsx";
                tab.OutputExcel(fileName);

                using (XLWorkbook book = new XLWorkbook(fileName))
                {
                    IXLWorksheet sheet = book.Worksheet(2);
                    Assert.Equal("全面塗替え", sheet.Cell("C8").GetString());
                    Assert.Equal("未登録項目", sheet.Cell("C18").GetString());
                    // Rows 8 to 18 hold 11 of the 12 criterion "1" items, and row 19 stays empty.
                    Assert.Equal("", sheet.Cell("C19").GetString());
                }
            }
        }
    }
}
