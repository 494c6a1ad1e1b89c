// Stand-in for the Rebex ZIP library's archive options (ZipLocManager).
namespace Rebex.IO.Compression
{
    /// <summary>Create starts a new archive, written on Close; Open reads an existing one.</summary>
    public enum ArchiveOpenMode
    {
        Create,
        Open
    }

    public enum ArchiveAccessMode
    {
        Read
    }

    public enum ArchiveSaveAction
    {
        Auto
    }

    public enum EncryptionAlgorithm
    {
        None,
        Aes256
    }
}
