/*
 * Builds the table ExaminationList.CalcOverlap searches: each LCC_系統 row whose LCC非重複番号 is above 0
 * becomes an Examination with empty 基準 and 環境, carrying its 分類, 系統 and 非重複系統.
 */
using System.Text;
using MelteNo.Data;
namespace MelteNo
{
    public class OverlapExaminationList : ExaminationList
    {
        public OverlapExaminationList(DBConnection dbc)
        {
            OleDbDataReaderEx DR = new OleDbDataReaderEx("SELECT * FROM LCC_系統 WHERE LCC非重複番号 > 0 ORDER BY LCC分類番号 ", dbc.cn);

            while (DR.Read())
            {
                Examination Item = new Examination();

                Item.基準 = "";
                Item.環境 = "";
                Item.分類 = DR.GetString("LCC分類番号");
                Item.系統 = DR.GetString("LCC系統番号");
                Item.非重複系統 = DR.GetString("LCC非重複番号");

                this.Add(Item);
            }
            DR.Close();
        }
    }
}
