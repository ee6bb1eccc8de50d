/*
 * Holds one cost item of a plan. Its keys 基準, 分類, 環境 and 系統 are strings, and it carries a
 * quantity, a unit price and LC, plus display fields that are filled later. Items are built empty,
 * from keys, or from a 項目 XML node. CreateXMLNode writes the same seven child elements back,
 * leaving out 系統名称 and 非重複系統. Calc turns an item into the cost accrued by a given year, and
 * CompareTo orders items by their keys read as integers.
 */
using System;
using System.Xml;

namespace MelteNo.Data
{
    public class Examination : IComparable
    {
        #region フィールド

        public string 基準;
        public string 分類;
        public string 環境;
        public string 系統;
        /// <summary>
        /// Not read from or written to XML; Print fills it from a database lookup before output.
        /// </summary>
        public string 系統名称;
        public double 数量;
        public double 単価;
        /// <summary>
        /// Divisor of the year in Calc; a value of zero or less makes Calc return 0.
        /// </summary>
        public double LC;
        public string 非重複系統;

        #endregion

        #region メソッド

        public Examination()
        {
        }

        public Examination(string 基準, string 分類, string 環境, string 系統)
        {
            this.基準 = 基準;
            this.分類 = 分類;
            this.環境 = 環境;
            this.系統 = 系統;
            this.数量 = 0;
            this.単価 = 0;
            this.LC = 0;
            this.非重複系統 = "";
        }

		/// <summary>
		/// 系統名称 is not read here and stays null until it is set elsewhere.
		/// </summary>
		public Examination(XmlNode node, string productVersion)
		{
            this.基準 = Dorbebex.Tools.Xml.GetValueString(node, "基準");
            this.分類 = Dorbebex.Tools.Xml.GetValueString(node, "分類");
            this.環境 = Dorbebex.Tools.Xml.GetValueString(node, "環境");
            this.系統 = Dorbebex.Tools.Xml.GetValueString(node, "系統");
            this.数量 = Dorbebex.Tools.Xml.GetValueDouble(node, "数量");
            this.単価 = Dorbebex.Tools.Xml.GetValueDouble(node, "単価");
            this.LC = Dorbebex.Tools.Xml.GetValueDouble(node, "LC");
            this.非重複系統 = "";
        }

        public override string ToString()
        {
            return 基準 + "-" + 環境 + "-" + 分類 + "-" + 系統 + "-" + 系統名称 + "-" + LC.ToString() + "-" + 数量.ToString() + "-" + 単価.ToString();
        }

		/// <summary>
		/// Copies every field, including the display-only 系統名称 and 非重複系統, so the copy can be edited
		/// without touching the source item.
		/// </summary>
		public Examination Clone()
        {
            Examination ret = new Examination();
            ret.基準 = this.基準;
            ret.分類 = this.分類;
            ret.環境 = this.環境;
            ret.系統 = this.系統;
            ret.系統名称 = this.系統名称;
            ret.数量 = this.数量;
            ret.単価 = this.単価;
            ret.LC = this.LC;
            ret.非重複系統 = this.非重複系統;
            return ret;
        }

        public double Calc(double year)
        {
            // Guards the division below: a zero LC would divide by zero, and a year of zero or
            // less yields no cost.
            if (LC <= 0 || year <= 0) return 0;

            // Cycle count reached by the given year: year / LC passed through ToRoundDown with 0
            // digits. For year 30 and LC 12 the ratio going in is 2.5.
            double num = Dorbebex.Tools.SMath.ToRoundDown(year / this.LC, 0);
            // Cost per cycle is 数量 times 単価 in thousands, through ToHalfAdjust with 0 digits, then
            // multiplied by the cycle count; 数量 200 and 単価 1500 give 200 × 1.5 = 300 per cycle.
            return Dorbebex.Tools.SMath.ToHalfAdjust(this.数量 * (this.単価 / 1000), 0) * num;
        }

        /// <summary>
        /// Ordinal string match on three keys, ignoring 系統; a null key equals only null.
        /// </summary>
        public bool Equal(string 基準, string 分類, string 環境)
        {
            if (this.基準 != 基準) return false;
            if (this.分類 != 分類) return false;
            if (this.環境 != 環境) return false;
            return true;
        }

        /// <summary>
        /// Same as the three-key Equal, with 系統 also required to match.
        /// </summary>
        public bool Equal(string 基準, string 分類, string 環境, string 系統)
        {
            if (this.基準 != 基準) return false;
            if (this.分類 != 分類) return false;
            if (this.環境 != 環境) return false;
            if (this.系統 != 系統) return false;

            return true;
        }

        /// <summary>
        /// Values go through LccData.CreateElement, so an empty string yields an element with no
        /// text, and numbers use double.ToString in the current culture.
        /// </summary>
        public XmlNode CreateXMLNode(LccData ld)
        {
            XmlElement element = ld.CreateElement("項目");

            element.AppendChild(ld.CreateElement("基準", this.基準));
            element.AppendChild(ld.CreateElement("分類", this.分類));
            element.AppendChild(ld.CreateElement("環境", this.環境));
            element.AppendChild(ld.CreateElement("系統", this.系統));
            element.AppendChild(ld.CreateElement("数量", this.数量.ToString()));
            element.AppendChild(ld.CreateElement("単価", this.単価.ToString()));
            element.AppendChild(ld.CreateElement("LC", this.LC.ToString()));

            return element;
        }

		/// <summary>
		/// 基準、環境、分類、系統、LC、数量、単価の順で比較する。
		/// </summary>
		public int CompareTo(object obj)
        {
            // A non-Examination argument throws InvalidCastException. Each key goes through
            // Convert.ToInt32, so null counts as 0 and non-numeric text throws FormatException.
            // The result is 1 when the other item's value is larger, which sorts larger keys
            // first; Print reverses lists after sorting.
            Examination ex = (Examination)obj;
            if (Convert.ToInt32(ex.基準) > Convert.ToInt32(this.基準))
                return 1;
            else if (Convert.ToInt32(ex.基準) < Convert.ToInt32(this.基準))
                return -1;
            else if (Convert.ToInt32(ex.環境) > Convert.ToInt32(this.環境))
                return 1;
            else if (Convert.ToInt32(ex.環境) < Convert.ToInt32(this.環境))
                return -1;
            else if (Convert.ToInt32(ex.分類) > Convert.ToInt32(this.分類))
                return 1;
            else if (Convert.ToInt32(ex.分類) < Convert.ToInt32(this.分類))
                return -1;
            else if (Convert.ToInt32(ex.系統) > Convert.ToInt32(this.系統))
                return 1;
            else if (Convert.ToInt32(ex.系統) < Convert.ToInt32(this.系統))
                return -1;
            else if (ex.LC > this.LC)
                return 1;
            else if (ex.LC < this.LC)
                return -1;
            else if (ex.数量 > this.数量)
                return 1;
            else if (ex.数量 < this.数量)
                return -1;
            else if (ex.単価 > this.単価)
                return 1;
            else if (ex.単価 < this.単価)
                return -1;

            return 0;
        }

        #endregion
    }
}
