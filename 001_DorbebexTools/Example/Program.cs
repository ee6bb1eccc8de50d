/*
 * Reads the cell positions of the page number, item number, name and amount from the 見積一覧 node of
 * Layout.xml, then builds a workbook from Template.xlsx through XlsCellSupport. It first copies
 * the page frame for as many pages as the five names need, then writes one line per name, putting
 * the page label at the top of each page. It saves the workbook, reopens it with ExcelObject on
 * the sheet the support object wrote, and prints the address and value of rows 11 and 15 for
 * columns 1 to 3.
 */
using System;
using System.IO;
using System.Xml;
using ExcelCreator;

namespace Dorbebex.Tools.Example
{
    /// <summary>
    /// 使用例：Layout.xml の割付に従って見積一覧を複数ページの Excel ブックに書き、
    /// 書いたブックを ExcelObject で開いて2ページ目の1件目を表示する。
    /// </summary>
    static class Program
    {
        static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The output path is resolved against the current directory, while Layout.xml and
            // Template.xlsx are read from the program folder.
            string fileName = Path.GetFullPath("見積一覧.xlsx");
            string[] names = { "床版", "塗装", "支承", "伸縮装置", "排水装置" };

            XmlDocument layout = new XmlDocument();
            layout.Load(Path.Combine(folder, "Layout.xml"));
            XmlNode node = layout.SelectSingleNode("見積一覧");
            XlsPos 頁, 番号, 名称, 金額;
            XlsPos.ReadPos(node, out 頁, "頁");
            XlsPos.ReadPos(node, out 番号, "番号");
            XlsPos.ReadPos(node, out 名称, "名称");
            XlsPos.ReadPos(node, out 金額, "金額");

            XlsCreator xlsCreator = new XlsCreator();
            xlsCreator.OpenBook(fileName, Path.Combine(folder, "Template.xlsx"));
            XlsCellSupport support = new XlsCellSupport(xlsCreator, node);
            // 1ページ目の枠を、書く前に後のページへ写す
            support.SetPages((names.Length + support.PageDataMax - 1) / support.PageDataMax);
            for (int i = 0; i < names.Length; i++)
            {
                // The label is written only when the page has no lines yet. PageCount + 1 gives 1
                // on the first page.
                if (support.DataCount == 0) support.HeaderValue(頁, (support.PageCount + 1) + "頁");
                // 税込金額は円未満を四捨五入
                support.LineAdd(番号, (i + 1).ToString(), 名称, names[i], 金額, SMath.ToHalfAdjust(12345 * (i + 1) * 1.1, 0));
            }
            xlsCreator.CloseBook(true);

            ExcelObject excel = new ExcelObject();
            excel.Open(fileName);
            excel.SheetNo(support.SheetsName);
            Console.WriteLine(fileName);
            for (int col = 1; col <= 3; col++)
            {
                Console.WriteLine("{0} {1} / {2} {3}", excel.GetPos(11, col), excel[11, col].Value2, excel.GetPos(15, col), excel[15, col].Value2);
            }
            excel.Close(true);
        }
    }
}
