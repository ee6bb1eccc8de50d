/*
 * Stores one structural specification row as a name and a value. The row is read from and written
 * to a 仕様 element and compared by name, then by value.
 */
using System;
using System.Xml;

namespace MelteNo.Data
{
    public class Specification : IComparable
    {
        public string 項目名;
        public string 仕様;

        /// <summary>
        /// Blank rows use empty strings, so CompareTo and the Excel output get text rather than
        /// null.
        /// </summary>
        public Specification()
        {
            項目名 = "";
            仕様 = "";
        }

        public Specification(XmlNode node, string productVersion)
        {
            this.項目名 = Dorbebex.Tools.Xml.GetValueString(node, "項目名");
            this.仕様 = Dorbebex.Tools.Xml.GetValueString(node, "仕様");
        }

        public XmlNode CreateXMLNode(LccData ld)
        {
            XmlElement element = ld.CreateElement("仕様");

            element.AppendChild(ld.CreateElement("項目名", this.項目名));
            element.AppendChild(ld.CreateElement("仕様", this.仕様));

            return element;
        }

        /// <summary>
        /// 項目名、仕様の順で比較する。
        /// </summary>
        public int CompareTo(object obj)
        {
            // Comparisons use culture-sensitive string.CompareTo, and only the sign of each result
            // is kept, giving 1, -1 or 0.
            Specification st = (Specification)obj;
            //文字列比較
            if (0 < 項目名.CompareTo(st.項目名))
                return 1;
            else if (項目名.CompareTo(st.項目名) < 0)
                return -1;
            //文字列比較
            if (0 < 仕様.CompareTo(st.仕様))
                return 1;
            else if (仕様.CompareTo(st.仕様) < 0)
                return -1;

            return 0;
        }
    }
}
