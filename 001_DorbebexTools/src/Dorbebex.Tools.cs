/*
 * Shared helpers for a Windows Forms program: radio-button and button state helpers, a help
 * launcher, typed readers that pull numbers, strings and flags from XML nodes and registry keys
 * with fallbacks, rounding routines, and two ways of writing report data into spreadsheets. XlsPos
 * values read from XML give a column letter and a row offset. XlsCellSupport turns them into
 * absolute addresses by adding a page offset (PageCount * Row) and, for data rows, a per-record
 * stride (DataDest * DataCount). Its LineAdd calls write one record and then advance those
 * counters, wrapping to a new page after PageDataMax records. ExcelObject drives Excel through
 * interop and converts "A1"-style addresses into row and column indexes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using Excel=Microsoft.Office.Interop.Excel;
using ExcelCreator;

namespace Dorbebex.Tools 
{
    /// <summary>
    /// Topic numbers for OnHelp, which passes each member's integer value as the help topic ID.
    /// </summary>
    public enum HelpTopicID
    {
        IDH_A1000 = 1000,
        IDH_A2002 = 2002,
        IDH_A3001 = 3001,
        IDH_A4001 = 4001,
        IDH_A5001 = 5001,
        IDH_A6001 = 6001,
        IDH_A7001 = 7001,
        IDH_A8001 = 8001,
        IDH_A9001 = 9001
    }
    public static class Forms
    {
        /// <summary>
        /// Maps a count of decimal places to a grouped number format: 1 to 4 give that many
        /// decimals, and any other value (0, negative, 5 or more) gives a whole-number format. For
        /// example, 2 yields the two-decimal pattern, which shows 1234.5 as 1,234.50 when the
        /// culture groups with commas.
        /// </summary>
        public static string GetDisplayFormat(int n)
        {
            switch (n)
            {
            case 1:
                return "###,###,###,##0.0";
            case 2:
                return "###,###,###,##0.00";
            case 3:
                return "###,###,###,##0.000";
            case 4:
                return "###,###,###,##0.0000";
            default:
                return "###,###,###,##0";
            }
        }
        /// <summary>
        /// Checks the button at index value, with -1 meaning "none". Both -1 and an index past the
        /// end return false and change no button, so a GetCheck result of -1 passed back in is
        /// ignored.
        /// </summary>
        public static bool SetCheck(int value, params RadioButton[] param)
        {
            if(value == -1)  return false;
            if(param.Length <= value) return false;
            param[value].Checked = true;

            return true;
        }

        /// <summary>
        /// Returns the zero-based index of the first checked button in argument order. It returns
        /// -1 when none is checked or the list is empty, which is the value SetCheck treats as
        /// "none".
        /// </summary>
        public static int GetCheck(params RadioButton[] param)
        {
            int cnt = 0;
            foreach(RadioButton rButton in param)
            {
                if(rButton.Checked) {return cnt;}
                cnt++;
            }
            return -1;
        }

        /// <summary>
        /// Sets the same Enabled flag on every button given; an empty list does nothing.
        /// </summary>
        public static void Enabled(bool enabled, params ButtonBase[] param)
        {
            foreach(ButtonBase rButton in param)
            {
                rButton.Enabled = enabled;
            }
        }
        /// ヘルプメニュー
        public static void OnHelp(Control parent, HelpTopicID dwData)
        {
            // The topic ID is sent as the enum's integer value in text form, so IDH_A3001 opens
            // topic "3001".
            Help.ShowHelp(parent, "SUPER ESCON Plus.chm", HelpNavigator.TopicId, ((int)dwData).ToString());
        }
    }

    public static class Xml
    {
        /// <summary>
        /// TagName is evaluated as XPath relative to Node. The result is the first matching node
        /// that has an attribute whose name and value both equal the given strings exactly
        /// (case-sensitive), or null when none matches.
        /// </summary>
        public static XmlNode Find(XmlNode Node, string TagName, string AttributesName, string AttributesValue)
        {
            XmlNodeList nodelist = Node.SelectNodes(TagName);

            if (nodelist == null) return null;
            foreach (XmlNode node in nodelist)
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    if((attr.Name == AttributesName)&&(attr.Value == AttributesValue))
                        {return node;}
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the text of the first node matching xpath. It returns 0 when no node matches or
        /// when SMath.IsNumeric rejects the text.
        /// </summary>
        public static double GetValueDouble(XmlNode node, string xpath)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null) { return 0; }

            if (SMath.IsNumeric(res.InnerText))
                return Convert.ToDouble(res.InnerText);

            return 0;
        }
        /// <summary>
        /// Same as the overload above, but the caller's default replaces 0 for a missing node or
        /// non-numeric text.
        /// </summary>
        public static double GetValueDouble(XmlNode node, string xpath, double defaultValue)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null) { return defaultValue; }

            if (SMath.IsNumeric(res.InnerText))
                return Convert.ToDouble(res.InnerText);

            return defaultValue;
        }
        /// <summary>
        /// Returns 0 for a missing node or for text that SMath.IsNumeric rejects; otherwise the
        /// text is converted to an int.
        /// </summary>
        public static int GetValueInt(XmlNode node, string xpath)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null || !SMath.IsNumeric(res.InnerText)) { return 0; }

            return Convert.ToInt32(res.InnerText);
        }
        public static int GetValueInt(XmlNode node, string xpath, int defaultValue)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null) { return defaultValue; }

            if (SMath.IsNumeric(res.InnerText))
                return Convert.ToInt32(res.InnerText);

            return defaultValue;
        }
        /// <summary>
        /// Only the exact text "False" gives false. Any other text, including "false", "0" or an
        /// empty element, gives true. A null node or a missing match also gives false.
        /// </summary>
        public static bool GetValueBool(XmlNode node, string xpath)
        {
            if (node == null) return false;
            XmlNode res = node.SelectSingleNode(xpath);

            if (res == null)
            {
                return false;
            }
            else
            {
                if (res.InnerText == "False")   return false;
                return true;
            }
        }
        /// <summary>
        /// The default applies only when no node matches. A present node follows the same rule as
        /// above: only "False" is false. Unlike the one-argument version, this overload does not
        /// check node for null.
        /// </summary>
        public static bool GetValueBool(XmlNode node, string xpath, bool defaultValue)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null) { return defaultValue; }

            if (res.InnerText == "False") { return false; }
            return true;
        }

        /// <summary>
        /// Returns "" when nothing matches; otherwise it returns InnerText, the concatenated text
        /// of the node and its descendants.
        /// </summary>
        public static string GetValueString(XmlNode node, string xpath)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null) { return ""; }
            return res.InnerText;
        }
        public static string GetValueString(XmlNode node, string xpath, string defaultValue)
        {
            XmlNode res = node.SelectSingleNode(xpath);
            if (res == null) { return defaultValue; }
            return res.InnerText;
        }

        /// <summary>
        /// The xpath argument is used as a plain attribute name looked up on node itself, not
        /// evaluated as XPath. The same holds for every GetAttribute method below. A missing or
        /// non-numeric attribute gives 0.
        /// </summary>
        public static int GetAttributeInt(XmlNode node, string xpath)
        {
            if (node.Attributes[xpath] == null) { return 0; }

            if (SMath.IsNumeric(node.Attributes[xpath].Value))
                return Convert.ToInt32(node.Attributes[xpath].Value);

            return 0;
        }
        /// <summary>
        /// Same as above, with defValue returned for a missing attribute or non-numeric value.
        /// </summary>
        public static int GetAttributeInt(XmlNode node, string xpath, int defValue)
        {
            if (node.Attributes[xpath] == null) { return defValue; }

            if (SMath.IsNumeric(node.Attributes[xpath].Value))
                return Convert.ToInt32(node.Attributes[xpath].Value);

            return defValue;
        }
        /// <summary>
        /// Returns 0 for a missing attribute or for a value SMath.IsNumeric rejects.
        /// </summary>
        public static double GetAttributeDouble(XmlNode node, string xpath)
        {
            if (node.Attributes[xpath] == null)
            {
                return 0;
            }
            else
            {
                if (SMath.IsNumeric(node.Attributes[xpath].Value))
                    return Convert.ToDouble(node.Attributes[xpath].Value);
            }

            return 0;
        }
        /// <summary>
        /// Returns "" when the attribute is absent, so an absent attribute and an empty one read
        /// the same.
        /// </summary>
        public static string GetAttributeString(XmlNode node, string xpath)
        {
            if (node.Attributes[xpath] == null) { return ""; }
            return node.Attributes[xpath].Value;
        }
        /// <summary>
        /// Only the exact text "False" is false; a present attribute with any other text is true,
        /// and a missing one is false.
        /// </summary>
        public static bool GetAttributeBool(XmlNode node, string xpath)
        {
            if (node.Attributes[xpath] == null) { return false; }

            if (node.Attributes[xpath].InnerText == "False") { return false; }
            return true;
        }
        /// <summary>
        /// The default is used only when the attribute is missing; a present one follows the
        /// "False"-only rule.
        /// </summary>
        public static bool GetAttributeBool(XmlNode node, string xpath, bool defaultValue)
        {
            if (node.Attributes[xpath] == null) { return defaultValue; }

            if (node.Attributes[xpath].InnerText == "False") { return false; }
            return true;
        }
    }

    /// <summary>
    /// A cell location: Col holds column letters and Row a row number that XlsCellSupport treats as
    /// an offset inside a page. Str1 and Str2 carry extra text. The parameterless constructor
    /// leaves Str1 and Str2 null.
    /// </summary>
    public class XlsPos
    {
        public int      Row;
        public string   Col;
        public string   Str1;
        public string   Str2;

        public XlsPos(){}
        public XlsPos(int row, string col)
        {
            Row = row;
            Col = col;
            Str1 = "";
            Str2 = "";
        }

        /// <summary>
        /// Reads the child selected by the name XPath, using attributes ROW, COL, STR1 and STR2
        /// (case-sensitive). With no child it returns false, leaving row 0 and an empty column, and
        /// an empty column makes the XlsCellSupport writers skip the position. Absent STR1 or STR2
        /// stay null. A ROW that is not an integer throws from Convert.ToInt32.
        /// </summary>
        public static bool ReadPos(XmlNode Node, out XlsPos pos, string name)
        {
            pos = new XlsPos();
            pos.Row = 0;
            pos.Col = "";
            XmlAttribute attr;

            XmlNode chNode = Node.SelectSingleNode(name);
            if(chNode == null){return false;}

            attr = chNode.Attributes["ROW"];
            if (attr != null) pos.Row = (Convert.ToInt32(attr.Value));

            attr = chNode.Attributes["COL"];
            if (attr != null) pos.Col = (attr.Value);

            attr = chNode.Attributes["STR1"];
            if (attr != null) pos.Str1 = (attr.Value);

            attr = chNode.Attributes["STR2"];
            if (attr != null) pos.Str2 = (attr.Value);

            return true;
        }
    }
    /// <summary>
    /// Writes values into cells whose addresses are stored as the text of Node's children. Node is
    /// null after the one-argument constructor, so it must be set before Value is called.
    /// </summary>
    public class XlsCellSupportBase
    {
        public ExcelCreator.XlsCreator   xlsCreator;
        public XmlNode                  Node;

        public XlsCellSupportBase(XlsCreator xlsCreator)
        {
            this.xlsCreator = xlsCreator;
        }
        public XlsCellSupportBase(XlsCreator xlsCreator, XmlNode Node)
        {
            this.xlsCreator = xlsCreator;
            this.Node       = Node;
        }

        /// <summary>
        /// 数値型の出力
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public double Value(string name, double value)
        {
            XmlNode chNode = Node.SelectSingleNode(name);
            if (chNode == null){return value;}

            // The child's whole inner text is used as the cell address, for example "B3". A
            // missing child writes nothing and returns the value unchanged.
            xlsCreator.Cell(Node.SelectSingleNode(name).InnerText).Value = value;
            return value;
        }

        /// <summary>
        /// 文字列の出力
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string Value(string name, string value)
        {
            XmlNode chNode = Node.SelectSingleNode(name);
            if(chNode == null){return value;}

            xlsCreator.Cell(Node.SelectSingleNode(name).InnerText).Str = value;
            return value;
        }



    }

    /// <summary>
    /// Page-based report layout. Row is the number of rows in one page block, Col is the last
    /// column letter of that block, PageDataMax is the number of records per page, HeadRow is the
    /// number of header rows, and DataDest is the row stride of one record. DataCount and PageCount
    /// track the current write position.
    /// </summary>
    public class XlsCellSupport
    {
    	
    	public XlsCreator	xlsCreator;
        public int      Row;
        public string   Col;

        public int      PageDataMax;
        public int      HeadRow;
        public int      DataDest;

        public string   SheetsName;

        public int      DataCount;
        public int      PageCount;
        public int      Break;

        /// <summary>
        /// コンストラクタ（指定時に使用）
        /// </summary>
        public XlsCellSupport(XlsCreator xlsCreator)
        {
            this.xlsCreator = xlsCreator;
            Break = 1;
        }

        /// <summary>
        /// コンストラクタ（ファイル時に使用）
        /// </summary>
        public XlsCellSupport(XlsCreator xlsCreator, XmlNode Node) : this (xlsCreator)
        {
            Row     = Xml.GetAttributeInt(Node,"行数");
            Col     = Xml.GetAttributeString(Node,"列数");

            PageDataMax = Xml.GetAttributeInt(Node, "ページデータ数");
            HeadRow     = Xml.GetAttributeInt(Node, "ヘッダ行数");
            // Integer division. For example, Row 50, HeadRow 10 and PageDataMax 20 give a stride
            // of 2 rows per record. A missing or zero page-data attribute makes this divide by
            // zero and throw.
            DataDest    = (Row - HeadRow) / PageDataMax;

            // A missing or non-numeric break attribute keeps the default 1 (a break on every page).
            Break       = Xml.GetAttributeInt(Node, "改ページ", Break);

            SheetsName  = Xml.GetAttributeString(Node,"シート名");
            // Selects the sheet named in the XML on the creator object, so later Cell calls go to
            // that sheet.
            this.xlsCreator.SheetNo = this.xlsCreator.SheetNo2(SheetsName);
        }

        /// <summary>
        /// Resets the write position to the first record of the first page; without this, a second
        /// report continues from where the last one stopped.
        /// </summary>
        public void ClearDataCount()
        {
            DataCount = 0;
            PageCount = 0;
        }

        /// <summary>
        /// When the count reaches PageDataMax, it wraps to 0 and the page advances. With
        /// PageDataMax 20, the 20th call leaves DataCount 0 and PageCount 1.
        /// </summary>
        public void AddDataCount()
        {
            DataCount++;
            if(DataCount == PageDataMax) {AddPageCount();}
        }

        public  void AddPageCount()
        {
            DataCount = 0;
            PageCount++;
        }

        /// <summary>
        /// Header rows ignore DataCount and add only the page offset. For example, Col "C", Row 50,
        /// pos.Row 3 and PageCount 2 give "C103". An empty column gives "".
        /// </summary>
        public string GetHeaderValuePos(XlsPos pos)
        {
           if(pos.Col == ""){return "";}
           return pos.Col + (PageCount*Row + pos.Row).ToString();
        }
         
        /// <summary>
        /// For example, Row 50, PageCount 1, pos.Row 12, DataDest 2 and DataCount 5 give row 50 +
        /// 12 + 10 = 72, so the address is "C72".
        /// </summary>
        public string GetValuePos(XlsPos pos)
        {
            if (pos.Col == "") { return ""; }
            return pos.Col + (PageCount * Row + pos.Row + DataDest * DataCount).ToString();
        }

        /// <summary>
        /// 文字列の出力
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string Value(XlsPos pos, string value)
        {
        	// Empty strings are skipped as well as empty columns, so the cell keeps whatever the
        	// template held. The numeric overload below has no such check and writes 0.
        	if(pos.Col == "" || value == ""){return value;}
			xlsCreator.Cell(pos.Col + (PageCount*Row + pos.Row + DataDest*DataCount).ToString()).Value	= value;
            return value;
        }

        /// <summary>
        /// 数値型の出力
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public double Value(XlsPos pos, double value)
        {
            if(pos.Col == ""){return value;}
			xlsCreator.Cell(pos.Col + (PageCount*Row + pos.Row + DataDest*DataCount).ToString()).Value	= value;
            return value;
        }

        /// <summary>
        /// 文字列の出力
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public double ValueEx(XlsPos pos, double value)
        {
            if(pos.Col == ""){return value;}

            // Whole numbers are written as numbers. Fractional values are converted to single
            // precision, turned into text and prefixed with an apostrophe; for example, 2.5 is
            // written as "'2.5". Either way the original double is returned.
            if (value - Math.Floor(value) == 0)
            	xlsCreator.Cell(pos.Col + (PageCount*Row + pos.Row + DataDest*DataCount).ToString()).Value = value;
            else
				xlsCreator.Cell(pos.Col + (PageCount*Row + pos.Row + DataDest*DataCount).ToString()).Value = "'" + Convert.ToSingle(value);
            return value;
        }


        /// <summary>
        /// 文字列の出力
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string HeaderValue(XlsPos pos, string value)
        {
            // Uses the header address (page offset only) and, unlike Value, writes empty strings
            // too.
            if(pos.Col == ""){return value;}
			xlsCreator.Cell(pos.Col + (PageCount*Row + pos.Row).ToString()).Value	= value;
            return value;
        }

        /// <summary>
        /// 数値型の出力
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public void HeaderValue(XlsPos pos, double value)
        {
            // Numeric header write, addressed the same way as the string version; it returns
            // nothing.
            if(pos.Col == ""){return ;}
			xlsCreator.Cell(pos.Col + (PageCount*Row + pos.Row).ToString()).Value	= value;
        }

        /// <summary>
        /// 行データを追加する
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        public void LineAdd(XlsPos[] pos, string[] value)
        {
            // Every pair is written at the current record, because DataCount changes only once
            // after the loop. The value array must be at least as long as pos.
            for(int i=0; i<pos.Length; i++)
            {
                Value(pos[i], value[i]);
            }
            AddDataCount();
        }

        public void LineAdd(XlsPos[] pos, double[] value)
        {
            // Same as the string array version, writing numbers at the current record and then
            // advancing once.
            for(int i=0; i<pos.Length; i++)
            {
                Value(pos[i], value[i]);
            }
            AddDataCount();
        }
        public void LineAdd(List<XlsPos> pos, List<string> value)
        {
            // List form of the same record write; value must have at least pos.Count items.
            for(int i=0; i<pos.Count; i++)
            {
                Value(pos[i], value[i]);
            }
            AddDataCount();
        }

        public void LineAdd(XlsPos pos, string value)
        {
            // A one-field record: it writes the cell and then advances to the next record.
            Value(pos, value);
            AddDataCount();
        }

        public void LineAdd(XlsPos pos, double value)
        {
            Value(pos, value);
            AddDataCount();
        }

        public void LineAdd(XlsPos pos1, string value1, XlsPos pos2, string value2, XlsPos pos3, double value3)
        {
            // All three fields land on the same record before the count advances.
            Value(pos1, value1);
            Value(pos2, value2);
            Value(pos3, value3);
            AddDataCount();
        }

        public void LineAdd(XlsPos pos1, string value1, XlsPos pos2, string value2, XlsPos pos3, double value3, XlsPos pos4, double value4)
        {
            // Four-field form: two strings and two numbers on one record, then one advance.
            Value(pos1, value1);
            Value(pos2, value2);
            Value(pos3, value3);
            Value(pos4, value4);
            AddDataCount();
        }

        /// <summary>
        /// ヘッダを含めたページ複写
        /// </summary>
        /// <param name="PageNum"></param>
        public void SetPages(int PageNum)
        {
        	// Page block 0, A1 through Col and Row, is the template. Page p occupies rows p*Row+1
        	// to p*Row+Row. For example, Row 50, Col "H" and PageNum 3 copy the template to
        	// A51:H100 and A101:H150. A PageNum of 1 or less copies nothing.
        	string pos1 = "A1:" + Col + Row.ToString();
        	string pos2;
            for(int page=1; page<PageNum; page++)
            {
                pos2 = "A" + Convert.ToString(page*Row+1) + ":" + Col + Convert.ToString(page*Row+Row);
                xlsCreator.Cell(pos1).Copy(pos2);

                // Sets a page break at the first row of every Break-th page: Break 1 breaks before
                // each copied page, and Break 2 before pages 2, 4 and so on. A Break of 0 would
                // divide by zero.
                if(page % Break == 0)
                {
                    xlsCreator.Cell("A" + Convert.ToString(page*Row+1)).Break = true;
                }
            }
        }

    }
    public static class SMath
    {
        /// 数値チェック(Visual Basic:IsNumeric)
        public static bool IsNumeric(string target)
        {
            double result;
            // NumberStyles.Any with the current culture accepts signs, currency symbols,
            // parentheses, group separators and exponents, so "1,234" and "1E3" count as numeric.
            // A null string returns false.
            return double.TryParse(target, NumberStyles.Any, null, out result);
        }

        /// 数値チェック(Visual Basic:IsNumeric)
        public static bool IsNumeric(object target)
        {
            // A null target throws here, because ToString is called before parsing.
            return IsNumeric(target.ToString());
        }

        /// <summary>
        /// 四捨五入、繰り上げ、繰り下げ
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="RoundType">丸める方向</param>
        /// <param name="digits">小数点位置</param>
        /// <returns></returns>
        public static double Rounds(double value, int RoundType, int digits)
        {
            // Unknown type codes return 0, not the input; only code 99 passes the value through
            // unchanged.
            if(RoundType == 1) { return ToHalfAdjust(value, digits); }     // 四捨五入
            if(RoundType == 2) { return ToRoundUp(value, digits); }        // 繰り上げ
            if(RoundType == 3) { return ToRoundDown(value, digits); }      // 繰り下げ
            if(RoundType == 4) { return ToValidDown(value, digits); }       // 有効桁数によって繰り下げ
            if(RoundType == 99) { return value; } 
            return 0;
        }

        /// <summary>
        /// 端数処理した数値と元との差を返す
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="RoundType">丸める方向</param>
        /// <param name="digits">小数点位置</param>
        /// <returns></returns>
        public static double RoundsMargin(double value, int RoundType, int digits)
        {
            // Signs differ by branch: type 1 is original minus rounded, types 2 to 4 are rounded
            // minus original.
            if(RoundType == 1) { return (value - ToHalfAdjust(value, digits)); }     // 四捨五入
            // For example, 1.21 rounded up at 1 digit gives 1.3, so the margin is about 0.09. Type
            // 3 would give 1.2 - 1.21, about -0.01.
            if(RoundType == 2) { return (ToRoundUp(value, digits) - value); }        // 繰り上げ
            if(RoundType == 3) { return -(value - ToRoundDown(value, digits)); }      // 繰り下げ
            if(RoundType == 4) { return ToValidDown(value, digits) - value; }       // 有効桁数によって繰り下げ
            return 0;
        }


        /// <summary>
        /// 四捨五入
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="digits">小数点位置</param>
        /// <returns></returns>
        public static double ToHalfAdjust(double value, int digits)
        {
            // The scaled value is handled in decimal so that binary error in value * 10^digits
            // cannot push a half down. Halves round away from zero: 2.345 at 2 digits becomes
            // 234.5 + .5, floored to 235, giving 2.35, and -2.345 gives -2.35. A negative digits
            // value rounds to tens, hundreds and so on. Values beyond the decimal range throw
            // OverflowException.
            double _base = Math.Pow(10, digits);

            if (0 < value) return (double)(Math.Floor((decimal)value * (decimal)_base + (decimal).5) / (decimal)_base);
            return (double)(Math.Ceiling((decimal)value * (decimal)_base - (decimal).5) / (decimal)_base);
        }

        /// <summary>
        /// 繰上げ
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="digits">小数点位置</param>
        /// <returns></returns>
        public static double ToRoundUp(double value, int digits)
        {
            // Rounds away from zero at the given decimal place: 1.231 at 2 digits gives 1.24, and
            // -1.231 gives -1.24.
            double _base = Math.Pow(10, digits);

            if (0 < value) return (double)(Math.Ceiling((decimal)value * (decimal)_base) / (decimal)_base);
            return (double)(Math.Floor((decimal)value * (decimal)_base) / (decimal)_base);
        }

        /// <summary>
        /// 繰下げ
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="digits">小数点位置</param>
        /// <returns></returns>
        public static double ToRoundDown(double value, int digits)
        {
            // Rounds toward zero: 1.239 at 2 digits gives 1.23, and -1.239 gives -1.23. Zero takes
            // the Ceiling branch and stays 0.
            double _base = Math.Pow(10, digits);

            if (0 < value) return (double)(Math.Floor((decimal)value * (decimal)_base) / (decimal)_base);
            return (double)(Math.Ceiling((decimal)value * (decimal)_base) / (decimal)_base);
        }

        /// <summary>
        /// 有効桁数に基づき繰上げ
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="digits">桁数</param>
        /// <returns></returns>
        public static double ToValidUp(double value, int digits)
        {
            // Scales so that digits significant figures sit left of the point, then applies
            // Ceiling. For 12345 with 2 digits, (int)Log10 is 4, so dig is -3 and 12.345 is raised
            // to 13, giving 13000. Ceiling moves toward positive infinity, so -12345 gives -12000.
            if(value == 0) return value;
            int dig       = digits - 1 - (int)Math.Log10(Math.Abs(value));
            double _base  = Math.Pow(10, dig);
            return Math.Ceiling(value * _base) / _base;
        }

        /// <summary>
        /// 有効桁数に基づき出力値を繰り上げ
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="digits">桁数</param>
        /// <returns></returns>
        public static double ToValidUpS(double value, int digits)
        {
            // First truncates to one extra significant digit, then raises to digits figures, so
            // anything beyond that extra digit cannot cause a raise. With 2 digits, 12000.4 floors
            // to 12000 and stays 12000, whereas ToValidUp would give 13000.
            if(value == 0) return value;
            int dig       = digits - (int)Math.Log10(Math.Abs(value));
            double _base  = Math.Pow(10, dig);
            double tval   = Math.Floor(value * _base) / _base;

            dig           = digits - 1 - (int)Math.Log10(Math.Abs(tval));
            _base         = Math.Pow(10, dig);
            return Math.Ceiling(tval * _base) / _base;
        }

        /// <summary>
        /// 有効桁数に基づき繰下げ
        /// </summary>
        /// <param name="value">対象値</param>
        /// <param name="digits">桁数</param>
        /// <returns></returns>
        public static double ToValidDown(double value, int digits)
        {
            // Works on the text form; digits count from the first non-zero one, and an exponent
            // (1.2345E-05) is kept as it is. Example: 12345 with 2 digits gives 12000; -12345
            // gives -12000; 0.012345 gives 0.012.
            char[] str  = value.ToString().ToCharArray();
            int count   = 0;
            for(int i=0; i<str.Length; i++)
            {
                if(str[i] == 'E') break;
                if(!char.IsDigit(str[i])) continue;
                if(count > 0 || str[i] != '0') count++;
                if(count > digits)
                    str[i] = '0';
            }
            return Convert.ToDouble(new string(str));
        }
        
        /// <summary>
        /// 特殊丸め処理１
        /// </summary>
        /// <param name="value">対象値</param>
        /// <returns></returns>
        public static double ToRoundSupplies(double value)
        {
            // Picks the decimal places from the magnitude and truncates toward zero. Below 100 it
            // keeps 2 places (56.789 becomes 56.78), from 100 to below 1000 it keeps 1 (123.456
            // becomes 123.4), and from 1000 it keeps none. For zero or negative input, Log10 gives
            // -Infinity or NaN, both comparisons fail, and 2 places are used.
            double log = Math.Log10(value);
            int digits = 2;

            if(log >= 3) { digits = 0; }
            else if(log >= 2) { digits = 1; }

            return ToRoundDown(value, digits);
        }


    }

    public static class SRegistry
    {
        public static int GetValueInt(RegistryKey rKey, string name)
        {
            // A missing value reads as null, which Convert.ToInt32 turns into 0.
            return Convert.ToInt32(rKey.GetValue(name));
        }
        public static int GetValueInt(RegistryKey rKey, string name, int def)
        {
            int ret = def;
            try
            {
                // GetValueKind throws when the value does not exist, so a missing name keeps def.
                // Any conversion failure is also caught and leaves def.
                rKey.GetValueKind(name);
                ret = Convert.ToInt32(rKey.GetValue(name));
            }
            catch(Exception)
            {
            }
            return ret;
        }

        public static double GetValueDouble(RegistryKey rKey, string name)
        {
            // A missing value reads as null and converts to 0.
            return Convert.ToDouble(rKey.GetValue(name));
        }
        public static double GetValueDouble(RegistryKey rKey, string name, double def)
        {
            double ret = def;
            try
            {
                // Same existence probe as the int version; a missing value or a failed conversion
                // keeps def.
                rKey.GetValueKind(name);
                ret = Convert.ToDouble(rKey.GetValue(name));
        	}
        	catch(Exception)
        	{
        	}
            return ret;
        }

        public static bool GetValueBool(RegistryKey rKey, string name)
        {
			// Only the exact text "False" is false, so a missing value (null) reads as true. A
			// value stored as a non-string kind makes the cast throw.
			string val = (string)rKey.GetValue(name);

			if(val == "False")	return false;
			return true;
        }
        public static bool GetValueBool(RegistryKey rKey, string name, bool def)
        {
        	string val = (string)rKey.GetValue(name);

			// Only the exact texts "False" and "True" are recognised; null or any other text
			// returns def.
			if(val == "False")	return false;
			if(val == "True")	return true;
        	return def;
        }

        public static string GetValueStr(RegistryKey rKey, string name)
        {
			string val = (string)rKey.GetValue(name);
			// Null (a missing value) and an empty string both come back as "".
			if(val == null || val == "")	{ return ""; }
			
        	return val;
        }
        public static string GetValueStr(RegistryKey rKey, string name, string def)
        {
        	string val = GetValueStr(rKey, name);
        	// A stored empty string is also replaced by def, not only a missing value.
        	if(val == "")	val = def;
        	return val;
        }
    }
    public class Program
    {
        public static bool PrevInstance()
        {
            // Matches other processes by name only, so any running program with the same process
            // name counts. The current process is included in the list, which is why the test is
            // "more than one".
            string curProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            if(System.Diagnostics.Process.GetProcessesByName(curProcessName).Length > 1)
            {
                //二重起動の場合は起動しない
                return true;
            }
            return false;
        }
    }
    
    /// <summary>
    /// Wraps an Excel application started when the object is constructed. Call Open first, then a
    /// SheetNo overload to pick the worksheet, before using the indexers.
    /// </summary>
    public class ExcelObject
    {
    	public Excel.Application App;
		private Excel.Sheets	Sheets;
		private Excel.Worksheet Worksheet;
		
    	public ExcelObject()
    	{
    		App = new Excel.ApplicationClass();
    	}
    	
        public bool Open(String Filename)
        {
            App.Workbooks.Open(Filename,
                System.Type.Missing, System.Type.Missing,
                System.Type.Missing, System.Type.Missing,
                System.Type.Missing, System.Type.Missing,
                System.Type.Missing, System.Type.Missing,
                System.Type.Missing, System.Type.Missing,
                System.Type.Missing, System.Type.Missing);
            // Takes the sheets of the last workbook in the collection, which is treated as the one
            // just opened.
            Sheets           = App.Workbooks[App.Workbooks.Count].Sheets; 

            return true;
        }

        
        public void Close(bool aaa)
        {
			// The active workbook is saved before it closes and Excel quits, whatever the argument
			// is.
			App.ActiveWorkbook.Save();
			App.ActiveWorkbook.Close(
				System.Type.Missing,
				System.Type.Missing,
				System.Type.Missing);
				
			App.Quit();
        }

        //指定したシートを選択
        public void SheetNo(int No)
        {
            // No is zero-based, while the Sheets collection is one-based, hence No + 1.
            Worksheet    = (Excel.Worksheet)Sheets[No + 1];
        }

        public void SheetNo(string name)
        {
            // The sheet name must match exactly. If nothing matches, the previously selected
            // worksheet stays in place.
            for(int i=1; i<=Sheets.Count; i++)
            {
                if(((Excel.Worksheet)Sheets[i]).Name == name)
                {
                    Worksheet    = (Excel.Worksheet)Sheets[i];
                    return;
                }
            }
        }

        public Excel.Range this[int Row, int Col]
        {
			get
			{
				return (Excel.Range)Worksheet.Cells[Row, Col];
			}
		}

        public Excel.Range this[string cell]
        {
			get
			{
                int col, row;
                // One uppercase column letter when the second character is a digit, otherwise two.
                // "C7" gives column 3, row 7; "AB12" gives 1 * 26 + 2 = 28, row 12. The letters
                // must be uppercase because 'A' is 65.
                if(SMath.IsNumeric(cell[1].ToString()) == true)
                {
                    col = cell[0] - 64;
                    row = Convert.ToInt32(cell.Substring(1));
                }
                else
                {
                    col = (cell[0] - 64) * 26 + (cell[1] - 64);
                    row = Convert.ToInt32(cell.Substring(2));
                }
 
                return (Excel.Range)Worksheet.Cells[row, col];
        	}
        }
        
        public string GetPos(int row, int col)
        {
            // The reverse of the string indexer, computed on a zero-based column. GetPos(5, 3)
            // gives st 2 and ed 0, which is "C5"; GetPos(5, 28) gives st 1 and ed 1, which is
            // "AB5".
            col--;

            int st     = col % 26;
            int ed     = col / 26;

            if(ed == 0) return Convert.ToString((char)('A' + st)) + Convert.ToString(row);
            return Convert.ToString((char)('A' + ed - 1)) + Convert.ToString((char)('A' + st)) + Convert.ToString(row);
        }
    }
    
}
