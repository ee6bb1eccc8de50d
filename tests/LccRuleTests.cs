/*
 * Checks the cost rules on Examination and Plan, including counting overlapping systems only once,
 * the list operations of ExaminationList, and the classification and overlap masters read from
 * rows that TestData inserts into the company database.
 */
using System.Linq;
using MelteNo.Data;
using Xunit;

namespace MelteNo.Tests
{
    /// <summary>
    /// LCC の計算、コードでの比較表の組み立て、会社DBのマスタ
    /// </summary>
    public class LccRuleTests
    {
        [Fact]
        public void 会社DBから分類と重複する系統を読む()
        {
            TestData.ResetDatabase();
            DBConnection connection = new DBConnection();

            ClassificationList classList = new ClassificationList(connection);
            // The rows are inserted as 3, 2, 1, so this asserts that ClassificationList comes back
            // in ID order.
            Assert.Equal(new[] { "1", "2", "3" }, classList.Select(c => c.ID));
            Assert.Equal("床版", classList.Find("2").Text);
            Assert.Null(classList.Find("9"));

            Examination overlap = Assert.Single(new OverlapExaminationList(connection));
            // 基準 and 環境 are empty in the single overlap row; 系統 2 has 1 as its non-overlapping
            // system.
            Assert.Equal("--1-2-1", overlap.基準 + "-" + overlap.環境 + "-" + overlap.分類 + "-" + overlap.系統 + "-" + overlap.非重複系統);
        }

        [Fact]
        public void 項目の費用は1回分の千円単位の四捨五入にLCの回数を掛ける()
        {
            Examination item = TestData.Item("0", "1", "1", "1", 1, 2500, 10);
            // Worked case: 1 × 2500 rounds to 3 thousand, and LC 10 occurs twice within 25 years,
            // giving 6. Nothing occurs before year 10, and LC 0 gives 0.
            Assert.Equal(6, item.Calc(25));
            Assert.Equal(0, item.Calc(9.9));
            Assert.Equal(0, item.Calc(0));
            item.LC = 0;
            Assert.Equal(0, item.Calc(50));
        }

        [Fact]
        public void 重複する系統の費用は一度だけ数える()
        {
            TestData.ResetDatabase();
            DBConnection connection = new DBConnection();
            ClassificationList classList = new ClassificationList(connection);
            Plan plan = new Plan(new OverlapExaminationList(connection));
            plan.初期費用 = 100;
            // 全面塗替え 10年ごと、部分塗替え 20年ごと（全面と重なる年は数えない）、床版補修 30年ごと
            plan.検討項目.Add(TestData.Item("0", "1", "1", "1", 1, 1000, 10));
            plan.検討項目.Add(TestData.Item("0", "1", "1", "2", 1, 1000, 20));
            plan.検討項目.Add(TestData.Item("0", "2", "1", "1", 1, 1000, 30));
            plan.検討項目.Add(TestData.Item("1", "2", "1", "1", 1, 1000, 5));

            // Repainting every 10 years occurs 4 times in 40 years. Partial repainting at years 20
            // and 40 falls on full-repaint years, so it adds 0.
            Assert.Equal(4, plan.Calc("0", "1", "1", 40));
            // 100 initial cost + 4 painting + 1 deck repair at year 30. The criterion "1" item is
            // left out.
            Assert.Equal(100 + 4 + 1, plan.Calc(e基準.LCC研究委員会, e環境条件.都市部, classList, 40));
            Assert.Equal(4 + 1, plan.検討項目.Calc("0", "1", 40, plan.OverlapList));
            // For this criterion only the 5-yearly item counts: 40 / 5 = 8 times, plus 100.
            Assert.Equal(100 + 8, plan.Calc(e基準.建設コンサルタンツ協会, e環境条件.都市部, classList, 40));
        }

        [Fact]
        public void コードで比較表を組み立てて並べ替える()
        {
            Plan plan = new Plan(null);
            Assert.Equal(10, plan.構造仕様.Count);
            Assert.True(plan.出力);

            ExaminationList list = plan.検討項目;
            list.Add(TestData.Item("1", "2", "0", "1", 1, 1000, 5));
            list.Add(TestData.Item("0", "1", "1", "2", 1, 1000, 30));
            list.Add(TestData.Item("0", "1", "1", "1", 1, 1000, 10));
            // Find with a full key needs all four parts to match. The three-key Find below returns
            // the first match, which is list[1].
            Assert.Same(list[2], list.Find(new Examination("0", "1", "1", "1")));
            Assert.Same(list[1], list.Find("0", "1", "1"));
            Assert.Null(list.Find("0", "1", "1", "3"));
            Assert.Equal(2, list.GetCount(e基準.LCC研究委員会, e環境条件.都市部));
            // The largest LC among the items matching 基準 "0" and 環境 "1" is 30. Item 0 has 環境 "0",
            // so it answers the second query.
            Assert.Equal(30, list.GetMaxYear("0", "1"));
            Assert.Equal(5, list.GetMaxYear("1", "0"));

            ExaminationList copy = list.Clone();
            copy[0].数量 = 9;
            // Clone copies the items, so changing the copy leaves the original's 数量 at 1.
            Assert.Equal(1, list[0].数量);

            list.Sort();
            list.Reverse();
            // Sort followed by Reverse gives ascending keys, so Sort alone leaves these keys in
            // descending order.
            Assert.Equal(new[] { "0-1-1-1", "0-1-1-2", "1-0-2-1" }, list.Select(e => e.基準 + "-" + e.環境 + "-" + e.分類 + "-" + e.系統));
        }
    }
}
