/*
 * Fills an Excel workbook through XlsCreator from a loaded LccData. Each printed plan gets a
 * breakdown sheet. A summary goes on sheet 0, or on sheets 0 and 1 with a yearly LCC table on
 * sheet 2 when more than five plans are printed. CreateExcel stores its arguments in fields that
 * every private method reads, so it must run first. Case sheets come first because CreateCase
 * sorts each printed plan's items in place and fills their 系統名称, and CreateHyoushiData1 then
 * copies those prepared items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;

using System.Security.Permissions;
using MelteNo.Data;

namespace MelteNo
{
    public class Print
    {
        // 定数
        const int MAX_CASE = 10;  // 設計書 - 最大10列
        /// <summary>
        /// Rows 8 onward on a case sheet; at most 11 rows are written, counted after the
        /// 基準/環境/zero filters are applied.
        /// </summary>
        const int MAX_COST_ROW = 11;    // LCC比較表1 1年当りの単価 - 最大行数
        /// <summary>
        /// Number of classification columns, D to L, on a case sheet.
        /// </summary>
        const int MAX_COST_COL = 9;     // LCC比較表1 1年当りの単価 - 最大列数
        const int MAX_INITCOST_ROW = 9; // 初期費用 - 最大行数

        /// <summary>
        /// Set by CreateExcel; the private methods write through its currently selected SheetNo.
        /// </summary>
        private ExcelCreator.XlsCreator xlsCreator;

        /// <summary>
        /// Source data; its 基準 and 環境条件 select which items are printed and costed.
        /// </summary>
        private Data.LccData lcc;
        // 非重複を加えるので、それらのオブジェクト
        private ClassificationList ClassList;
        /// <summary>
        /// Used by CreateHyoushiData1Sub for summary totals; plan costs use each plan's own
        /// OverlapList instead.
        /// </summary>
        private OverlapExaminationList OverlapList;
        //SQLで系統名を得るために必要なオブジェクト
        private DBConnection Connection;

        /// <summary>
        /// 各基準毎のExcelファイルを作成する。
        /// </summary>
        public bool CreateExcel(ExcelCreator.XlsCreator xlsCreator, MelteNo.Data.LccData lcc, 
            ClassificationList classList, OverlapExaminationList overlapList, DBConnection connection)
        {
            this.xlsCreator = xlsCreator;
            this.lcc = lcc;
            ClassList = classList;
            OverlapList = overlapList;
            Connection = connection;

            //出力ケースが5つを超えるか
            bool blCreateHyoushi = (lcc.Items.GetPrintCount() > MAX_CASE-5);
            //ページ計算用
            int n = 0;
             // With more than five printed plans, the summary takes sheets 0 and 1 and the yearly
             // table takes sheet 2. n therefore starts at 1 and case sheets begin at sheet 3;
             // otherwise they begin at sheet 1. For example, seven printed plans go to sheets 3 to
             // 9.
             if (blCreateHyoushi)
            {
                n++;
            }
            //内訳書を作る
            int i = 0;
            foreach (MelteNo.Data.Plan plan in lcc.Items)
            {
                // i counts every plan, printed or not, so case titles follow the position in
                // Items; if only the first and third plans print, they are titled ケース1 and ケース3.
                i++;
                if (plan.出力)
                {
                    //検討項目を上下反転ソートする。

                    plan.検討項目.Sort();
                    // Examination.CompareTo ranks larger keys first, so the reverse yields
                    // ascending 基準, 環境, 分類, 系統 order. This reorders the plan's own list in memory,
                    // and a later Save writes that order out.
                    plan.検討項目.Reverse();

                    //新しいシートへ作成
                    if (blCreateHyoushi)
                    {
                        xlsCreator.SheetNo = n + 2;
                    }
                    else
                    {
                        xlsCreator.SheetNo = n + 1;
                    }
                    if (lcc.比較表名称 == null || lcc.比較表名称=="")
                        CreateCase(plan, "ケース" + Str(i));
                    else
                        CreateCase(plan, lcc.比較表名称 + ":ケース" + Str(i));
                    // The sheet name is set after CreateCase, on the sheet selected above.
                    xlsCreator.SheetName = "内訳ケース(" + Str(i) + ")";
                    n++;
                    // Stops after ten case sheets, when n reaches 10, or 11 if it started at 1.
                    if (n == MAX_CASE + (blCreateHyoushi ? 1 : 0))
                    {
                        break;
                    }
                }
            }
            //図書表を作る
            CreateHyoushi();

            return true;
        }

        /// <summary>
        /// 図書表を作成
        /// </summary>
        private void CreateHyoushi()
        {
            // Sheet 0 is the first summary page; a 基準 or 環境条件 value not listed below leaves its
            // part of the A1 text empty.
            xlsCreator.SheetNo = 0;
            string sBasesString = "";
            //基準
            switch (lcc.基準)
            {
                case e基準.LCC研究委員会:
                    sBasesString ="基準：ライフサイクルコスト研究委員会"; break;
                case e基準.建設コンサルタンツ協会:
                    sBasesString = "基準：建設コンサルタンツ協会"; break;
                case e基準.建設省土木研究所:
                    sBasesString = "基準：建設省土木研究所"; break;
                case e基準.国土交通省土木研究所:
                    sBasesString = "基準：国土交通省土木研究所"; break;
                case e基準.日本橋梁建設協会:
                    sBasesString = "基準：日本橋梁建設協会"; break;
                case e基準.日本鋼構造協会:
                    sBasesString = "基準：日本鋼構造協会"; break;
            }
            //環境条件
            switch (lcc.環境条件)
            {
                case e環境条件.山間部:
                    sBasesString += "\u3000環境条件：山間部"; break;
                case e環境条件.都市部:
                    sBasesString += "\u3000環境条件：都市部"; break;
                case e環境条件.海岸部:
                    sBasesString += "\u3000環境条件：海岸部"; break;
            }
            xlsCreator.Cell("A1").Str = sBasesString;

            int i = 0;
            //5つを超える場合は2ページに渡る
            bool blCreateHyoushi = (lcc.Items.GetPrintCount() > MAX_CASE - 5);

            //内訳出力ケースの構造仕様及び初期費用を出力
            foreach (MelteNo.Data.Plan plan in lcc.Items)
            {
                if (plan.出力)
                {
                    // The sixth printed case moves to sheet 1 and restarts the column count, so
                    // each page holds five cases.
                    if (i == MAX_CASE - 5)
                    {
                        //2ページ目に変更
                        xlsCreator.SheetNo = 1;
                        i = 0;
                    }
                    // Row labels come only from the first case on each page; later cases fill just
                    // their own column.
                    if (i == 0)
                    {
                        //構造仕様の項目名を転記
                        for (int j=0;j<plan.構造仕様.Count;j++)
                        {
                            xlsCreator.Cell("A" + Str(5 + j)).Str = plan.構造仕様[j].項目名;
                        }
                    }
                    //構造仕様の設定
                    for (int j=0; j<plan.構造仕様.Count; j++)
                    {
                        //書き込むセルを作成
                        string colName = System.Convert.ToString((char)(67 + i * 2));
                        //書き込む
                        xlsCreator.Cell(colName + Str(5 + j)).Str = plan.構造仕様[j].仕様;
                    }
                    //初期費用書き込むセルを作成
                    string s初期費用列 = System.Convert.ToString((char)(67 + i * 2));
                    //書き込む
                    xlsCreator.Cell(s初期費用列 + Str(18)).Value = plan.初期費用;
                    //ケース書き込み数を増やす
                    i++;
                    // i is reset to 0 at page two, so the loop stops once that page holds its
                    // fifth case (the tenth printed case).
                    if (xlsCreator.SheetNo == 1 && i == MAX_CASE - 5)
                    {
                        break;
                    }
                }
            }

            {
                //図書表の1ページ目に書き込めるリスト
                List<ExaminationList> all1book = CreateHyoushiData1();

                //1ページ目への書き込み
                xlsCreator.SheetNo = 0;
                //工種・種別書き込み
                for (int j = 0; j < all1book[0].Count; j++)
                {
                    //1ページ目へ作業をする
                    xlsCreator.SheetNo = 0;
                    // Rows from 19 list one line per entry in the reduced first list. A 分類 not
                    // found in ClassList leaves column A blank, and column B receives 系統名称, which
                    // CreateHyoushiData1 has set to empty text.
                    if (ClassList.Find(all1book[0][j].分類) != null)
                        xlsCreator.Cell("A" + Str(19 + j)).Str = ClassList.Find(all1book[0][j].分類).Text;
                    xlsCreator.Cell("B" + Str(19 + j)).Str = all1book[0][j].系統名称;
                    // In the two-page layout the same labels are repeated on sheet 1, and the
                    // sheet is set back to 0 before the price loop.
                    if (blCreateHyoushi)
                    {//2ページ目にも記載
                        xlsCreator.SheetNo = 1;
                        if (ClassList.Find(all1book[0][j].分類) != null)
                            xlsCreator.Cell("A" + Str(19 + j)).Str = ClassList.Find(all1book[0][j].分類).Text;
                        xlsCreator.Cell("B" + Str(19 + j)).Str = all1book[0][j].系統名称;
                        //1ページ目に戻す
                        xlsCreator.SheetNo = 0;
                    }
                    //単価書き込み
                    for (int k = 1; k < all1book.Count && k <= MAX_CASE; k++)
                    {
                        //2ページに移るか否か
                        if (k - 1 == MAX_CASE - 5)
                        {
                            //2ページ目へ作業をする
                            xlsCreator.SheetNo = 1;
                        }
                        //同分類の単価を探す。
                        Examination price = all1book[k].Find(all1book[0][j].基準, all1book[0][j].分類, all1book[0][j].環境);
                        //該当単価があったら
                        if (price != null)
                        {
                            // all1book[k] is the k-th printed plan's list, capped at ten by k <=
                            // MAX_CASE. Plans 1 to 5 fill sheet 0 in columns C to K. At k = 6 the
                            // sheet switches to 1 for the rest of this row, where (k - 6) * 2
                            // restarts at column C; the next row starts on sheet 0 again.
                            if (k - 1 < MAX_CASE - 5)
                            {
                                //1ページへ転記
                                string colName = System.Convert.ToString((char)(67 + (k - 1) * 2));
                                // This 単価 is the class total set by CreateHyoushiData1Sub, not a
                                // unit price.
                                xlsCreator.Cell(colName + Str(19 + j)).Value = price.単価;
                            }
                            else
                            {
                                //2ページへ転記
                                string colName = System.Convert.ToString((char)(67 + (k - 6) * 2));
                                xlsCreator.Cell(colName + Str(19 + j)).Value = price.単価;
                            }
                        }
                    }
                }

                // Only the two-page layout gives the yearly LCC table its own sheet 2; otherwise
                // it goes on sheet 0.
                if (blCreateHyoushi)
                {
                    //2ページが必要な場合は、3枚目のシートを使う
                    //ケース書き込み数を初期化
                    i = 0;
                    xlsCreator.SheetNo = 2;
                    foreach (MelteNo.Data.Plan plan in lcc.Items)
                    {
                        // Columns P to Y hold the ten cases that have case sheets.
                        if (plan.出力 && i < MAX_CASE)
                        {
                            //記載行数
                            int j = 0;
                            //5年毎の各年度
                            for (int year = 0; year <= 99; year += 5)
                            {
                                //LCC
                                double taxLCC = plan.Calc(lcc.基準, lcc.環境条件, ClassList, year);
                                //書き込むセルを作成
                                string colName = System.Convert.ToString((char)(80 + i));
                                //書き込む
                                xlsCreator.Cell(colName + Str(19 + j * 2)).Value = taxLCC;
                                // Each value is written to two adjacent rows, with j counting
                                // five-year steps: year 0 fills rows 19 and 20, and year 95 fills
                                // rows 57 and 58. The column is P + i, running from P to Y.
                                xlsCreator.Cell(colName + Str(19 + j * 2+1)).Value = taxLCC;
                                j++;
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    //1ページのみの場合の処理。
                    //ケース書き込み数を初期化
                    i = 0;
                    // This branch has at most five printed plans, so columns P to T suffice and i
                    // needs no cap.
                    xlsCreator.SheetNo = 0;
                    foreach (MelteNo.Data.Plan plan in lcc.Items)
                    {
                        if (plan.出力)
                        {
                            //記載行数
                            int j = 0;
                            //5年毎の各年度
                            for (int year = 0; year <= 99; year += 5)
                            {
                                //LCC
                                double taxLCC = plan.Calc(lcc.基準, lcc.環境条件, ClassList, year);
                                //書き込むセルを作成
                                string colName = System.Convert.ToString((char)(80 + i));
                                //書き込む
                                xlsCreator.Cell(colName + Str(19 + j * 2)).Value = taxLCC;
                                // Same two-row layout as the two-page table.
                                xlsCreator.Cell(colName + Str(19 + j * 2 + 1)).Value = taxLCC;
                                j++;
                            }
                            i++;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 内訳書を作成する
        /// </summary>
        private void CreateCase(Plan plan, string title)
        {
            //系統名を定義
            Set系統名称(plan);

            // Set系統名称 has just filled the names that column C shows below. The title goes in A1
            // and 初期費用 in D4.
            xlsCreator.Cell("A1").Str = title;
            xlsCreator.Cell("D4").Value = plan.初期費用;
            //------------------------------------
            //LCC比較表１の転記  
            //------------------------------------
            int j = 0;
            // Lists, from row 8 and for at most 11 rows, only items that match the file's 基準 and
            // 環境条件 and have non-zero quantity and price. j counts written rows; i counts all
            // items.
            for (int i = 0; i < plan.検討項目.Count && j < MAX_COST_ROW; i++)
            {
                if (plan.検討項目[i].基準 != ((int)lcc.基準).ToString()) continue;
                if (plan.検討項目[i].環境 != ((int)lcc.環境条件).ToString()) continue;
                if (plan.検討項目[i].数量 == 0 || plan.検討項目[i].単価 == 0) continue;

                if (ClassList.Find(plan.検討項目[i].分類) != null)
                    xlsCreator.Cell("A" + Str(8 + j)).Str = ClassList.Find(plan.検討項目[i].分類).Text;
                xlsCreator.Cell("C" + Str(8 + j)).Str = plan.検討項目[i].系統名称;
                xlsCreator.Cell("E" + Str(8 + j)).Value = plan.検討項目[i].LC.ToString();
                xlsCreator.Cell("G" + Str(8 + j)).Value = plan.検討項目[i].数量;
                xlsCreator.Cell("I" + Str(8 + j)).Value = plan.検討項目[i].単価 / 1000;
                // Column K holds the per-cycle cost as formatted text, grouped with no decimals;
                // 数量 200 and 単価 1500 give 1.5 × 200, shown as "300".
                xlsCreator.Cell("K" + Str(8 + j)).Str = ((plan.検討項目[i].単価 / 1000) * plan.検討項目[i].数量).ToString("###,###,###,###,##0");
                j++;
            }

            //------------------------------------
            //LCC比較表の転記  
            //------------------------------------
            for (int i = 0; i < ClassList.Count && i < MAX_COST_COL; i++)
            {
                // Character code 68 + i gives D for the first class through L for the ninth; row
                // 21 holds the class name.
                string colName = System.Convert.ToString((char)(68 + i));
                xlsCreator.Cell(colName + Str(21)).Str = ClassList[i].Text;
                double sumCost = 0;
                for (int j2 = 0; j2 <= 99; j2 += 5)
                {
                    //1年当たりに必要係る費用を求める
                    double cost = plan.Calc(lcc.基準, lcc.環境条件, ClassList[i].ID, j2);
                    // A year's cell at row 22 + year / 5 is written only when the class's
                    // cumulative cost has changed, and shows the rise since the last change. For
                    // example, cumulative values 0, 0, 300, 300, 600 at years 0 to 20 write 300 in
                    // row 24 and 300 in row 26.
                    if (sumCost != plan.Calc(lcc.基準, lcc.環境条件, ClassList[i].ID, j2))
                    {
                        xlsCreator.Cell(colName + Str(22 + j2 / 5)).Value = cost - sumCost;
                        sumCost = cost;
                    }
                }
            }
            //------------------------------------
            //各年度のLCC
            //------------------------------------
            for (int i = 0; i <= 99; i += 5)
            {
                //1年当たりに必要係る費用を求める
                double cost = plan.Calc(lcc.基準, lcc.環境条件, ClassList, i);
                // Column B rows 22 to 41 hold the cumulative LCC for years 0 to 95, matching the
                // class table rows.
                xlsCreator.Cell("B" + Str(22 + i / 5)).Value = cost;
                // Column P repeats each value in two rows, from P8 and P9 for year 0 up to P46 and
                // P47 for year 95.
                xlsCreator.Cell("P" + Str(8 + i / 5*2)).Value = cost;
                //P8形式とP9形式があった。その兼ね合い。
                xlsCreator.Cell("P" + Str(8 + i / 5*2+1)).Value = cost;
            }
            //LCC
            xlsCreator.Cell("B" + Str(42)).Value = plan.Calc(lcc.基準, lcc.環境条件, ClassList, 99);

        }


        //------------------------------------
        //図書表に書き込む用のリスト編集
        //------------------------------------
        /// <summary>
        /// 系統名称を定義する。
        /// </summary>
        private void Set系統名称(Plan plan)
        {
            for (int i = 0; i < plan.検討項目.Count; i++)
            {
                int classNo;
                int systemNo;
                // Both keys must parse as integers, and only the parsed numbers go into the query
                // text; otherwise no lookup is made.
                if (int.TryParse(plan.検討項目[i].分類, out classNo) && int.TryParse(plan.検討項目[i].系統, out systemNo))
                {
                    string strSql = "SELECT * FROM LCC_系統 WHERE LCC分類番号 =" + classNo.ToString() + " AND LCC系統番号=" + systemNo.ToString();
                    OleDbDataReaderEx reader = new OleDbDataReaderEx(strSql, Connection.cn);
                    // Only the first matching row is used.
                    if (reader.Read())
                    {
                        plan.検討項目[i].系統名称 = reader.GetString("LCC系統名称");

                    }
                    // Each item opens and closes its own reader on the shared connection.
                    reader.Close();
                }
                // An item keeps any name it already had when the lookup is skipped or finds
                // nothing; with no name at all it shows 未登録項目.
                if (plan.検討項目[i].系統名称 == null || plan.検討項目[i].系統名称 == "")
                {
                    plan.検討項目[i].系統名称 = "未登録項目";
                }
            }
        }


		/// <summary>
		/// 図書表の１ページ目に表示するリストを作成する。   リスト内のリストを返す。
		/// </summary>
		private List<ExaminationList> CreateHyoushiData1()
        {
            //返す値のリスト
            List<ExaminationList> rtAllList = new List<ExaminationList>();

            //何も書いていないリストを作る。全ての項目が含まれる。
            ExaminationList allEmptyList = new ExaminationList();
            // Every plan contributes, printed or not, but only with items that match the file's 基準
            // and 環境条件 and have non-zero quantity and price.
            foreach (MelteNo.Data.Plan plan in lcc.Items)
            {
                for (int i = 0; i < plan.検討項目.Count; i++)
                {
                    if (plan.検討項目[i].基準 != ((int)lcc.基準).ToString()) continue;
                    if (plan.検討項目[i].環境 != ((int)lcc.環境条件).ToString()) continue;
                    if (plan.検討項目[i].数量 == 0 || plan.検討項目[i].単価 == 0) continue;

                    // Find decides which items count as the same; the first one seen is cloned, so
                    // later edits leave the plan's own item alone.
                    Examination a=allEmptyList.Find(plan.検討項目[i]);
                    if (a == null)//リストの中にそのItemが無かったら
                    {
                        allEmptyList.Add(plan.検討項目[i].Clone());
                    }
                }
            }
            //ソートをする。
            allEmptyList.Sort();
			//上下反転させる。
			allEmptyList.Reverse();

            //図書表の1ページ目に作られるリストを先頭に加える。
            rtAllList.Add(allEmptyList);

            //内訳書に表示されたリストだけ抜き出す。
            foreach (MelteNo.Data.Plan plan in lcc.Items)
            {
                // Entry k of the result is the k-th printed plan's full item list, in case-sheet
                // order; these lists are not filtered by 基準, 環境 or zero values.
                if (plan.出力)
                {
                    //リストの配列に加える。
                    rtAllList.Add(plan.検討項目.Clone());
                }
            }

            ////---------------------------データを抜き出し、整理する。
            //図書表の1列目を作成
            ExaminationList bookData1 = CreateHyoushiData1Sub(allEmptyList, false);
            // Entry 0 is replaced by the union reduced to one item per run of equal 分類, and the
            // loop below clears its 系統名称 values to empty text.
            rtAllList.RemoveAt(0);
            rtAllList.Insert(0, bookData1);
            //名称系を消す

            foreach (var t in bookData1)
            {
                t.系統名称 = "";
            }

            //図書表の2列目以降を作成        
            for (int i = 1; i < rtAllList.Count; i++)
            {
                // Inserting at i and then removing i + 1 replaces each plan list in place with its
                // reduced, priced copy, keeping the order CreateHyoushi indexes by k.
                ExaminationList c = CreateHyoushiData1Sub(rtAllList[i], true);
                rtAllList.Insert(i, c);
                rtAllList.RemoveAt(i + 1);
            }
            return rtAllList;
        }

        /// <summary>
		/// 図書表の１ページ目に表示するリストを作成する。Sub
		/// </summary>
		private ExaminationList CreateHyoushiData1Sub(ExaminationList list, bool price)
        {
            //複製する
            ExaminationList work = list.Clone();

            // An empty list comes back as an empty copy.
            if (work.Count == 0)
                return work;

            //一つ目の項目を受け皿とし、下側の項目を見て、既知の分類だったら、その項目を消し、受け皿を一番上の項目に戻す。
            Examination top = work[0];
            // Removes an item whose 分類 equals that of the item before it, then restarts from the
            // top, so only adjacent duplicates collapse and the first of each run stays. 分類 1, 1,
            // 2, 2, 3 becomes 1, 2, 3, while 1, 2, 1 is left unchanged. Both callers pass lists
            // already sorted by 基準, 環境 and 分類.
            for (int i = 1; i < work.Count; i++)
			{
                if (work[i].分類 == top.分類)//同じ分類なら
				{
                   work.RemoveAt(i);//項目を消す。
                   top = work[0];//受け皿を一番上の項目にする。
                   // With i reset to 0, the loop's increment resumes the scan at index 1.
                   i = 0;//いちからカウントする
                   
                }
                else//分類が同じでないなら
				{
                   top = work[i];//受け皿を宛先の項目にする。

                }
			}

            //金額は合計なので、その分類のすべての項目を足す。
			if (price)
			{
				for (int i = 0; i < work.Count; i++)
				{
					// 単価 is overwritten with the class's total cost at year 99.9, computed from
					// the full, unreduced list and the OverlapList passed to CreateExcel;
					// CreateHyoushi writes this total into the summary's price cells.
					work[i].単価 = list.Calc(work[i].基準, work[i].環境, work[i].分類, 99.9, OverlapList);
				}
			}

			//次の図書表1ページ目にセットするListを返す
			return work;
        }


		//------------------------------------
		//共通
		//------------------------------------

		private string Str(int value)
        {
            // Converts a row number to text for a cell address, e.g. Str(19) gives "19".
            return System.Convert.ToString(value);
        }



    }
}
