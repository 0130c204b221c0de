using System.Collections.Generic;
using System.IO;
using System.Text;

namespace App.Documents
{
    public static class ResourcesReader
    {
        private static readonly Dictionary<int, string> _texts = Load();

        public static string GetDescription(int id)
        {
            return _texts.TryGetValue(id, out var text) ? text : string.Empty;
        }

        public static string GetTitle(int id)
        {
            return GetDescription(id);
        }

        private static Dictionary<int, string> Load()
        {
            var texts = new Dictionary<int, string>();

            using (var stream = typeof(ResourcesReader).Assembly.GetManifestResourceStream("App.Documents.ResourcesReader.txt"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        texts[int.Parse(line.Substring(0, tab))] = line.Substring(tab + 1);
                    }
                }
            }

            return texts;
        }
    }
}
