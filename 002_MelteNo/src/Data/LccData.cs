/*
 * Represents one comparison file as an XmlDocument whose root element LCC1 holds header fields and
 * one 設計書 element per plan. Load(fileName, overlapList) reads the header fields and Items from the
 * document, and Save writes them back by rebuilding LCC1's children each time. Plan, Specification
 * and Examination build their nodes through this class's CreateElement, so every node belongs to
 * this document. The template constructor stamps the product version into LCC1's first attribute,
 * and CompareTo(filename, ...) reports whether a file on disk holds the same data.
 */
using System;
using System.Xml;

namespace MelteNo.Data
{
    public class LccData : XmlDocument, IComparable
    {
        /// <summary>
        /// Root element name; Load and Save both dereference the node found under this name, so a
        /// document without it throws NullReferenceException.
        /// </summary>
        private const string BASE_NODE_NAME = "LCC1";

        public string 比較表番号;
        public string 比較表名称;
        public e基準 基準;
        public e環境条件 環境条件;
        public PlanList Items;
        /// <summary>
        /// Path used by Save; set by the template constructor, SaveAs and Load.
        /// </summary>
        private string fileName;

		/// <summary>
		/// コンストラクター
		/// </summary>
		public LccData()
        {
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // XML.
            this.XmlResolver = null;
            this.比較表番号="";
            this.比較表名称="";
            this.基準 = e基準.LCC研究委員会;
            this.環境条件 = e環境条件.都市部;
            this.Items = new PlanList();
        }

		/// <summary>
		/// コンストラクター
		/// </summary>
		public LccData(string templateFileName, string productVersion)
            : this()
		{
            fileName = templateFileName;
            // Only the raw document is loaded here. The header fields and Items keep their
            // defaults from this() until Load(fileName, overlapList) is called.
            this.Load(this.FileName);

            // Overwrites the first attribute of LCC1, whatever its name, with productVersion; a
            // root with no attributes is left as it is.
            if (this.SelectSingleNode(BASE_NODE_NAME).Attributes.Count > 0)
                this.SelectSingleNode(BASE_NODE_NAME).Attributes[0].InnerText = productVersion;
        }

        /// <summary>
        /// ファイルに保存する
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveAs(string fileName)
        {
            // Switches the target path before saving, so later Save calls also go to this file.
            this.fileName = fileName;
            this.Save();
        }

        public void Save()
        {
            // Clears the root's child nodes, keeping its attributes (Version), before fields are
            // written back. The file therefore must have been loaded first.
            XmlNode node = this.SelectSingleNode(BASE_NODE_NAME);
            while (node.HasChildNodes) node.RemoveChild(node.FirstChild);

            node.AppendChild(CreateElement("比較表番号", this.比較表番号));
            node.AppendChild(CreateElement("比較表名称", this.比較表名称));
            // Enums are stored as their integer values, the form Load casts back from GetValueInt.
            node.AppendChild(CreateElement("基準", Convert.ToInt32(this.基準).ToString()));
            node.AppendChild(CreateElement("環境条件", Convert.ToInt32(this.環境条件).ToString()));

            // Plans are appended in list order, after the four header elements.
            for (int i = 0; i < this.Items.Count; i++)
            {
                node.AppendChild(this.Items[i].CreateXMLNode(this));
            }

            this.Save(this.FileName);
        }

		/// <summary>
		/// 指定したファイルをロードする。
		/// </summary>
		/// <param name="fileName">ファイル名を含めたパス</param>
        /// <param name="overlapList">除外要素一覧インスタンス</param>
        /// <returns>成功で「true」を返す</returns>
        public bool Load(string fileName, OverlapExaminationList overlapList)
        {
            //ファイル名をメンバに保持する
            this.fileName = fileName;

            // Calls XmlDocument.Load; read or parse errors propagate as exceptions, so this method
            // only ever returns true.
            this.Load(this.FileName);
            XmlNode baseNode = this.SelectSingleNode(BASE_NODE_NAME);

            比較表番号 = Dorbebex.Tools.Xml.GetValueString(baseNode, "比較表番号");
            比較表名称 = Dorbebex.Tools.Xml.GetValueString(baseNode, "比較表名称");
            基準 = (e基準)Dorbebex.Tools.Xml.GetValueInt(baseNode, "基準");
            環境条件 = (e環境条件)Dorbebex.Tools.Xml.GetValueInt(baseNode, "環境条件");

            // Each 設計書 child becomes a Plan that shares overlapList and is appended to Items,
            // which starts empty on a new instance.
            XmlNodeList nodes = baseNode.SelectNodes("設計書");
            for (int i = 0; i < nodes.Count; i++)
            {
                Plan li = new Plan(nodes[i], "", overlapList);
                this.Items.Add(li);
            }
            return true;
        }

        public XmlElement CreateElement(string name, string value)
        {
            XmlElement element = base.CreateElement(name);
            // An empty value gives an element with no text child, e.g. CreateElement("名称", "")
            // produces an empty 名称 element.
            if (value != "")
            {
                element.AppendChild(this.CreateTextNode(value));
            }
            return element;
        }

        public XmlAttribute CreateAttribute(string name, string value)
        {
            XmlAttribute attribute = base.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// ファイルの比較結果
        /// </summary>
        /// <param name="filename">比較するファイル名</param>
        /// <param name="productVersion">コンパイルバージョン</param>
        /// <returns>比較結果。0は一致。</returns>
        public int CompareTo(string filename, string productVersion)
        {
            // The fresh instance loads with no overlap list; Plan.CompareTo does not read
            // OverlapList, so the comparison is unaffected.
            LccData ld = new LccData();
            ld.Load(filename, null);

            return this.CompareTo(ld);
        }

        /// <summary>
        /// 比較結果 -- 比較表番号、比較表名称、基準、環境条件、設計書の順で比較する。
        /// </summary>
        public int CompareTo(object obj)
        {
            LccData ld = (LccData)obj;
            int s = 0;

            // string.CompareTo is culture-sensitive; the first non-zero field result is returned
            // as it is.
            s = 比較表番号.CompareTo(ld.比較表番号);
            if (s != 0) return s;

            s = 比較表名称.CompareTo(ld.比較表名称);
            if (s != 0) return s;

            // Enums compare by their underlying integer values.
            if (this.基準 > ld.基準)
                return 1;
            else if (this.基準 < ld.基準)
                return -1;

            if (this.環境条件 > ld.環境条件)
                return 1;
            else if (this.環境条件 < ld.環境条件)
                return -1;

            // PlanList compares counts first, then compares plans pairwise.
            s = Items.CompareTo(ld.Items);

            return s;
        }
    }
}
