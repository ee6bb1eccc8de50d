/*
 * Tests the Dorbebex.Tools helpers: XML and registry readers with defaults, page layout of rows in
 * an Excel workbook through XlsCellSupport, rounding in SMath, form helpers, and ExcelObject
 * reading a saved workbook. Files are written to temporary paths, and registry values go under a
 * test key that is deleted afterwards.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;
using Dorbebex.Tools;
using ExcelCreator;
using Microsoft.Win32;
using Xunit;

namespace MelteNo.Tests
{
    /// <summary>
    /// ライブラリ Dorbebex.Tools
    /// </summary>
    public class LibraryTests
    {
        private static XmlNode Node(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        [Fact]
        public void XMLの値と属性を既定値付きで読む()
        {
            XmlNode node = Node("<r a='5' b='x' f='False' t='false'><n>12</n><bad>x</bad><no>False</no><yes></yes><i k='1'/><i k='2'/></r>");
            Assert.Equal(12, Xml.GetValueInt(node, "n"));
            // A value that does not parse, or a missing element, gives the default: 0 unless one
            // is passed.
            Assert.Equal(0, Xml.GetValueInt(node, "bad"));
            Assert.Equal(7, Xml.GetValueInt(node, "bad", 7));
            Assert.Equal(7, Xml.GetValueInt(node, "none", 7));
            Assert.Equal(1.5, Xml.GetValueDouble(node, "none", 1.5));
            Assert.Equal("d", Xml.GetValueString(node, "none", "d"));
            Assert.Equal("", Xml.GetValueString(node, "none"));
            Assert.False(Xml.GetValueBool(node, "no"));
            // An empty element reads as true, and a null node reads as false.
            Assert.True(Xml.GetValueBool(node, "yes"));
            Assert.False(Xml.GetValueBool(node, "none"));
            Assert.True(Xml.GetValueBool(node, "none", true));
            Assert.False(Xml.GetValueBool(null, "n"));

            Assert.Equal(5, Xml.GetAttributeInt(node, "a"));
            Assert.Equal(3, Xml.GetAttributeInt(node, "b", 3));
            Assert.Equal(0, Xml.GetAttributeDouble(node, "none"));
            Assert.Equal("", Xml.GetAttributeString(node, "none"));
            Assert.False(Xml.GetAttributeBool(node, "f"));
            // 'f' holds "False" and reads false, while 't' holds "false" and reads true.
            Assert.True(Xml.GetAttributeBool(node, "t"));
            Assert.True(Xml.GetAttributeBool(node, "none", true));

            // The children are n, bad, no, yes, i, i, so index 5 is the <i> whose k is 2.
            Assert.Same(node.ChildNodes[5], Xml.Find(node, "i", "k", "2"));
            Assert.Null(Xml.Find(node, "i", "k", "3"));
        }

        [Fact]
        public void 行をページに割り付けて書き各ページを複写して改ページする()
        {
            // Each page is 10 rows with 3 lines of data. Data lines start at row 5 and, as the
            // asserts below show, step by 2 rows. 無し has an empty column.
            XmlNode node = Node("<一覧 行数='10' 列数='C' ページデータ数='3' ヘッダ行数='4' 改ページ='1' シート名='Sheet2'>"
                + "<番号 ROW='5' COL='A'/><金額 ROW='5' COL='C'/><頁 ROW='1' COL='C'/><無し COL=''/></一覧>");
            string fileName = Path.GetTempFileName() + ".xlsx";
            XlsCreator xlsCreator = new XlsCreator();
            xlsCreator.OpenBook(fileName, UserTab.ExcelTemplateFileName);
            XlsCellSupport support = new XlsCellSupport(xlsCreator, node);
            XlsPos 番号, 金額, 頁, 無し;
            XlsPos.ReadPos(node, out 番号, "番号");
            XlsPos.ReadPos(node, out 金額, "金額");
            XlsPos.ReadPos(node, out 頁, "頁");
            XlsPos.ReadPos(node, out 無し, "無し");
            // ReadPos returns false when the element is missing.
            Assert.False(XlsPos.ReadPos(node, out 無し, "none"));

            xlsCreator.Cell("A1").Str = "見積";
            // A1 is written before SetPages, so the copy gives page 2 the same "見積" at A11.
            support.SetPages(2);
            for (int i = 1; i <= 4; i++)
            {
                // The fourth line starts page 2, so the header is written again there with value
                // 2.
                if (support.DataCount == 0) support.HeaderValue(頁, support.PageCount + 1);
                support.LineAdd(new[] { 番号, 金額, 無し }, new double[] { i, i * 100, 0 });
            }
            Assert.Equal("A17 C11 ", support.GetValuePos(番号) + " " + support.GetHeaderValuePos(頁) + " " + support.GetValuePos(無し));
            xlsCreator.CloseBook(true);

            using (XLWorkbook book = new XLWorkbook(fileName))
            {
                IXLWorksheet sheet = book.Worksheet("Sheet2");
                Assert.Equal("見積 1 1 2 3 見積 2 4 400", string.Join(" ", new[] { "A1", "C1", "A5", "A7", "A9", "A11", "C11", "A15", "C15" }.Select(c => sheet.Cell(c).GetString())));
                // The break before page 2's first row, row 11, is stored as row 10.
                Assert.Equal(new[] { 10 }, sheet.PageSetup.RowBreaks);
            }
        }

        [Fact]
        public void 四捨五入_繰上げ_繰下げ_有効桁数()
        {
            Assert.Equal(2.35, SMath.ToHalfAdjust(2.345, 2));
            // Halves round away from zero. A negative digit count rounds to the left of the point,
            // so 1250 at -2 gives 1300.
            Assert.Equal(-2.35, SMath.ToHalfAdjust(-2.345, 2));
            Assert.Equal(1300, SMath.ToHalfAdjust(1250, -2));
            Assert.Equal(-1.3, SMath.ToRoundUp(-1.21, 1));
            // RoundUp moves away from zero and RoundDown moves toward it, for negative values too.
            Assert.Equal(-1.2, SMath.ToRoundDown(-1.29, 1));
            Assert.Equal(1240, SMath.ToValidUp(1234.5, 3));
            Assert.Equal(1230, SMath.ToValidUpS(1230.0001, 3));
            Assert.Equal(1.2, SMath.ToValidDown(1.2345, 2));
            // Significant-digit rounding keeps 2 digits at any magnitude: -12345 becomes -12000
            // and 0.000012345 becomes 0.000012.
            Assert.Equal(-12000, SMath.ToValidDown(-12345, 2));
            Assert.Equal(0.012, SMath.ToValidDown(0.012345, 2));
            Assert.Equal(0.000012, SMath.ToValidDown(0.000012345, 2));
            Assert.Equal(123.4, SMath.ToRoundSupplies(123.456));
            Assert.Equal(1234, SMath.ToRoundSupplies(1234.56));

            Assert.Equal(1.3, SMath.Rounds(1.25, 1, 1));
            Assert.Equal(1.25, SMath.Rounds(1.25, 99, 1));
            Assert.Equal(0, SMath.Rounds(1.25, 5, 1));
            // Precision 10 compares these differences within floating-point error.
            Assert.Equal(-0.04, SMath.RoundsMargin(1.26, 1, 1), 10);
            Assert.Equal(0.04, SMath.RoundsMargin(1.26, 2, 1), 10);
            Assert.Equal(-0.06, SMath.RoundsMargin(1.26, 3, 1), 10);
            Assert.Equal(-0.0345, SMath.RoundsMargin(1.2345, 4, 2), 10);
            // A thousands separator still counts as numeric.
            Assert.True(SMath.IsNumeric("1,000"));
            Assert.False(SMath.IsNumeric("abc"));
        }

        [Fact]
        public void 表示書式とラジオボタンの選択と有効無効()
        {
            Assert.Equal("1,234.50", 1234.5.ToString(Forms.GetDisplayFormat(2)));
            Assert.Equal("1,235", 1234.5.ToString(Forms.GetDisplayFormat(0)));

            RadioButton a = new RadioButton(), b = new RadioButton();
            CheckBox check = new CheckBox();
            // With no button checked the result is -1. SetCheck returns false for an index outside
            // the buttons.
            Assert.Equal(-1, Forms.GetCheck(a, b));
            Assert.True(Forms.SetCheck(1, a, b));
            Assert.Equal(1, Forms.GetCheck(a, b));
            Assert.False(Forms.SetCheck(-1, a, b));
            Assert.False(Forms.SetCheck(2, a, b));

            Forms.Enabled(false, a, check);
            Assert.False(a.Enabled || check.Enabled);
        }

        [Fact]
        public void ヘルプはMonoでは何も表示せずに戻る()
        {
            using (Form form = new Form())
            {
                Forms.OnHelp(form, HelpTopicID.IDH_A1000);
            }
        }

        [Fact]
        public void レジストリの値を既定値付きで読む()
        {
            // The key is real, under HKEY_CURRENT_USER, and finally deletes the whole tree so a
            // rerun starts clean.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\DorbebexToolsTest");
            try
            {
                key.SetValue("i", 5);
                key.SetValue("text", "abc");
                key.SetValue("b", "False");
                key.SetValue("empty", "");
                Assert.Equal(5, SRegistry.GetValueInt(key, "i"));
                Assert.Equal(7, SRegistry.GetValueInt(key, "text", 7));
                // Without a default, text that is not a number throws instead of giving 0.
                Assert.Throws<System.FormatException>(() => SRegistry.GetValueInt(key, "text"));
                Assert.Equal(5, SRegistry.GetValueDouble(key, "i", 1.5));
                Assert.Equal(1.5, SRegistry.GetValueDouble(key, "text", 1.5));
                Assert.False(SRegistry.GetValueBool(key, "b"));
                // A missing value reads as true unless another default is passed.
                Assert.True(SRegistry.GetValueBool(key, "none"));
                Assert.False(SRegistry.GetValueBool(key, "text", false));
                Assert.Equal("abc", SRegistry.GetValueStr(key, "text", "d"));
                // An empty string counts as missing, so the default is returned.
                Assert.Equal("d", SRegistry.GetValueStr(key, "empty", "d"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\DorbebexToolsTest");
            }
        }

        [Fact]
        public void Excelでブックを開きシートとセルを選んで保存する()
        {
            string fileName = Path.GetTempFileName() + ".xlsx";
            using (XLWorkbook book = new XLWorkbook(UserTab.ExcelTemplateFileName))
            {
                book.Worksheet("Sheet3").Cell("B7").Value = 7;
                book.Worksheet("Sheet3").Cell("AB12").Value = "x";
                book.Worksheet("Sheet1").Cell("A1").Value = "先頭";
                book.SaveAs(fileName);
            }

            ExcelObject excel = new ExcelObject();
            excel.Open(fileName);
            excel.SheetNo("Sheet3");
            // An unknown sheet name leaves Sheet3 selected, which is why B7 still reads 7.
            excel.SheetNo("none");
            Assert.Equal(7.0, excel["B7"].Value2);
            Assert.Equal("x", excel["AB12"].Value2);
            // Column 28 is AB. Column 702 = 26 + 26 × 26 is the last two-letter column, ZZ.
            Assert.Equal("x", excel[12, 28].Value2);
            Assert.Equal("AB5 A1 ZZ1", excel.GetPos(5, 28) + " " + excel.GetPos(1, 1) + " " + excel.GetPos(1, 702));
            excel.SheetNo(0);
            Assert.Equal("先頭", excel["A1"].Value2);
            excel.Close(true);

            using (XLWorkbook book = new XLWorkbook(fileName))
            {
                Assert.Equal(13, book.Worksheets.Count);
            }
        }
    }
}
