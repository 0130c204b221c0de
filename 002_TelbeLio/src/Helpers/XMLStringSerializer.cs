using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace TelbeLio.Helpers
{
    public static class XMLStringSerializer
    {
        public static T XmlDeserializeFromString<T>(string objectData)
        {
            try
            {
                var document = File.Exists(objectData) ? XDocument.Load(objectData) : XDocument.Parse(objectData);
                var rootNamespace = typeof(T).GetCustomAttribute<XmlRootAttribute>()?.Namespace;
                if (rootNamespace != null && document.Root.Name.Namespace != rootNamespace)
                {
                    XNamespace fileNamespace = document.Root.Name.Namespace;
                    foreach (var element in document.Root.DescendantsAndSelf().Where(e => e.Name.Namespace == fileNamespace))
                    {
                        element.Name = XName.Get(element.Name.LocalName, rootNamespace);
                    }
                    document.Root.Attributes().Where(a => a.IsNamespaceDeclaration && a.Value == fileNamespace.NamespaceName).Remove();
                }
                using (var reader = document.CreateReader())
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
