/*
 * Stores lines joined by carriage returns and reads them back in order. AppendLine writes at the
 * end, MoveNext moves a cursor past the next separator, and Value holds the line just read.
 */
using System.Text;

/// <summary>
/// Reads/writes values from/to stream.
/// </summary>
class LineBuffer
{
	StringBuilder _stream;
	string _value;
	/// <summary>
	/// Starts at -1 so the first MoveNext begins reading at position 0.
	/// </summary>
	int _index = -1;

	public LineBuffer()
	{
		_stream = new StringBuilder();
	}

	public LineBuffer(string stream)
	{
		_stream = new StringBuilder(stream);
	}

	public string GetText()
	{
		return _stream.ToString();
	}

	public void AppendLine(string a)
	{
		// A separator goes before every line but the first, even a null one. Example: "a" then
		// null gives "a\r", which reads back as "a" and then "".
		if (_stream.Length > 0)
		{
			_stream.Append("\r");
		}

		if (a == null) return;
		_stream.Append(a);
	}

	public bool MoveNext()
	{
		if (_index >= _stream.Length)
		{
			_value = null;
			return false;
		}

		_index++;
		int start = _index;
		while (_index < _stream.Length && _stream[_index] != '\r')
		{
			_index++;
		}

		// Adjacent separators and an empty buffer give an empty line, so an empty buffer yields
		// one "" before MoveNext returns false.
		if (start == _index)
		{
			_value = string.Empty;
			return true;
		}

		_value = _stream.ToString(start, _index - start);
		return true;
	}

	public string Value
	{
		get { return _value; }
	}
}
