// Stand-in for an entry of a Rebex ZIP archive (ZipLocManager.UnPack). Path is the entry's
// path in the archive from its root, "\Site1\Loc.loc"; Name its file name.
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Rebex.IO;

namespace Rebex.IO.Compression
{
    public class ZipItem
    {
        private readonly ZipFile _zip;
        private readonly ZipEntry _entry;

        internal ZipItem(ZipFile zip, ZipEntry entry)
        {
            _zip = zip;
            _entry = entry;
        }

        public bool IsFile
        {
            get { return _entry.IsFile; }
        }

        /// <summary>An entry is never marked deleted in a stored archive.</summary>
        public bool IsDeleted
        {
            get { return false; }
        }

        /// <summary>True when the entry lies in the archive's root folder.</summary>
        public bool IsRootDirectory
        {
            get { return _entry.Name.TrimEnd('/').IndexOf('/') < 0; }
        }

        public string Name
        {
            get
            {
                string name = _entry.Name.TrimEnd('/');
                return name.Substring(name.LastIndexOf('/') + 1);
            }
        }

        public string Path
        {
            get { return "\\" + _entry.Name.TrimEnd('/').Replace('/', '\\'); }
        }

        /// <summary>Writes the entry's content to a file, replacing one already there.</summary>
        public void ExtractToFile(string path)
        {
            using (Stream source = _zip.GetInputStream(_entry))
            using (FileStream target = File.Create(path))
            {
                source.CopyTo(target);
            }
        }

        public void ExtractToFile(string path, ActionOnExistingFiles action)
        {
            ExtractToFile(path);
        }
    }
}
