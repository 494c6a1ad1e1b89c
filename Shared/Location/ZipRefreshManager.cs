/*
 * Remembers an archive path, a location name and a root, and Repack rebuilds the archive by
 * passing them to a new ZipLocManager's Pack.
 */
using Rebex.IO.Compression;
using com.PrineRex.Utilities;

namespace com.PrineRex.Shared.Location
{
    public class ZipRefreshManager
    {
        private string _zipname = "";
        private string _locationname = "";
        private string _archroot = "";

        public ZipRefreshManager( string zipname, string locationname, string archroot )
        {
            _archroot = archroot;
            _zipname = zipname;
            _locationname = locationname;
        }

        /// <summary>
        /// Returns Pack's result; the archive at ZipPath is replaced only when Pack finds files.
        /// </summary>
        public bool Repack()
        {
            ZipLocManager z = new ZipLocManager(_zipname);

            return z.Pack( _locationname, _archroot );
        }

        public string ZipPath
        {
            get
            {
                return _zipname;
            }
        }
    }
}
