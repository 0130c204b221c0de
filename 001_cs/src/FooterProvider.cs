/*
 * Supplies the data for footer expressions evaluated over the grid. The data source is the
 * engine's bound source, or, when the grid is unbound, the grid's own data rows. CreateFooterData
 * first builds or refreshes the binding, then updates the expression context, sets ItemContext and
 * evaluates.
 */
using System.Collections;
using System.Collections.Generic;
using C1.Win.FlexGrid;

class FooterRowSource : ExpressionBinding
{
	const string defaultName = "Footer";

	GridEngine _def;

	public string Name { get; private set; } = defaultName;

	public FooterRowSource(GridEngine def)
	{
		_def = def;
	}

	protected override object DataSource
	{
		get
		{
			// Falls back to row enumeration only when the engine reports no data source.
			return _def.GetDataSource() ?? CreateRowsDataSource();
		}
	}

	protected override string DataMember
	{
		get
		{
			return _def.GetBindingMember();
		}
	}

	public override void SetTarget(object level)
	{
		// Prefixes the grid's name so that footers of different grids get distinct names.
		Name = _def?.Grid == null ? defaultName : _def.Grid.Name + defaultName;
		base.SetTarget(level);
	}

	public object CreateFooterData(object level, string columnName)
	{
		if (Target == null)
		{
			CreateEditorCollection();
		}
		else
		{
			base.TryUpdateDataSource();
			TryUpdateDataMember();
		}
		// fill context
		InvokeUpdate(Name, columnName);
		SetPropertyValue("ItemContext", level);

		return InvokeEvaluate(Name);
	}

	IEnumerable CreateRowsDataSource()
	{
		// With Rows.Fixed = 1, the first row is skipped. Node rows and locked rows are excluded as
		// well.
		int first = _def.Grid.Rows.Fixed; // skip first header rows
		foreach (Row r in _def.Rows)
		{
			if (first <= 0) // do not subtotal header rows
			{
				if (!r.IsNode && !((RowCol)r).IsLocked)
				{
					yield return r;
				}
			}
			else // skipping header
			{
				first--;
			}
		}
	} // CreateRowsDataSource
}
