/*
 * Holds a comparison's plans in file order, counts those marked for printing, and compares two
 * lists so that a reloaded file can be checked against memory.
 */
using System;
using System.Collections.Generic;

namespace MelteNo.Data
{
    public class PlanList : List<Plan>, IComparable
    {
        /// <summary>
        /// リスト内に出力設定がTRUEの項目がいくつあるか調べる
        /// </summary>
        /// <returns></returns>
        public int GetPrintCount()
        {
            int count = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].出力)
                    count++;
            }
            return count;
        }

        public int CompareTo(object obj)
        {
            PlanList pl = (PlanList)obj;
            // A longer list always ranks higher, whatever its contents. Equal lengths are compared
            // plan by plan, and two empty lists give 0.
            if (this.Count > pl.Count)
                return 1;
            else if (this.Count < pl.Count)
                return -1;

            int s = 0;
            for (int i = 0; i < this.Count; i++)
            {
                s = this[i].CompareTo(pl[i]);
                if (s != 0)
                    return s;
            }

            return s;
        }
    }
}
