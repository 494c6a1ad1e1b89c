// Stand-in for the Rebex ZIP library's archive (ZipLocManager): only the members
// ZipLocManager calls. The zip work is SharpZipLib's: entries are stored under the folder they
// were added to, AES-256 encrypted with the password when one is set.
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Rebex.IO;

namespace Rebex.IO.Compression
{
    public class ZipArchive
    {
        private readonly string _path;
        private readonly ArchiveOpenMode _mode;
        // Create mode: the entries to write on Close, by entry name, with their source files.
        private readonly List<KeyValuePair<string, string>> _added = new List<KeyValuePair<string, string>>();
        // Open mode: the archive read.
        private ZipFile _zip;

        public ZipArchive(string path, ArchiveOpenMode mode)
        {
            _path = path;
            _mode = mode;
        }

        public ZipArchive(string path, ArchiveOpenMode mode, ArchiveAccessMode access)
            : this(path, mode)
        {
        }

        public EncryptionAlgorithm EncryptionAlgorithm { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Adds a file under a folder of the archive ("Site1\" or "\" for the root).
        /// </summary>
        public void AddFile(string file, string directory, ActionOnExistingFiles action)
        {
            string folder = directory.Replace('\\', '/').Trim('/');
            string name = Path.GetFileName(file.Replace('\\', '/'));
            string entry = folder.Length > 0 ? folder + "/" + name : name;

            _added.RemoveAll(e => string.Equals(e.Key, entry, StringComparison.OrdinalIgnoreCase));
            _added.Add(new KeyValuePair<string, string>(entry, file));
        }

        public ZipItemCollection GetItems()
        {
            if (_zip == null)
            {
                _zip = new ZipFile(File.OpenRead(_path));
                _zip.Password = Password;
            }

            List<ZipItem> items = new List<ZipItem>();
            foreach (ZipEntry entry in _zip)
            {
                items.Add(new ZipItem(_zip, entry));
            }
            return new ZipItemCollection(items);
        }

        /// <summary>Writes a created archive.</summary>
        public void Close(ArchiveSaveAction action)
        {
            if (_mode == ArchiveOpenMode.Create)
            {
                Write();
            }
            Close();
        }

        public void Close()
        {
            if (_zip != null)
            {
                _zip.Close();
                _zip = null;
            }
        }

        private void Write()
        {
            bool encrypt = EncryptionAlgorithm == EncryptionAlgorithm.Aes256 && !string.IsNullOrEmpty(Password);

            using (ZipOutputStream zos = new ZipOutputStream(File.Create(_path)))
            {
                if (encrypt)
                {
                    zos.Password = Password;
                }
                foreach (KeyValuePair<string, string> added in _added)
                {
                    FileInfo fi = new FileInfo(added.Value);
                    ZipEntry entry = new ZipEntry(added.Key);
                    entry.DateTime = fi.LastWriteTime;
                    entry.Size = fi.Length;
                    if (encrypt)
                    {
                        entry.AESKeySize = 256;
                    }
                    zos.PutNextEntry(entry);
                    using (FileStream source = fi.OpenRead())
                    {
                        source.CopyTo(zos);
                    }
                    zos.CloseEntry();
                }
            }
        }
    }
}
