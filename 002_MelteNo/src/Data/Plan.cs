/*
 * Models one design case: number, name, initial cost, print flag, structural specification rows
 * and cost items. A plan is either created blank or read from a 設計書 node, and CreateXMLNode writes
 * the same structure back. The Calc overloads call ExaminationList.Calc with the overlap list held
 * by the plan; the ClassList overloads add 初期費用, while the single-class overloads return item
 * costs alone. CompareTo lets a reloaded file be checked against the in-memory data field by
 * field.
 */
using System;
using System.Xml;

namespace MelteNo.Data
{
    public class Plan : IComparable
    {
        #region フィールド
        // 設計書番号
        public string 設計書番号;
        // 設計書名称
        public string 名称;
        // 初期費用
        public double 初期費用;
        // 出力設定
        public bool 出力;
        // 構造仕様
        public SpecificationList 構造仕様;
        // 検討項目
        public ExaminationList 検討項目;
        // 重複検討項目リスト
        public OverlapExaminationList OverlapList;
        #endregion

        #region メソッド
		/// <summary>
		/// コンストラクター
		/// </summary>
		public Plan(OverlapExaminationList overlapList)
        {
            this.設計書番号 = "";
            this.名称 = "";
            this.初期費用 = 0;
            this.出力 = true;

            this.構造仕様 = new SpecificationList();
            this.検討項目 = new ExaminationList();

            // A blank plan gets ten empty specification rows, which Print writes from row 5 of the
            // summary sheet.
            for (int i = 0; i < 10; i++)
            {
                this.構造仕様.Add(new Specification());
            }

            // The list is kept by reference, so plans built with the same instance share it.
            this.OverlapList = overlapList;
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="node"></param>
		public Plan(XmlNode node, string productVersion, OverlapExaminationList overlapList)
		{
            // productVersion is only passed on to the specification and item constructors.
            this.OverlapList = overlapList;

            this.設計書番号 = Dorbebex.Tools.Xml.GetValueString(node, "設計書番号");
            this.名称 = Dorbebex.Tools.Xml.GetValueString(node, "名称");
            this.初期費用 = Dorbebex.Tools.Xml.GetValueDouble(node, "初期費用");
            this.出力 = Dorbebex.Tools.Xml.GetValueBool(node, "出力");

            this.構造仕様 = new SpecificationList();
            // Only 仕様 elements under 構造仕様 are read, so the row count follows the file rather than
            // the ten rows of a blank plan.
            XmlNodeList node2 = node.SelectNodes("構造仕様/仕様");
            for (int j = 0; j < node2.Count; j++)
            {
                Specification t = new Specification(node2[j], productVersion);
                this.構造仕様.Add(t);
            }

            this.検討項目 = new ExaminationList();
            // Items keep file order here; Print sorts them in place before output.
            XmlNodeList node3 =node.SelectNodes("検討項目/項目");
            for (int j = 0; j < node3.Count; j++)
            {
                Examination t = new Examination(node3[j], productVersion);
                this.検討項目.Add(t);
            }
        }

        /// <summary>
        /// 指定した年度までの費用を試算する
        /// </summary>
        /// <param name="ClassList">分類一覧</param>
        /// <param name="year">供用開始からの年数</param>
        /// <returns></returns>
        public double Calc(e基準 基準, e環境条件 環境, ClassificationList ClassList, double year)
        {
            // Enums become their integer text, e.g. the value 2 becomes "2", because Examination
            // stores 基準 and 環境 as strings.
            return Calc(((int)基準).ToString(), ((int)環境).ToString(), ClassList, year);
        }

        public double Calc(string 基準, string 環境, ClassificationList ClassList, double year)
        {
            double TotalCost = 0;

            // One ExaminationList.Calc call is made per class ID in ClassList; an empty ClassList
            // returns 初期費用 alone.
            for (int i = 0; i < ClassList.Count; i++)
            {
                TotalCost += 検討項目.Calc(基準, 環境, ClassList[i].ID, year, OverlapList);
            }
            return 初期費用 + TotalCost;
        }

        /// <summary>
        /// 指定した年度までの費用を試算する（分類指定）
        /// </summary>
        /// <param name="基準"></param>
        /// <param name="環境"></param>
        /// <param name="分類"></param>
        /// <param name="year">供用開始からの年数</param>
        /// <returns></returns>
        public double Calc(e基準 基準, e環境条件 環境, string 分類, double year)
        {
            return Calc(((int)基準).ToString(), ((int)環境).ToString(), 分類, year);
        }

        /// <summary>
        /// Unlike the ClassList overload, this returns only the item costs for one class, without
        /// 初期費用.
        /// </summary>
        public double Calc(string 基準, string 環境, string 分類, double year)
        {
            return 検討項目.Calc(基準, 環境, 分類, year, OverlapList);
        }

        public XmlNode CreateXMLNode(LccData ld)
        {
            XmlElement element = ld.CreateElement("設計書");

            element.AppendChild(ld.CreateElement("設計書番号", this.設計書番号));
            element.AppendChild(ld.CreateElement("名称", this.名称));
            element.AppendChild(ld.CreateElement("初期費用", this.初期費用.ToString()));
            // bool.ToString writes "True" or "False".
            element.AppendChild(ld.CreateElement("出力", this.出力.ToString()));

            XmlElement element2 = ld.CreateElement("構造仕様");
            for (int i = 0; i < this.構造仕様.Count; i++)
            {
                element2.AppendChild(this.構造仕様[i].CreateXMLNode(ld));
            }
            element.AppendChild(element2);

            XmlElement element3 = ld.CreateElement("検討項目");
            for (int i = 0; i < this.検討項目.Count; i++)
            {
                element3.AppendChild(this.検討項目[i].CreateXMLNode(ld));
            }
            element.AppendChild(element3);

            return element;
        }

		/// <summary>
		/// 設計書番号、名称、初期費用、構造仕様、検討項目、出力の順で比較する。
		/// </summary>
		public int CompareTo(object obj)
        {
            Plan pl = (Plan)obj;
            int s = 0;

            s = this.設計書番号.CompareTo(pl.設計書番号);
            if (s != 0) return s;

            s = this.名称.CompareTo(pl.名称);
            if (s != 0) return s;

            if (this.初期費用 > pl.初期費用)
                return 1;
            else if (this.初期費用 < pl.初期費用)
                return -1;

            s = this.構造仕様.CompareTo(pl.構造仕様);
            if (s != 0) return s;

            s = this.検討項目.CompareTo(pl.検討項目);
            if (s != 0) return s;

            // When every other field is equal, a printed plan ranks after one that is not printed.
            if (this.出力 && !pl.出力)
                return 1;
            else if (!this.出力 && pl.出力)
                return -1;

            return 0;
        }
        #endregion

    }
}
