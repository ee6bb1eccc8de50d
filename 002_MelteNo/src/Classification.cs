/*
 * Loads the LCC_分類 table into a list of Classification items, one per row and in LCC分類番号 order,
 * and lets callers look up an item by its ID.
 */
using System.Collections.Generic;
using System.Text;

namespace MelteNo
{
    /// <summary>
    /// 分類コードクラス
    /// </summary>
    public class Classification
    {
        public string ID;
        public string Text;
    }

    public class ClassificationList : List<Classification>
    {
        public ClassificationList(DBConnection dbc)
        {
            OleDbDataReaderEx DR = new OleDbDataReaderEx("SELECT * FROM LCC_分類 ORDER BY LCC分類番号", dbc.cn);
            while (DR.Read())
            {
                Classification Item = new Classification();

                Item.ID = DR.GetString("LCC分類番号");
                Item.Text = DR.GetString("LCC分類名称");
                this.Add(Item);
            }
            DR.Close();
        }

        /// <summary>
        /// Scans in list order with ordinal string equality and returns the first item whose ID
        /// equals id, or null when none does, including on an empty list.
        /// </summary>
        public Classification Find(string id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == id)
                {
                    return this[i];
                }
            }
            return null;
        }
    }
}
