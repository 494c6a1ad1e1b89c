// Stand-in for the Rebex ZIP library's choice of what to do with a file or entry that exists
// already (ZipLocManager).
namespace Rebex.IO
{
    public enum ActionOnExistingFiles
    {
        OverwriteAll
    }
}
