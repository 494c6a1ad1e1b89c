/*
 * Holds unit entries that pair an integer code with a name and answers lookups on them. Name
 * lookups scan the list in its current order. A code lookup first sorts the list in place with
 * SensorUnitListSort and then binary searches it. A flag set by the sort and cleared by every Add
 * and by Clear avoids sorting unchanged data again. Because that sort reorders the stored entries,
 * indexes, Names, Codes and prefix matches seen after a code lookup can differ from insertion
 * order.
 */
using System;
using System.Collections;


namespace com.PrineRex.Shared.Sensors
{
    public class SensorUnitListSort : IComparer
    {
        public SensorUnitListSort() { }

        /// <summary>
        /// Orders entries by ascending Code; both arguments must be SensorUnitLookupObject or the
        /// cast throws.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            SensorUnitLookupObject lhs = (SensorUnitLookupObject)x;
            SensorUnitLookupObject rhs = (SensorUnitLookupObject)y;
            if (lhs.Code < rhs.Code) return -1;
            else if (lhs.Code > rhs.Code) return 1;
            else return 0;
        }
    }



    public class SensorUnitLookupTable
    {
        private ArrayList _table = new ArrayList();
        /// <summary>
        /// True only from Sort until the next Add or Clear; FindByCode checks it to skip sorting.
        /// </summary>
        private bool _tablesorted = false;

        public SensorUnitLookupTable() { }

        public void Clear()
        {
            _table.Clear();
            _tablesorted = false;
        }

        public void Add(SensorUnitLookupObject o)
        {
            _tablesorted = false;
            _table.Add(o);
        }

        /// <summary>
        /// Built in the table's current order, which a FindByCode sort may have changed.
        /// </summary>
        public String[] Names
        {
            get
            {
                String[] ret = new String[Count];
                for (int i = 0; i < _table.Count; i++)
                {
                    ret[i] = SafeGetAt(i).Name;
                }
                return ret;
            }
        }

        public int[] Codes
        {
            get
            {
                int[] ret = new int[Count];
                for (int i = 0; i < _table.Count; i++)
                {
                    ret[i] = SafeGetAt(i).Code;
                }
                return ret;
            }
        }

        public void Add(int code, String name)
        {
            Add(new SensorUnitLookupObject(name, code));
        }

        /// <summary>
        /// A code string that int.Parse rejects, whether non-numeric, null or outside int range, is
        /// stored as code -1 instead of throwing.
        /// </summary>
        public void AddAsStrings(String codestring, String name)
        {
            int code;
            try
            {
                code = int.Parse(codestring);
            }
            catch { code = -1; }
            Add(new SensorUnitLookupObject(name, code));
        }

        public int Count => _table.Count;

        /// <summary>
        /// Returns null for an out-of-range index, unlike SafeGetAt.
        /// </summary>
        public SensorUnitLookupObject? GetAt(int i)
        {
            if (i >= 0 && i < _table.Count)
            {
                return (SensorUnitLookupObject)_table[i];
            }
            else return null;
        }

        /// <summary>
        /// Never returns null: an out-of-range index yields a new placeholder entry with code -1,
        /// so the Names, Codes and search loops need no null checks.
        /// </summary>
        protected SensorUnitLookupObject SafeGetAt(int i)
        {
            if (i >= 0 && i < _table.Count)
            {
                return (SensorUnitLookupObject)_table[i];
            }
            else
            {
                SensorUnitLookupObject o = new SensorUnitLookupObject("", -1);
                return o;
            }
        }

        // linear name lookup
        public SensorUnitLookupObject? FindByName(String name, bool ignorecase)
        {
            // name is lowercased even for a case-sensitive search, so a null name throws either
            // way.
            String lname = name.ToLower();

            for (int i = 0; i < _table.Count; i++)
            {
                SensorUnitLookupObject t = SafeGetAt(i);
                if (ignorecase)
                {
                    if (lname.CompareTo(GetAt(i).Name.ToLower()) == 0) return t;
                }
                else
                {
                    if (name.CompareTo(GetAt(i).Name) == 0) return t;
                }
            }
            return null;
        }

        // return the first entry whose name starts with the given name
        public SensorUnitLookupObject? FindByNameTruncated(String name)
        {
            // Case-insensitive prefix match: searching "pp" returns whichever of "ppm" or "ppb"
            // sits earlier in the table.
            String lname = name.ToLower();

            for (int i = 0; i < _table.Count; i++)
            {
                SensorUnitLookupObject t = SafeGetAt(i);
                String tname = t.Name.ToLower();
                if (tname.IndexOf(lname) == 0) return t;
            }
            return null;
        }

        protected void Sort()
        {
            _table.Sort(new SensorUnitListSort());
            _tablesorted = true;
        }

        /// <summary>
        /// Binary search for code - always must sort the table before the search
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public SensorUnitLookupObject? FindByCode(int code)
        {
            if (!_tablesorted) Sort();

            int start = 0;
            int end = _table.Count;
            int found = -1;

            int size = end - start;
            // The loop tests the size computed in the previous pass, so a range narrowed to one
            // entry is still probed once; a table of zero or one entries skips the loop and goes
            // straight to the linear scan.
            while (found < 0 && size > 1 && end > start)
            {
                size = end - start;
                // For a range of two or more entries, mid lies strictly above start and below end,
                // so every pass shrinks the range. Searching codes 1, 3, 5 for 4 probes 3, then 5,
                // then 3 again, and stops with nothing found.
                int mid = start + (size / 2);
                int val = SafeGetAt(mid).Code;
                if (val == code)
                {
                    found = mid;
                }
                else
                {
                    if (code < val)
                    {
                        end = mid;
                    }
                    else
                    {
                        // start moves to mid rather than past it, yet the range still shrinks
                        // because mid is above start.
                        start = mid;
                    }
                }
            }

            if (found < 0) // binary search failed, brute force the search now
            {
                // With duplicate codes this scan returns the first match in sorted order, while
                // the binary search may return any of them.
                for (int i = 0; i < _table.Count; i++)
                {
                    if (SafeGetAt(i).Code == code)
                    {
                        found = i;
                        break;
                    }
                }
            }
            // if still not found, return null
            if (found < 0) return null;
            else return GetAt(found);
        }
    }
}
