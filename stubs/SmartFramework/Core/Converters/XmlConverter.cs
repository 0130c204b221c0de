// Stands in for the maker's SmartFramework (SmartFramework.Core.Converters.XmlConverter).
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SmartFramework.Core.Converters
{
    public static class XmlConverter
    {
        public static string SerializeToString(object value, XmlSerializerNamespaces namespaces = null, XmlWriterSettings settings = null, bool omitXmlDeclaration = false)
        {
            if (value == null)
            {
                return null;
            }
            XmlSerializer serializer = new XmlSerializer(value.GetType());
            XmlWriterSettings writerSettings = settings ?? new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            writerSettings.OmitXmlDeclaration = omitXmlDeclaration;
            using (Utf8StringWriter text = new Utf8StringWriter())
            using (XmlWriter writer = XmlWriter.Create(text, writerSettings))
            {
                if (namespaces != null)
                {
                    serializer.Serialize(writer, value, namespaces);
                }
                else
                {
                    serializer.Serialize(writer, value);
                }
                writer.Flush();
                return text.ToString();
            }
        }

        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }
    }
}
