// Stand-in for the Rebex ZIP library's list of archive entries (ZipLocManager.UnPack).
using System.Collections;
using System.Collections.Generic;

namespace Rebex.IO.Compression
{
    public class ZipItemCollection : IEnumerable<ZipItem>
    {
        private readonly List<ZipItem> _items;

        internal ZipItemCollection(List<ZipItem> items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IEnumerator<ZipItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
