/*
 * Lists a plan's specification rows and compares two lists by length first, then row by row,
 * returning the first non-zero result or 0.
 */
using System;
using System.Collections.Generic;

namespace MelteNo.Data
{
    public class SpecificationList : List<Specification>, IComparable
    {
        public int CompareTo(object obj)
        {
            SpecificationList li = (SpecificationList)obj;
            if (this.Count > li.Count)
                return 1;
            else if (this.Count < li.Count)
                return -1;

            int s = 0;
            for (int i = 0; i < this.Count; i++)
            {
                s = this[i].CompareTo(li[i]);
                if (s != 0)
                    return s;
            }

            return s;
        }
    }
}
