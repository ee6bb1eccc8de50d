/*
 * Keeps Examination items and answers queries over them keyed by 基準, 環境, 分類 and 系統: first-match
 * lookups, counts, the largest LC and cost totals. Calc sums each matching item's Calc(year) and
 * subtracts CalcOverlap, which finds each item's partner in this list through an
 * OverlapExaminationList and prices the partner with the item's LC. CompareTo orders lists by
 * length, then element by element.
 */
using System;
using System.Collections.Generic;

namespace MelteNo.Data
{
    /// <summary>
    /// Examinationクラスのコレクションクラス
    /// </summary>
    public class ExaminationList : List<Examination>, IComparable
    {
        /// <summary>
        /// 複製を返す
        /// </summary>
        public new ExaminationList Clone()
        {
            ExaminationList clone = new ExaminationList();
            // Adds each element's Clone() result rather than the element itself, keeping the same
            // order.
            for (int i = 0; i < this.Count; i++) clone.Add(this[i].Clone());
            return clone;
        }
        /// <summary>
        /// 値と一致する要素を検索し、見つかった場合は見つかった最初の要素を返し、見つからなかった場合はNothingを返す
        /// </summary>
        /// <param name="value">検索する値</param>
        /// <returns></returns>
        public Examination Find(Examination value)
        {
            // Delegates to the four-key overload, so 基準, 分類, 環境 and 系統 of value all take part in
            // the match; value must not be null.
            return Find(value.基準, value.分類, value.環境, value.系統);
        }

        /// <summary>
        /// 値が一致する要素を検索し、見つかった場合は見つかった最初の要素を返し、見つからなかった場合はnullを返します
        /// </summary>
        /// <param name="基準">基準</param>
        /// <param name="分類">分類</param>
        /// <param name="環境">環境</param>
        public Examination Find(string 基準, string 分類, string 環境)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Equal(基準,分類, 環境)) return this[i];
            }
            return null;
        }
        public Examination Find(string 基準, string 分類, string 環境, string 系統)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Equal(基準, 分類, 環境, 系統)) return this[i];
            }
            return null;
        }

        /// <summary>
        /// 項目数を返す
        /// </summary>
        /// <param name="基準">基準</param>
        /// <param name="環境">環境</param>
        public int GetCount(e基準 基準, e環境条件 環境)
        {
            // Enum values become their integer text, so a 基準 whose value is 2 is matched as "2";
            // stored fields must hold that form to be counted.
            return GetCount(((int)基準).ToString(), ((int)環境).ToString());
        }
        public int GetCount(string 基準, string 環境)
        {
            int cnt = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].基準 == 基準 && this[i].環境 == 環境) cnt++;
            }
            return cnt;
        }

        public double GetMaxYear(string 基準, string 環境)
        {
            // Starting at 0 means the result is 0 when no item matches, or when every matching LC
            // is 0 or below.
            double Max = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].基準 == 基準 && this[i].環境 == 環境) Max = this[i].LC > Max ? this[i].LC : Max;
            }
            return Max;
        }
        /// <summary>
        /// コストを計算する
        /// </summary>
        /// <param name="基準">基準</param>
        /// <param name="環境">環境</param>
        /// <param name="year">年数</param>
        /// <param name="OverlapList">重複系統リスト</param>
        /// <returns></returns>
        public double Calc(string 基準, string 環境, double year, OverlapExaminationList OverlapList)
        {
            return Calc(基準,環境,"",year,OverlapList);
        }

        public double Calc(string 基準,string 環境,string 分類,double year,OverlapExaminationList OverlapList)
        {
            double cost = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].基準 == 基準 && this[i].環境 == 環境) 
                {
                    // An empty 分類 matches every category; otherwise only items of that exact
                    // category are summed.
                    if (this[i].分類 == 分類 || 分類 == "")
                    {
                        cost += this[i].Calc(year);
                    }
                }
            }

            // The overlap uses the same filters, so both loops see the same items; items costing
            // 10 and 6 with an overlap of 4 give 12.
            double overlap = CalcOverlap(基準, 環境, 分類, year, OverlapList);
            return cost - overlap;
        }

        public double CalcOverlap(string 基準, string 環境, string 分類, double year, OverlapExaminationList OverlapList)
        {
            double cost = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].基準 == 基準 && this[i].環境 == 環境)
                {
                    if (this[i].分類 == 分類 || 分類 == "")
                    {
                        // Empty 基準 and 環境 match how OverlapExaminationList stores its rows; a hit
                        // names in 非重複系統 the 系統 of the partner, which is then searched in this
                        // list, not in OverlapList.
                        Examination ComparisonPointer = OverlapList.Find("", this[i].分類, "", this[i].系統);
                        if (ComparisonPointer != null)
                        {
                            Examination ComparisonExamination = this.Find(基準, this[i].分類, 環境, ComparisonPointer.非重複系統);
                            if (ComparisonExamination != null)
                            {
                                double LC = ComparisonExamination.LC;
                                // The partner's LC is swapped for the current item's LC only for
                                // this Calc call and then restored, so later iterations, lookups
                                // and callers see the stored value.
                                ComparisonExamination.LC = this[i].LC;
                                cost += ComparisonExamination.Calc(year);
                                ComparisonExamination.LC = LC;
                            }
                        }
                    }
                }
            }
            return cost;
        }

        //大小比較を行うメソッド
        public int CompareTo(object obj)
        {
            ExaminationList comparison = (ExaminationList)obj;
            // A longer list is greater whatever its content: 3 items against 2 gives 1.
            if (this.Count > comparison.Count) return 1;
            if (this.Count < comparison.Count) return -1;

            int rc = 0;
            // With equal counts, the first element pair that compares unequal decides; if none
            // does, or both lists are empty, the result is 0.
            for (int i = 0; i< this.Count; i++)
            {
                rc = this[i].CompareTo(comparison[i]);
                if (rc != 0) return rc;
            }
            return rc;
        }
    }
}
