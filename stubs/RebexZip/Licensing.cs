// Stand-in for the licence hooks of the paid Rebex library (ZipLocManager, WolfEmailForm).
// The stand-in asks for no key: the keys set are kept and nothing checks them.
using System.Collections.Generic;

namespace Rebex
{
    public static class Licensing
    {
        public static string Key { get; set; }

        public static List<string> Keys { get; } = new List<string>();
    }
}
