/*
 * Fills the company database with the classification and system rows that the tests expect, builds
 * Examination items from their keys and amounts, and saves comparison tables from the template to
 * temporary files. Parallel test runs are turned off for the assembly because the tests share
 * these database rows and the shared UserTab.LastPath.
 */
using System.Configuration;
using System.IO;
using MelteNo.Data;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MelteNo.Tests
{
    /// <summary>
    /// テストが会社DBに入れる行と、テンプレートから作る比較表
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// 分類 1 塗装・2 床版・3 支承（番号の逆順に入れる）と系統を入れる。部分塗替えは全面塗替えと重複する。
        /// </summary>
        public static void ResetDatabase()
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["会社DB"].ConnectionString))
            {
                cn.Open();
                // Both tables are emptied first, so every test starts with exactly the rows below.
                Execute(cn, "DELETE FROM LCC_分類; DELETE FROM LCC_系統");
                Execute(cn, "INSERT INTO LCC_分類 VALUES (@p0, @p1), (@p2, @p3), (@p4, @p5)", 3, "支承", 2, "床版", 1, "塗装");
                // Only 部分塗替え has a non-zero last column (1). LccRuleTests reads this row as the
                // one overlap, with 1 as its non-overlapping system.
                Execute(cn, "INSERT INTO LCC_系統 VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                    1, 1, "全面塗替え", 0, 1, 2, "部分塗替え", 1, 2, 1, "床版補修", 0);
            }
        }

        private static void Execute(NpgsqlConnection cn, string sql, params object[] values)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, cn))
            {
                // The names p0, p1 and so on match the @p placeholders by position in values.
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        public static Examination Item(string 基準, string 分類, string 環境, string 系統, double 数量, double 単価, double LC)
        {
            Examination item = new Examination(基準, 分類, 環境, 系統);
            item.数量 = 数量;
            item.単価 = 単価;
            item.LC = LC;
            return item;
        }

        /// <summary>
        /// 基準 LCC研究委員会・都市部で、ケース c（初期費用 1000c、床版補修 2千円/30年、全面塗替え 3千円/10年）を
        /// cases 個持つ比較表をテンプレートから作り、保存したファイル名を返す。99年のLCCは 1000c + 33。
        /// </summary>
        public static string SaveComparison(int cases)
        {
            LccData lcc = new LccData(UserTab.TemplateFileName, "1.0");
            lcc.比較表名称 = "橋梁";
            lcc.環境条件 = e環境条件.都市部;
            for (int c = 1; c <= cases; c++)
            {
                Plan plan = new Plan(null);
                plan.設計書番号 = "D" + c;
                plan.名称 = "案" + c;
                plan.初期費用 = 1000 * c;
                plan.構造仕様[0].項目名 = "形式";
                plan.構造仕様[0].仕様 = "鋼橋" + c;
                plan.検討項目.Add(Item("0", "2", "1", "1", 1, 2000, 30));
                plan.検討項目.Add(Item("0", "1", "1", "1", 2, 1500, 10));
                lcc.Items.Add(plan);
            }
            // GetTempFileName creates an empty file, which SaveAs then overwrites.
            string fileName = Path.GetTempFileName();
            lcc.SaveAs(fileName);
            return fileName;
        }
    }
}
