/*
 * Adapts ExpressionBinding to a grid. Per-row values live in an UnboundCalcSource held in
 * _maintainer, and computed values come from the reflective target after the row's item is set as
 * its ItemContext. UpdateColumn, Rename and AddAlias first create the editor collection when none
 * exists and CanBind allows, then act on both the row store and the target. Several base members
 * are hidden with new, so the base versions run only where a call is written with base. Changes to
 * the data source or data member clear stored rows and call RefreshBinding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

abstract class GridExpressionBinding : ExpressionBinding
{
	public abstract void RefreshBinding();

	protected abstract void SetCellValue(int gridRowIndex, string columnName, object value);

	protected new abstract string InvokeEvaluate(string columnName);

	protected abstract bool CanBind(string columnName);

	protected new abstract bool GetPropertyValue(string columnName);

	protected abstract bool TryGetRowItem(int gridRowIndex, out object itemContext);

	private UnboundCalcSource _maintainer;

	/// <summary>
	/// Hides the base Target. Inside this class, Target means the row store, and base.Target is the
	/// reflective editor collection.
	/// </summary>
	protected new UnboundCalcSource Target
	{
		get { return _maintainer; }
		set { _maintainer = value; }
	}

	#region Editor collection

	public bool HasColumnName(string name)
	{
		return !String.IsNullOrEmpty(name);
	}

	public void LoadRows(int index, int endIndex)
	{
		if (_maintainer != null && !_maintainer.IsEmpty && HasTarget)
		{
			// The range is inclusive: LoadRows(2, 4) inserts rows 2, 3 and 4. Nothing happens
			// while the store is empty.
			for (int i = index; i <= endIndex; i++)
			{
				_maintainer.InsertRow(i);
			}
		}
	}

	/// <summary>
	/// Hides the base method only for calls made through this type. The base Target setter still
	/// calls the base version, which pushes DataSource.
	/// </summary>
	public new void TryUpdateDataSource()
	{
		if (HasTarget)
		{
			_maintainer.ClearRows();
		}
	}

	public void OnListChanged(ListChangedEventArgs args)
	{
		if (HasTarget)
		{
			_maintainer.Update(args);
		}
	}

	public object GetCellValue(int gridRowIndex, string columnName)
	{
		if (HasTarget && !_maintainer.IsEmpty && HasColumnName(columnName))
		{
			object value = _maintainer[gridRowIndex, columnName];
			// DBNull marks a cell with no stored value, so the value is computed for that row
			// instead.
			if (value == System.DBNull.Value)
			{
				return Evaluate(gridRowIndex, columnName);
			}
			return value;
		}

		return null;
	}

	public void Evaluate(int gridRowIndex)
	{
		if (HasTarget)
		{
			// base.GetPropertyValue reads the target's Columns property; the hiding overload here
			// returns bool instead. Only a List<string> is used.
			List<string> columns = base.GetPropertyValue("Columns") as List<string>;
			if (columns != null)
			{
				foreach (string name in columns)
				{
					// Names in ExpressionNames are skipped. A result goes into the store when it
					// has the column, otherwise to the grid through SetCellValue.
					if (ExpressionNames == null || !ExpressionNames.Contains(name))
					{
						if (_maintainer.HasColumn(name))
						{
							_maintainer[gridRowIndex, name] = Evaluate(gridRowIndex, name);
						}
						else
						{
							SetCellValue(gridRowIndex, name, Evaluate(gridRowIndex, name));
						}
						OnCellEvaluated(gridRowIndex, name);
					}
				}
			}
		}
	}

	public object Evaluate(int gridRowIndex, string columnName)
	{
		object itemContext;
		if (HasTarget && TryGetRowItem(gridRowIndex, out itemContext))
		{
			// ItemContext is shared target state. It must be set right before evaluation, and it
			// keeps the last row evaluated.
			SetPropertyValue("ItemContext", itemContext);
			return base.InvokeEvaluate(columnName);
		}

		return null;
	}

	public void UpdateColumn(string name)
	{
		if (base.Target == null && CanBind(name))
		{
			CreateEditorCollection();
		}
		if (HasTarget)
		{
			if (HasColumnName(name))
			{
				// Calls the derived InvokeEvaluate, not the base one, and its string is what
				// InvokeUpdate later sends to the target.
				string expr = InvokeEvaluate(name);
				if (string.IsNullOrEmpty(expr))
				{
					List<string> cols = base.GetPropertyValue("Columns") as List<string>;
					// An empty result for a name missing from the target's Columns ends the call
					// with nothing changed.
					if (cols != null && !cols.Contains(name))
					{
						return;
					}
				}
				if (GetPropertyValue(name))
				{
					_maintainer.Update(name, true);
				}
				else
				{
					_maintainer.Update();
				}
				InvokeUpdate(name, expr);
				OnColumnUpdated(name);
				return;
			}

			// A null or empty name updates no column and only reports a row change with a count of
			// 0.
			OnRowsChanged(0);
		}
	}

	public bool Rename(string oldName, string newName)
	{
		if (base.Target == null && CanBind(newName))
		{
			CreateEditorCollection();
		}
		if (HasTarget)
		{
			if (HasColumnName(newName))
			{
				// An empty old name is treated as adding newName as a column.
				if (string.IsNullOrEmpty(oldName))
				{
					UpdateColumn(newName);
					return true;
				}
				_maintainer.Rename(oldName, newName);
				return InvokeRename(oldName, newName);
			}
			else
			{
				// An empty new name turns the rename into removing oldName.
				return Remove(oldName);
			}
		}

		return false;
	}

	public bool Remove(string name)
	{
		if (HasTarget)
		{
			_maintainer?.Remove(name);
			return InvokeRemove(name);
		}
		return false;
	}

	public void AddAlias(string name, string alias)
	{
		if (base.Target == null && CanBind(name))
		{
			CreateEditorCollection();
		}
		if (!HasTarget)
		{
			return;
		}

		if (!HasColumnName(name))
		{
			return;
		}

		if (name == alias || string.IsNullOrEmpty(alias))
		{
			return;
		}

		InvokeAddAlias(name, alias);
	}

	#endregion

	#region Event overwritings

	protected override void OnDataMemberChanged()
	{
		_maintainer?.ClearRows();

		RefreshBinding();
	}

	protected override void OnDataSourceChanged()
	{
		_maintainer?.ClearRows();

		RefreshBinding();
	}

	protected override void Dispose(bool disposing)
	{
		// The base call runs first and releases the editor collection, then the row store is
		// disposed.
		base.Dispose(disposing);
		if (disposing)
		{
			_maintainer?.Dispose();
			_maintainer = null;
		}
	}

	#endregion

	#region Optional methods

	protected virtual void OnCellEvaluated(int gridRowIndex, string columnName) {}
	protected virtual void OnColumnUpdated(string columnName) {}
	protected virtual void OnRowsChanged(int count) {}

	#endregion
}
