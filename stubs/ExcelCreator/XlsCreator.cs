// スタブ：市販の Excel 出力部品 ExcelCreator の代わり。ここでは手に入らないので、
// 呼ばれるメンバーだけを持ち、ClosedXML で実際の .xlsx を読み書きする。
using ClosedXML.Excel;

namespace ExcelCreator
{
    public class XlsCreator
    {
        private XLWorkbook book;
        private string fileName;

        /// <summary>テンプレートからブックを作り、保存先のファイル名を覚える</summary>
        public void OpenBook(string fileName, string templateFileName)
        {
            this.fileName = fileName;
            book = new XLWorkbook(templateFileName);
            SheetNo = 0;
        }

        /// <summary>ブックを閉じる。save が true なら保存先へ保存する</summary>
        public void CloseBook(bool save)
        {
            if (save) book.SaveAs(fileName);
            book.Dispose();
        }

        /// <summary>現在のシート番号（0 から）</summary>
        public int SheetNo { get; set; }

        /// <summary>名前のシート番号（0 から）。無ければ -1</summary>
        public int SheetNo2(string name)
        {
            IXLWorksheet sheet;
            return book.TryGetWorksheet(name, out sheet) ? sheet.Position - 1 : -1;
        }

        /// <summary>現在のシートの名前</summary>
        public string SheetName
        {
            set { book.Worksheet(SheetNo + 1).Name = value; }
        }

        /// <summary>セル（"A1"）または範囲（"A1:P60"）</summary>
        public XlsCell Cell(string cell)
        {
            return new XlsCell(book.Worksheet(SheetNo + 1).Range(cell));
        }
    }

    public class XlsCell
    {
        private readonly IXLRange range;

        public XlsCell(IXLRange range)
        {
            this.range = range;
        }

        /// <summary>数値はそのまま、文字列は文字列として書く（先頭の ' は文字列の印）</summary>
        public object Value
        {
            set
            {
                string text = value as string;
                if (text == null) range.Value = value;
                else Str = text.StartsWith("'") ? text.Substring(1) : text;
            }
        }

        /// <summary>文字列として書く</summary>
        public string Str
        {
            set { range.SetValue(value); }
        }

        /// <summary>この行の前で改ページする</summary>
        public bool Break
        {
            set { if (value) range.Worksheet.PageSetup.AddHorizontalPageBreak(range.RangeAddress.FirstAddress.RowNumber - 1); }
        }

        /// <summary>範囲を値と書式ごと複写する</summary>
        public void Copy(string destinationRange)
        {
            range.CopyTo(range.Worksheet.Range(destinationRange));
        }
    }
}
