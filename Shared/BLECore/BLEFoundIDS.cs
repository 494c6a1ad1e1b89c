/*
 * Keeps a list of ID strings behind one lock so several threads can record, test and drop IDs,
 * matching them with culture-sensitive CompareTo.
 */
using System;
using System.Collections.Generic;

namespace com.PrineRex.Shared.BLECore
{
    public class BLEFoundIDS
    {
        private Object _lock = new Object();
        private List<String> _found = new List<String>();

        public bool IsFound(String id)
        {
            lock (_lock)
            {
                foreach (String fid in _found)
                {
                    if (fid.CompareTo(id) == 0) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Duplicates are not checked, so adding an ID twice stores two entries.
        /// </summary>
        public void AddID(String id)
        {
            lock (_lock)
            {
                _found.Add(id);
            }
        }

        public void RemoveID(String id)
        {
            if (id == null || id.Length == 0) return;
            lock (_lock)
            {
                int ix = -1;
                for (int i = 0; i < _found.Count; i++)
                {
                    // ix is overwritten on every match, so only the last matching entry is
                    // removed; with a duplicated ID one copy remains.
                    if (_found[i].CompareTo(id) == 0) ix = i;
                }
                if (ix >= 0) _found.RemoveAt(ix);
            }
        }
    }
}
