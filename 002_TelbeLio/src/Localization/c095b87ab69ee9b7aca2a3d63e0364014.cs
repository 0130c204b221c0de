using System.Collections.Generic;
using System.IO;

namespace A
{
    internal static class c095b87ab69ee9b7aca2a3d63e0364014
    {
        private static Dictionary<int, string> _strings;

        internal static string c091d491f045aab4362bafcee22b3f8f1(int key)
        {
            if (_strings == null)
            {
                var strings = new Dictionary<int, string>();
                using (var stream = typeof(c095b87ab69ee9b7aca2a3d63e0364014).Assembly.GetManifestResourceStream("A.c095b87ab69ee9b7aca2a3d63e0364014.txt"))
                using (var reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                        {
                            strings[int.Parse(line.Substring(0, tab))] = line.Substring(tab + 1);
                        }
                    }
                }
                _strings = strings;
            }
            return _strings.TryGetValue(key, out string value) ? value : null;
        }
    }
}
