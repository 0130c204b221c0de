using System.Collections.Generic;
using System.IO;
using System.Text;

namespace App.Documents
{
    public static class StringResources
    {
        private static readonly Dictionary<int, string> _strings = Load();

        public static string ReadString(int id)
        {
            return _strings.TryGetValue(id, out var text) ? text : string.Empty;
        }

        private static Dictionary<int, string> Load()
        {
            var strings = new Dictionary<int, string>();

            using (var stream = typeof(StringResources).Assembly.GetManifestResourceStream("App.Documents.StringResources.txt"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        strings[int.Parse(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
            }

            return strings;
        }

        private static string Unescape(string value)
        {
            var text = new StringBuilder(value.Length);

            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    var next = value[++i];
                    text.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next == 't' ? '\t' : next);
                }
                else
                {
                    text.Append(value[i]);
                }
            }

            return text.ToString();
        }
    }
}
