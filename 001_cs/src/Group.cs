/*
 * Provides group-level expression data over grid rows, optionally limited to an inclusive index
 * range. CreateGroupData stores the range before refreshing the binding, so DataSource enumerates
 * only that group's rows for subtotals. The range stays stored after the call, so later DataSource
 * reads remain limited until the next call.
 */
using System.Collections;
using System.Collections.Generic;
using C1.Win.FlexGrid;

class GroupRowSource : ExpressionBinding
{
	const string defaultName = "Group";

	GridEngine _def;

	public string Name { get; private set; } = defaultName;

	/// <summary>
	/// A value of -1 means no range is set, so DataSource returns all rows.
	/// </summary>
	int _start = -1, _end = -1;

	public GroupRowSource(GridEngine def)
	{
		_def = def;
	}

	protected override object DataSource
	{
		get
		{
			if (_start != -1)
			{
				return EnumerateGroupRows(_def.Rows); // subtotals need to calculate on the range, not all the grid
			}

			return _def.Rows;
		}
	}

	protected override string DataMember
	{
		get
		{
			return null;
		}
	}

	public override void SetTarget(object level)
	{
		Name = _def?.Grid == null ? defaultName : _def.Grid.Name + defaultName;
		base.SetTarget(level);
	}

	internal IEnumerable EnumerateGroupRows(object source)
	{
		IEnumerable f = source as IEnumerable;
		if (f == null)
		{
			// A source that is not enumerable yields a single null item.
			yield return null;
			yield break;
		}

		int current = 0;
		foreach (object i in f)
		{
			// The bounds are inclusive: start 2 and end 4 yield the items at positions 2, 3 and 4.
			// The scan continues past end without stopping early.
			if (current < _start || current > _end) // not in range
			{
				current++;
				continue;
			}

			Row row = i as Row;
			// Bound rows yield their underlying data item; unbound rows yield the Row itself.
			if (row != null && row.DataIndex > -1) // bound row, has .DataSource
			{
				yield return row.DataSource;
			}
			else
			{
				yield return i;
			}

			current++;
		}
	} // EnumerateGroupRows

	public object CreateGroupData(object level, string columnName, int start, int end)
	{
		// Must be set before TryUpdateDataSource, which reads DataSource and therefore the range.
		_start = start;
		_end = end;

		if (Target == null)
		{
			CreateEditorCollection();
		}
		else
		{
			TryUpdateDataSource();
			TryUpdateDataMember();
		}

		// fill context
		InvokeUpdate(Name, columnName);
		SetPropertyValue("ItemContext", level);

		return InvokeEvaluate(Name);
	}
}
