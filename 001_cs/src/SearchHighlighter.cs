using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.FlexGrid;

internal class SearchHighlighter
{
    private readonly List<string> _optional = new List<string>();
    private readonly List<string> _required = new List<string>();
    private readonly List<string> _excluded = new List<string>();
    private readonly List<KeyValuePair<string, string>> _columnTerms = new List<KeyValuePair<string, string>>();
    private readonly List<KeyValuePair<string, string>> _excludedColumnTerms = new List<KeyValuePair<string, string>>();

    private readonly bool _filter;

    internal SearchHighlighter(string searchPhrase, SearchHighlightMode mode, bool filter, bool onlyVisibleColumns)
    {
        SearchMode = mode;
        _filter = filter;
        p_h = onlyVisibleColumns;
        foreach (string token in Tokenize(searchPhrase))
        {
            string term = token;
            bool exclude = term.Length > 1 && term[0] == '-';
            if (exclude)
            {
                term = term.Substring(1);
            }
            int colon = term.IndexOf(':');
            if (colon > 0 && colon < term.Length - 1)
            {
                var pair = new KeyValuePair<string, string>(term.Substring(0, colon), term.Substring(colon + 1));
                (exclude ? _excludedColumnTerms : _columnTerms).Add(pair);
            }
            else if (exclude)
            {
                _excluded.Add(term);
            }
            else if (term.IndexOf('|') > 0)
            {
                _optional.AddRange(term.Split('|').Where(t => t.Length > 0));
            }
            else if (term.Length > 0)
            {
                _required.Add(term.TrimStart('+'));
            }
        }
    }

    internal List<string> p_a => _optional;

    internal List<string> p_b => _required;

    internal List<string> p_c => _excluded;

    internal List<KeyValuePair<string, string>> p_d => _columnTerms;

    internal List<KeyValuePair<string, string>> p_e => _excludedColumnTerms;

    internal bool p_g => _filter && (_optional.Count > 0 || _excluded.Count > 0 || _columnTerms.Count > 0 || _excludedColumnTerms.Count > 0 || _required.Count > 0);

    internal bool p_h { get; set; }

    internal int p_i { get; set; }

    public SearchHighlightMode SearchMode { get; }

    public int RowsCount => p_i;

    public IEnumerable<string> Keywords => _required.Concat(_optional);

    public IEnumerable<string> AdditionalKeywords => _columnTerms.Select(t => t.Value);

    private static IEnumerable<string> Tokenize(string phrase)
    {
        var sb = new StringBuilder();
        bool quoted = false;
        foreach (char ch in phrase)
        {
            if (ch == '"')
            {
                quoted = !quoted;
                continue;
            }
            if (char.IsWhiteSpace(ch) && !quoted)
            {
                if (sb.Length > 0)
                {
                    yield return sb.ToString();
                    sb.Clear();
                }
                continue;
            }
            sb.Append(ch);
        }
        if (sb.Length > 0)
        {
            yield return sb.ToString();
        }
    }
}
