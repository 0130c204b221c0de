/*
 * Wraps a ConditionFilterPanel passed at construction and exposes it read-only as Source.
 */
using System;

internal class SourceEventArgs : EventArgs
{
	private readonly ConditionFilterPanel _source;

	public SourceEventArgs(ConditionFilterPanel source)
	{
		_source = source;
	}

	public ConditionFilterPanel Source
	{
		get { return _source; }
	}
}
