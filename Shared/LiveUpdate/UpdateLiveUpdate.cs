/*
 * Update takes no input and returns true on every call.
 */
using System.Windows.Forms;
using System.IO.Compression;

namespace com.PrineRex.Shared.LiveUpdate
{
    public class UpdateLiveUpdate
    {

        public static bool Update()
        {
            return true;
        }
    }

}
