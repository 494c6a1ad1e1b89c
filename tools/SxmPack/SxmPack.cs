using System;
using System.Xml;

using com.PrineRex.Utilities;

namespace com.PrineRex.Tools
{
    /// <summary>
    /// SxmPack source.xml target.sxm: writes the readable XML file enciphered as the program
    /// reads it (SecureXML). Comments stay behind: the program reads every child node as data.
    /// </summary>
    static class SxmPack
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: SxmPack source.xml target.sxm");
                return 2;
            }
            XmlDocument doc = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(args[0], new XmlReaderSettings { IgnoreComments = true }))
            {
                doc.Load(reader);
            }
            SecureXML.Encrypt(args[1], doc);
            return 0;
        }
    }
}
