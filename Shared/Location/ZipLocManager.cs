/*
 * Packs a location's files into an AES-256 encrypted Zip archive, and unpacks such an archive into
 * a new temporary folder. The archive path is fixed by the constructor. Pack gathers the files
 * DirectoryRelated reports for a location and stores them under that location's folder relative to
 * a root. UnPack writes each entry below a per-call GUID folder inside a hidden temp directory and
 * reports the location file it found. Both methods take the password from GetCryptoPassword, so an
 * archive written by Pack opens in UnPack.
 */
using System;
using System.IO;
using Rebex.IO;
using Rebex.IO.Compression;
using com.PrineRex.Utilities;

namespace com.PrineRex.Shared.Location
{
    public class ZipLocManager
    {
        /// <summary>
        /// Archive that Pack writes and UnPack reads; set once by the constructor.
        /// </summary>
        private string _archivename = "";


        /// <summary>
        /// Extension given to temp archive paths by CreateTempZIPFile.
        /// </summary>
        public const string ZIPEXT = ".lcz";
        /// <summary>
        /// This and the next two extensions are the ones UnPack matches, by case-insensitive
        /// substring, to pick the location file.
        /// </summary>
        public const string LOCXMLEXT = ".lxx";
        public const string LOCEXT = ".loc";
        public const string LOCJSONEXT = ".ljh";
        public const string LCVEXT = ".lcv";   //Lua Camera View file
        public const string DEFAULT_LCZ_PASSWORD = "<LCZ_PASSWORD>";
        public const string DEFAULT_LCZ_CRYPTOKEY = "<LCZ_CRYPTOKEY>";
        public const string LJH_FILE_DIVIDER = "<!!DIVIDE!!>";
        /// <summary>
        /// Folder name passed to DirectoryRelated.GetTempFolder for all temp archive storage.
        /// </summary>
        public const string PORTABLE_LOCATION_FILE_TEMP_PATH = "PrineRex Portable Location File";


        /// <summary>
        /// The license key is assigned twice, so the second value is the one left in effect.
        /// </summary>
        public ZipLocManager(string filename)
        {
                Rebex.Licensing.Key = "<REBEX_LICENSE_KEY>";
              
                //Access to zip
                Rebex.Licensing.Key = "<REBEX_ZIP_LICENSE_KEY>";

            _archivename = filename;

        }



        /// <summary>
        /// Builds the archive from the files related to the location named by targetname. The
        /// entries are placed under targetname's folder taken relative to root. Returns false when
        /// there are no files or on any exception.
        /// </summary>
        public bool Pack( string targetname, string root )
         {
             try
             {
                 // root is made to end with a backslash before it is subtracted from path.
                 if (!root.EndsWith("\\"))
                 {
                     root += "\\";
                 }

                 string path = DirectoryRelated.GetPath( targetname);
                 string locname = DirectoryRelated.GetLocationName(targetname);
                  
                 string relativedirectory = DirectoryRelated.SubtractPath(path, root); //Get relative directory         
                 // The relative folder gets a trailing backslash before it is used as the entry
                 // folder in AddFile.
                 if( !relativedirectory.EndsWith("\\"))
                 {
                     relativedirectory += "\\";
                 }

                 string[] files = DirectoryRelated.GetAllFilesRelatedToLocation(path, locname);
                 // With nothing to archive this returns before any existing archive is deleted.
                 if( files == null || files.Length == 0 )
                 {
                     return false;
                 }

                 // A previous archive at the same path is removed so Create starts from nothing.
                 FileInfo fi = new FileInfo(_archivename);
                 if( fi.Exists )
                 {
                     fi.Delete();
                 }

                 ZipArchive z = new ZipArchive(_archivename, ArchiveOpenMode.Create);

                 // EncryptLCZ returns true, so each archive gets AES-256 with the same password
                 // that UnPack sets.
                 if (EncryptLCZ() == true)
                 {
                     z.EncryptionAlgorithm = EncryptionAlgorithm.Aes256;
                     z.Password = GetCryptoPassword();

                 }

                 foreach (string file in files)
                 {
                     z.AddFile( file, relativedirectory, ActionOnExistingFiles.OverwriteAll );
                 }
  

                 // Closing saves the archive; any exception above is swallowed and gives false.
                 z.Close(ArchiveSaveAction.Auto);
                 return true;
             }
             catch
             {

             }
             return false;

         }

        /// <summary>
        /// Returns false if clearing the shared temp folder throws.
        /// </summary>
        public static bool CleanUp()
        {
            try
            {
                FileRelated.DestroyAll( TempZipStoragePath(false), false );
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// For example, a fullpath ending in y.loc gives a path of the form temp folder, then a new
        /// GUID folder, then y.lcz.
        /// </summary>
        public static string CreateTempZIPFile( string fullpath )
        {
            try
            {
                string file = Path.GetFileNameWithoutExtension(fullpath);

                return TempZipStoragePath(true) + file + ZIPEXT;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the shared temp folder after marking it hidden. With addguid, a new GUID
        /// subfolder is appended and created, and the path gets a trailing backslash. Returns null
        /// on any exception.
        /// </summary>
        public static string TempZipStoragePath( bool addguid )
        {
            try
            {
                string path = null;

                path = DirectoryRelated.GetTempFolder(false, PORTABLE_LOCATION_FILE_TEMP_PATH );

                DirectoryInfo di = new DirectoryInfo( path );
                // Assigning Attributes replaces every existing attribute with just Hidden and
                // Directory.
                di.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
                if (addguid)
                {
                    path += Guid.NewGuid().ToString();
                    Directory.CreateDirectory(path);
                    path += "\\";
                }
                return path;
            }
            catch
            {
            }
            return null;
        }

        static private bool EncryptLCZ()
        {
            return true;
        }

        /// <summary>
        /// Both Pack and UnPack use this, which keeps the two sides on the same password.
        /// </summary>
        static private string GetCryptoPassword()
        {
            return DEFAULT_LCZ_PASSWORD;
        }

        /// <summary>
        /// folder gets a trailing separator so that a sibling such as C:\tmp2 is not treated as
        /// inside C:\tmp. The comparison ignores case, and relative paths resolve against the
        /// current directory.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }


       /// <summary>
       /// Extracts every non-deleted file entry into a new GUID temp folder, returned in temppath.
       /// Returns false for an empty archive or on an exception, setting passworderror when the
       /// message mentions a password.
       /// </summary>
       public  bool UnPack( out string temppath, out string locationfile, out bool passworderror )
        {
            Rebex.Licensing.Key = "<REBEX_LICENSE_KEY>";
            // Outputs get defaults first so they hold a value on every return path.
            passworderror = false;
            locationfile = "";
            temppath = "";
            
            try
            {

                temppath = TempZipStoragePath(true);

                if (!temppath.EndsWith("\\"))
                {
                    temppath = temppath + "\\";
                }

                ZipArchive z = new ZipArchive(_archivename, ArchiveOpenMode.Open, ArchiveAccessMode.Read);

                z.Password = GetCryptoPassword();


                ZipItemCollection items = z.GetItems();
                if (items.Count == 0)
                {
                    return false;
                }
               
                foreach (ZipItem item in items)
                {
                    // Directory entries and deleted entries are skipped; folders are created as
                    // needed below.
                    if( item.IsFile == true && item.IsDeleted == false )
                    {
                        // Root entries go straight into temppath once they pass the containment
                        // check.
                        if (item.IsRootDirectory )
                        {
                            if (IsInsideFolder(temppath + item.Name, temppath))
                            {
                                item.ExtractToFile( temppath + item.Name );
                            }
                        }
                        else
                        {

                            string zipitempath = DirectoryRelated.GetParentPath(item.Path);
                            // A leading backslash is dropped so the folder joins temppath as a
                            // relative part.
                            if (zipitempath.StartsWith("\\"))
                            {
                                zipitempath = zipitempath.Remove(0, 1);
                            }

                            string fullpath = "";

                            // For example, a parent "City" becomes "City\", giving temppath +
                            // "City\" + name.
                            if (zipitempath.Length > 2)
                            {
                                zipitempath += "\\";
                            }

                            fullpath = temppath + zipitempath + item.Name;

                            // An empty parent folder puts the file directly in temppath.
                            if (zipitempath.Length == 0)
                            {
                                fullpath = temppath + item.Name;
                            }

                            // Entries whose resolved path would leave temppath, such as ones
                            // containing "..\", are not extracted.
                            if (!IsInsideFolder(fullpath, temppath))
                            {
                                continue;
                            }

                            //Extract directory path, and confirm it exists...
                            string subdirectorypath = temppath + zipitempath;

                            if (!Directory.Exists(subdirectorypath))
                            {
                                Directory.CreateDirectory(subdirectorypath);
                            }

                            // Matching uses Contains, so a later matching entry replaces an
                            // earlier one in locationfile.
                            if (item.Name.ToLower().Contains(LOCEXT) || item.Name.ToLower().Contains(LOCXMLEXT)|| item.Name.ToLower().Contains(LOCJSONEXT) )
                            {
                                locationfile = fullpath;
                            }

                            item.ExtractToFile(fullpath, ActionOnExistingFiles.OverwriteAll );
                        }
                    }
                    
                }


                z.Close();
                return true;

            }

            catch (Exception exc)
            {
                // Password failures are recognised only by the exception message text; other
                // failures just return false.
                if (exc.Message.Contains("password"))
                {
                    passworderror = true;
                }
            }

            return false;

        }
    }
}
