using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelbeLio.Providers.MB
{
    public static class Legend1
    {
        private static Dictionary<int, string> _texts;

        public static string Get(int number)
        {
            if (_texts == null)
            {
                _texts = Load();
            }

            if (!_texts.TryGetValue(number, out var text))
            {
                throw new KeyNotFoundException("Legend1 " + number);
            }

            return text;
        }

        private static Dictionary<int, string> Load()
        {
            var assembly = typeof(Legend1).Assembly;
            var name = assembly.GetManifestResourceNames().First(n => n.EndsWith("Legend1.txt"));
            var texts = new Dictionary<int, string>();
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        texts[int.Parse(line.Substring(0, tab))] = line.Substring(tab + 1).Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\t", "\t");
                    }
                }
            }

            return texts;
        }
    }
}
