using System.IO;
using System.Xml;

namespace C1.Win.Xml
{
    internal static class XmlDocumentExt
    {
        public static void LoadFile(this XmlDocument doc, string fileName, XmlReaderSettings settings)
        {
            using (XmlReader reader = XmlReader.Create(fileName, settings ?? CreateSettings()))
            {
                doc.Load(reader);
            }
        }

        public static void LoadTextReader(this XmlDocument doc, TextReader textReader, XmlReaderSettings settings)
        {
            using (XmlReader reader = XmlReader.Create(textReader, settings ?? CreateSettings()))
            {
                doc.Load(reader);
            }
        }

        public static void LoadStream(this XmlDocument doc, Stream stream, XmlReaderSettings settings)
        {
            using (XmlReader reader = XmlReader.Create(stream, settings ?? CreateSettings()))
            {
                doc.Load(reader);
            }
        }

        private static XmlReaderSettings CreateSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = false, CloseInput = false };
        }
    }
}
