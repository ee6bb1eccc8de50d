// スタブ：Excel のオートメーション（Microsoft.Office.Interop.Excel）の代わり。Excel 本体はここに無いので、
// ExcelObject が呼ぶメンバーだけを持ち、ブックのファイルを ClosedXML で開いて保存する。
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks = new Workbooks();

        /// <summary>最後に開いたブック</summary>
        public Workbook ActiveWorkbook
        {
            get { return Workbooks[Workbooks.Count]; }
        }

        /// <summary>
        /// Quit does nothing in this stub, whereas Excel's Quit ends the Excel application.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private readonly List<Workbook> books = new List<Workbook>();

        /// <summary>ファイルを開く。ファイル名の後の引数は使わない</summary>
        public Workbook Open(string Filename, params object[] unused)
        {
            books.Add(new Workbook(new XLWorkbook(Filename), books));
            return books[books.Count - 1];
        }

        public int Count
        {
            get { return books.Count; }
        }

        /// <summary>1 から数える</summary>
        public Workbook this[int index]
        {
            get { return books[index - 1]; }
        }
    }

    public class Workbook
    {
        private readonly XLWorkbook book;
        private readonly List<Workbook> books;

        public Workbook(XLWorkbook book, List<Workbook> books)
        {
            this.book = book;
            this.books = books;
        }

        public Sheets Sheets
        {
            get { return new Sheets(book); }
        }

        public void Save()
        {
            book.Save();
        }

        /// <summary>
        /// SaveChanges and Filename are ignored here, so closing never saves, unlike Excel, which
        /// saves the workbook when SaveChanges is true.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            book.Dispose();
            books.Remove(this);
        }
    }

    public class Sheets
    {
        private readonly XLWorkbook book;

        public Sheets(XLWorkbook book)
        {
            this.book = book;
        }

        public int Count
        {
            get { return book.Worksheets.Count; }
        }

        /// <summary>1 から数える</summary>
        public Worksheet this[int index]
        {
            get { return new Worksheet(book.Worksheet(index)); }
        }
    }

    public class Worksheet
    {
        private readonly IXLWorksheet sheet;

        public Worksheet(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public string Name
        {
            get { return sheet.Name; }
        }

        public Range Cells
        {
            get { return new Range(sheet.AsRange()); }
        }
    }

    public class Range
    {
        private readonly IXLRange range;

        public Range(IXLRange range)
        {
            this.range = range;
        }

        /// <summary>範囲内のセル（行・列とも 1 から）</summary>
        public Range this[int row, int col]
        {
            get { return new Range(range.Cell(row, col).AsRange()); }
        }

        public object Value2
        {
            get { return range.FirstCell().Value; }
        }
    }
}
