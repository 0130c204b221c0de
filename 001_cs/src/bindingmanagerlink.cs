/*
 * Binds a grid to a data source through the form's BindingContext and keeps the grid's rows,
 * columns, sort state and current row in step with the bound list. SetBinding resolves a
 * CurrencyManager for the source and member, moves the ListChanged, PositionChanged and
 * ItemChanged handlers from the old objects to the new ones, and calls RefreshGrid to rebuild rows
 * and columns. List_ListChanged then patches rows in place for single-item changes and falls back
 * to a full reset when the grid and list disagree. Cell reads and writes go through the manager's
 * PropertyDescriptors, with unbound columns served by the grid's unbound-value events. LastCount,
 * the item count the rows were last built for, gates position syncing while the two counts differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util;
using GroupDescription = C1.Win.FlexGrid.GroupDescription;

internal partial class GridDataBinder
{
	#region Fields
	/// <summary>
	/// Grid being driven. The binding methods reassign it on each call, and most other members
	/// dereference it without a null check.
	/// </summary>
	internal C1FlexGridBase Grid;
	internal object DataSource;
	/// <summary>
	/// Manager resolved from the BindingContext for DataSource and BindingMember. It is null while
	/// unbound or when no context is available.
	/// </summary>
	internal CurrencyManager ItemManager;
	internal BindingMemberInfo BindingMember;
	/// <summary>
	/// Manager's list viewed as IBindingList. It is null when the list does not implement that
	/// interface, and then no ListChanged events are received.
	/// </summary>
	internal IBindingList ListSource;
	/// <summary>
	/// Properties of the bound items as last read from ItemManager. Cell access looks up
	/// descriptors here by column name, and a null value makes SetBinding force a rebuild.
	/// </summary>
	internal PropertyDescriptorCollection ItemProperties;
	/// <summary>
	/// Reflective source found for the current list. SetBinding resets it to null on each call
	/// before looking it up again.
	/// </summary>
	internal IScrollSync Source = null;
	internal bool PendingEdit = false; // True when the current item has changes that were not committed yet
	internal bool DataSourceFactory = false; // True when listening to ListChanged events
	/// <summary>
	/// Reentrancy guard for SetBinding. Grid calls made during a rebind, such as FinishEditing, can
	/// raise events that would otherwise start a nested rebind.
	/// </summary>
	private bool _loading = false;
	#endregion Fields

	#region Accessors

	internal object GetDataSource()
	{
		return DataSource;
	}

	#endregion Accessors

	#region Constructors

	/// <summary>
	/// Keeps the current BindingMember when ds is not null, so a member set earlier applies to the
	/// new source.
	/// </summary>
	internal void BindDataSource(C1FlexGridBase grid, object ds)
	{
		Grid = grid;
		if (null == ds)
			BindingMember = new BindingMemberInfo(string.Empty); // Avoid null object exception checking bindingMember.BindingPath
		SetBinding(ds, BindingMember, false);
	}

	internal BindingMemberInfo GetBindingMember()
	{
		return BindingMember;
	}

	/// <summary>
	/// Rebinds the current DataSource with a new member and keeps the previous member if binding
	/// throws. Errors raised while resolving the manager are reported and swallowed inside
	/// SetBinding, so they do not reach this catch.
	/// </summary>
	internal void SetBindingMember(C1FlexGridBase grid, string dataMember)
	{
		Grid = grid;
		BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(dataMember);
		// May have an exception here and have to undo the changes if so:
		BindingMemberInfo old_bmi = BindingMember;
		try
		{ SetBinding(DataSource, bindingMemberInfo, false); }
		catch(Exception ex)
		{
			Grid.OnError(-1, -1, ex, true);
			BindingMember = old_bmi;
		}
		// If no exception has occured those grid members will be set by SetBinding():
	}

	/// <summary>
	/// Same rollback pattern as SetBindingMember, but it restores both the source and the member
	/// when SetBinding throws.
	/// </summary>
	internal void SetDataSourceAndMember(C1FlexGridBase grid, object dataSource, string dataMember)
	{
		// May have an exception here, and have to undo the changes if so:
		Grid = grid;
		object old_ds = DataSource;
		BindingMemberInfo old_bmi = BindingMember;
		try
		{ SetBinding(dataSource, new BindingMemberInfo(dataMember), false); }
		catch(Exception ex)
		{
			Grid.OnError(-1, -1, ex, true);
			DataSource = old_ds;
			BindingMember = old_bmi;
		}
		// If no exception has occured those grid members will be set by SetBinding():
	}

	// forceUpdate - Always update the binding, even if bindingMember and
	//               dataSource are equal.
	internal void Rebind(C1FlexGridBase grid, bool forceUpdate)
	{
		// forceUpdate makes SetBinding call RefreshGrid even when neither the source nor the
		// member changed.
		Grid = grid;
		SetBinding(DataSource, BindingMember, forceUpdate);
	}
	#endregion Constructors

	#region Dispose

	/// <summary>
	/// Detaches every handler that SetBinding attaches, so the old source no longer drives this
	/// grid. Removing a handler that was never added does nothing, so the call is harmless when
	/// nothing is bound.
	/// </summary>
	internal void Unbind()
	{
		if (DataSource is IComponent)
			((IComponent)DataSource).Disposed -= new EventHandler(DataSource_Disposed);

		if (ListSource != null && ListSource.SupportsChangeNotification)
			ListSource.ListChanged -= new ListChangedEventHandler(List_ListChanged);

		if (ItemManager != null)
		{
			ItemManager.PositionChanged -= new EventHandler(CM_PositionChanged);
			ItemManager.ItemChanged -= new ItemChangedEventHandler(CM_ItemChanged);
		}

		DataSource = null;
		ListSource = null;
		ItemManager = null;
		return;
	}
	#endregion Dispose

	#region Resolve Binding

	/// <summary>
	/// Both change flags are computed before the guard and before the fields are overwritten below.
	/// Otherwise DataSource and BindingMember would already equal the arguments, and no refresh
	/// would happen.
	/// </summary>
	protected void SetBinding(object dataSource, BindingMemberInfo bindingMember, bool forceUpdate)
	{
		bool dsNew, bmiNew;
		dsNew = dataSource != DataSource;
		bmiNew = !BindingMember.Equals(bindingMember);
		if (_loading)
			return;
		_loading = true;
		try
		{
			if (Grid != null)
			{
				// Ends any open cell edit and resets the new-row state before the rows behind them
				// are replaced.
				Grid.FinishEditing(true);
				Grid.AddNewRowManager.Reset();
			}
			// Stop waiting for notifications from old datasource, if any:
			if (DataSource is IComponent)
				((IComponent)DataSource).Disposed -= new EventHandler(DataSource_Disposed);
			DataSource = dataSource;
			BindingMember = bindingMember;
			// Wait for notifications if the datasource is disposed:
			if (DataSource is IComponent)
				((IComponent)DataSource).Disposed += new EventHandler(DataSource_Disposed);

			IBindingList newDlt = null;
			CurrencyManager newCM = null;
			BindingContext context = Grid.BindingContext;
			// Grids that are not on a form have no BindingContext. While an update is in progress,
			// a fresh context still lets the binding resolve.
			if (context == null && Grid.IsUpdating)
				context = new BindingContext(); // For non-parented controls use a default, preserving the binding
			if (dataSource != null && dataSource != Convert.DBNull && null != context)
			{
				try
				{
					// The indexer returns a BindingManagerBase. The cast assumes a list manager,
					// so a source that yields a property manager throws here and goes to the error
					// path.
					newCM = (CurrencyManager)context[dataSource, bindingMember.BindingMember];
				}
				catch(Exception ex)
				{
					// Cleared here as well as in the finally block, because OnError may run user
					// code that rebinds.
					_loading = false;
					Grid.OnError(-1, -1, ex, true);
					return;
				}
				newDlt = newCM.List as IBindingList;
			}

			Source = null;

			if (newDlt != null)
			{
				Source = ReflectiveBoundGridSource.GetDataSource(newDlt);
				if (Source != null)
					Source.SetBoundControl(this, Grid.Name);
			}

			// Handlers are moved only when the manager or list object actually changes. This keeps
			// a rebind to the same list from attaching a handler twice.
			if (!object.ReferenceEquals(ItemManager, newCM) || !object.ReferenceEquals(ListSource, newDlt))
			{
				if (ListSource != null && ListSource.SupportsChangeNotification)
					ListSource.ListChanged -= new ListChangedEventHandler(List_ListChanged);

				if (ItemManager != null)
				{
					ItemManager.PositionChanged -= new EventHandler(CM_PositionChanged);
					ItemManager.ItemChanged -= new ItemChangedEventHandler(CM_ItemChanged);
				}

				ItemManager = newCM;
				ListSource = newDlt;
				DataSourceFactory = false;

				if (ItemManager != null)
				{
					ItemManager.PositionChanged += new EventHandler(CM_PositionChanged);
					ItemManager.ItemChanged += new ItemChangedEventHandler(CM_ItemChanged);
				}

				if (ListSource != null && ListSource.SupportsChangeNotification)
				{
					ListSource.ListChanged += new ListChangedEventHandler(List_ListChanged);
					DataSourceFactory = true;
				}
			}

			// A manager with no cached properties has never been loaded into the grid, so the grid
			// must be rebuilt even if the source and member look unchanged.
			if (ItemManager != null && ItemProperties == null)
				forceUpdate = true;

			if (dsNew || bmiNew || forceUpdate)
				RefreshGrid();

			// Once unbound, any filter definition left from the previous source is dropped and the
			// grid is told to redraw everything.
			if (ItemManager == null && Grid != null)
			{
				Grid.FilterDefinition = null;
				Grid.DataStore.NotifyChanged(GridChangedTypeEnum.GridChanged);
			}
		}
		finally
		{
			_loading = false;
		}
	}

	/// <summary>
	/// With no manager, it clears content only once, when ItemProperties still holds the old
	/// schema. Otherwise it reloads the schema, sizes the rows to the item count, regenerates or
	/// updates the columns, restores the current row and the sort glyphs, and raises OnDataRefresh
	/// with a Reset.
	/// </summary>
	protected void RefreshGrid()
	{
		if (ItemManager == null)
		{
			if (ItemProperties != null && Grid != null)
			{
				ItemProperties = null;
				Grid.Clear(ClearFlags.Content);
				// Clear the data-binding information in the 'binding' columns
				if(Grid.IsInDesignMode())
				foreach(Column col in Grid.Cols)
					if (col.Name != null)
					{
						col.Name		= null;
						col.DataType	= null;
						col.Style		= null;
					}
				
				Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
			}
			return;
		}

		try
		{
			Grid.BeginUpdate();
			ItemProperties = ItemManager.GetItemProperties();

			int frozen = Grid.Rows.Frozen;
			// Shrinks to the fixed rows first, then grows to the fixed rows plus the value from
			// GetFirstColumnIndex. The frozen count is saved around this and restored afterwards.
			Grid.Rows.ResizeRows(Grid.Rows.Fixed, false, true);
			Grid.Rows.ResizeRows(Grid.Rows.Fixed+GetFirstColumnIndex(), false, true);
			Grid.Rows.Frozen = frozen;

			LastCount = ItemManager.Count;

			if (Grid.autoGenerateColumns)
			{
				if (!Grid.IsEditing)
				{
					// Grouping is detached while the columns are removed and re-added, then put
					// back once the new columns exist.
					IList<GroupDescription> save = Grid.GroupDescriptions;
					Grid.GroupDescriptions = null;
					frozen = Grid.Cols.Frozen;
					Grid.Cols.SetCount(Grid.Cols.Fixed, false);
					foreach (PropertyDescriptor pd in ItemProperties)
						AddColumn(pd);
					Grid.Cols.Frozen = frozen;
					Grid.GroupDescriptions = save;
				}
				else
				{
					// Just update the column settings applying from attributes
					foreach (PropertyDescriptor pd in ItemProperties)
						UpdateColumn(pd);
				}
			}

			int newCol = Grid.Col;
			if (newCol >= Grid.Cols.Count)
				newCol = -1;
			// Row -1 clears the row selection. The column is kept only while it still exists, and
			// CM_PositionChanged then selects the row of the manager's current item.
			Grid.Select(-1, newCol);
			CM_PositionChanged(this, null);
			// UpdateDepth of 1 means only this method's BeginUpdate is active, so the horizontal
			// scroll resets only for a top-level refresh.
			if (Grid.LeftCol > Grid.Cols.Fixed + Grid.Cols.Frozen && Grid.UpdateDepth <= 1)
				Grid.LeftCol = 0;

			ApplySortState();
			if (!Grid.IsEditing && Grid.AutoResize)
				Grid.AutoSizeCols();
		}
		finally
		{
			Grid.EndUpdate();
		}
		Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
	}

	/// <summary>
	/// Columns for byte arrays and list-valued properties are added hidden and read-only. Image
	/// columns stay visible but read-only. DataView sources take their captions from
	/// DataColumn.Caption, and UpdateColumn then applies any attribute overrides over these
	/// defaults.
	/// </summary>
	internal void AddColumn(PropertyDescriptor pd)
	{
		Column col = Grid.Cols.Add();
		col.Name = pd.Name;
		col.Caption = pd.DisplayName;
		col.AllowEditing = !pd.IsReadOnly;
		col.DataType = pd.PropertyType;
		col.Visible = true;
		if (col.DataType == typeof(byte[]) || typeof(System.Collections.IList).IsAssignableFrom(col.DataType))
			col.Visible = col.AllowEditing = false;
		if (typeof(Image).IsAssignableFrom(col.DataType))
			col.AllowEditing = false;

		if (ItemManager != null)
		{
			DataView dv = ItemManager.List as DataView;
			if ( 
				dv != null             // Aplly captions from DataColumns
				&& dv.Table.Columns.Contains(pd.Name)
				)
			{
				DataColumn dc = dv.Table.Columns[pd.Name];
				col.Caption = dc.Caption;
			}
		}
		UpdateColumn(pd);
	}

	/// <summary>
	/// Applies the settings gathered by GetGridColumnInfos to the column named after the
	/// descriptor. A key that is missing leaves that setting unchanged. Validation rules are added
	/// to EditorValidation only when the column has one.
	/// </summary>
	private void UpdateColumn(PropertyDescriptor pd)
	{
		Column col = Grid.Cols[pd.Name];
		if (col == null) // Do nothing if no column object exists to be linked to the PropertyDescriptor
			return;
		// Apply Display Attributes
		System.Collections.IDictionary ci = GetGridColumnInfos(pd);
		if (ci != null)
		{
			if (ci.Contains("Caption"))
				col.Caption = (string)ci["Caption"];
			if (ci.Contains("Visible"))
				col.Visible = (bool)(ci["Visible"]);
			if (ci.Contains("AllowEditing"))
				col.AllowEditing = (bool)(ci["AllowEditing"]);
			if (ci.Contains("Format"))
				col.Format = (string)(ci["Format"]);
			// A RequiredRule is created when either key is present, so an error message alone
			// still adds the rule with its default AllowEmptyStrings.
			if (ci.Contains("AllowEmptyStrings") || ci.Contains("RequiredErrorMessage"))
			{
				RequiredRule rr = new RequiredRule();
				if (ci.Contains("AllowEmptyStrings"))
					rr.AllowEmptyStrings = (bool)ci["AllowEmptyStrings"];
				if (ci.Contains("RequiredErrorMessage"))
					rr.ErrorMessage = (string)ci["RequiredErrorMessage"];
				col.EditorValidation?.Add(rr);
			}
			if (ci.Contains("MinimumLength") || ci.Contains("MaximumLength") || ci.Contains("StringLengthErrorMessage"))
			{
				StringLengthRule slr = new StringLengthRule();
				if (ci.Contains("MinimumLength"))
					slr.MinimumLength = (int)ci["MinimumLength"];
				if (ci.Contains("MaximumLength"))
					slr.MaximumLength = (int)ci["MaximumLength"];
				if (ci.Contains("StringLengthErrorMessage"))
					slr.ErrorMessage = (string)ci["StringLengthErrorMessage"];
				col.EditorValidation?.Add(slr);
			}
			if (ci.Contains("Minimum") || ci.Contains("Maximum") || ci.Contains("RangeErrorMessage"))
			{
				RangeRule rr = new RangeRule();
				// Minimum and Maximum are stored as objects, already converted by
				// GetGridColumnInfos to the attribute's operand type.
				if (ci.Contains("Minimum"))
					rr.Minimum = ci["Minimum"];
				if (ci.Contains("Maximum"))
					rr.Maximum = ci["Maximum"];
				if (ci.Contains("RangeErrorMessage"))
					rr.ErrorMessage = (string)ci["RangeErrorMessage"];
				col.EditorValidation?.Add(rr);
			}
			if (ci.Contains("OtherProperty") || ci.Contains("CompareErrorMessage"))
			{
				CompareRule cr = new CompareRule();
				if (ci.Contains("OtherProperty"))
					cr.OtherProperty = (string)ci["OtherProperty"];
				if (ci.Contains("CompareErrorMessage"))
					cr.ErrorMessage = (string)ci["CompareErrorMessage"];
				col.EditorValidation?.Add(cr);
			}
			if (ci.Contains("EditMask"))
				col.EditMask = (string)ci["EditMask"];

			if (ci.Contains("HorizontalAlignment"))
				switch ((int)ci["HorizontalAlignment"])
				{
					case 0: // General
						col.TextAlign = TextAlignEnum.GeneralCenter;
						break;
					case 1: // Left
					case 4:
						col.TextAlign = TextAlignEnum.LeftCenter;
						break;
					case 2: // Center
						col.TextAlign = TextAlignEnum.CenterCenter;
						break;
					case 3: // Right
						col.TextAlign = TextAlignEnum.RightCenter;
						break;
				}

			if (ci.Contains("ItemList") && ci.Contains("ItemListIsLookup"))
			{
				if ((bool)(ci["ItemListIsLookup"])) //True if the editor supports a multi-column list
				{
					System.ComponentModel.ITypedList il = ci["ItemList"] as System.ComponentModel.ITypedList;
					if (il != null)
					{
						// Lookup lists become a multi-column map keyed by the "Value" field that
						// shows "DisplayValue".
						MultiColumnDictionary d = new MultiColumnDictionary(il, "Value", new string[] { "DisplayValue" }, 0);
						col.DataMap = d;
					}
				}
				else
				{
					System.Collections.IList il = ci["ItemList"] as System.Collections.IList;
					if (il != null)
					{
						System.Collections.Specialized.ListDictionary d = new System.Collections.Specialized.ListDictionary();
						// Every element must be a DictionaryEntry, or the foreach cast throws. A
						// repeated key overwrites the earlier entry.
						foreach (System.Collections.DictionaryEntry de in il)
							d[de.Key] = de.Value;
						col.DataMap = d;
					}
				}
			}
		}
	}

	// Collects the column settings from the property descriptor or from its data annotation attributes
	private IDictionary GetGridColumnInfos(PropertyDescriptor pd)
	{
		// A public parameterless C1DataGetColumnInfo method on the descriptor takes priority. If
		// it throws, the attributes are read instead. If it returns something other than an
		// IDictionary, the result is null and no attributes are read.
		Type pdt = pd.GetType();
		MethodInfo mi = pdt.GetMethod("C1DataGetColumnInfo");
		if ((mi != null && mi.GetParameters().Length == 0))
			try { 
				return mi.Invoke(pd, null) as IDictionary; 
			}
			catch
			{ }

		// Stays null until some attribute yields a non-null value, so a property with no relevant
		// attributes returns null. Attributes are read in declaration order, so a later one
		// overwrites a key set by an earlier one. For example, a non-null ShortName replaces Name
		// as the Caption.
		Dictionary<string, object> ci = null;
		foreach (Attribute a in pd.Attributes)
			if (a is System.ComponentModel.DisplayNameAttribute)
			{
				AssignDataAnnotations(ref ci, a, "DisplayName", "Caption");
			}
			else if (a is System.ComponentModel.DataAnnotations.DisplayAttribute)
			{
				AssignDataAnnotations(ref ci, a, "Name", "Caption");
				AssignDataAnnotations(ref ci, a, "ShortName", "Caption");
				AssignDataAnnotations(ref ci, a, "AutoGenerateField", "Visible");
			}
			else if (a is System.ComponentModel.DataAnnotations.DisplayFormatAttribute)
			{
				AssignDataAnnotations(ref ci, a, "DataFormatString", "Format");
			}
			else if (a is System.ComponentModel.DataAnnotations.EditableAttribute)
			{
				AssignDataAnnotations(ref ci, a, "AllowEdit", "AllowEditing");
			}
			else if (a is System.ComponentModel.DataAnnotations.RequiredAttribute)
			{
				AssignDataAnnotations(ref ci, a, "AllowEmptyStrings", "AllowEmptyStrings");
				AssignDataAnnotations(ref ci, a, "ErrorMessage", "RequiredErrorMessage");
			}
			else if (a is System.ComponentModel.DataAnnotations.StringLengthAttribute)
			{
				AssignDataAnnotations(ref ci, a, "MinimumLength", "MinimumLength");
				AssignDataAnnotations(ref ci, a, "MaximumLength", "MaximumLength");
				AssignDataAnnotations(ref ci, a, "ErrorMessage", "StringLengthErrorMessage");
			}
			else if (a is System.ComponentModel.DataAnnotations.RangeAttribute)
			{
				if (ci == null)
					ci = new Dictionary<string, object>();
				System.ComponentModel.DataAnnotations.RangeAttribute ra = (System.ComponentModel.DataAnnotations.RangeAttribute)a;
				// Range bounds are converted to OperandType. For a range of "1" to "10" over int,
				// the rule gets the ints 1 and 10 rather than strings.
				ci["Minimum"] = Types.Coerce(ra.Minimum, ra.OperandType, true);
				ci["Maximum"] = Types.Coerce(ra.Maximum, ra.OperandType, true);
				AssignDataAnnotations(ref ci, a, "ErrorMessage", "RangeErrorMessage");
			}
			else if (a is System.ComponentModel.DataAnnotations.CompareAttribute)
			{
				AssignDataAnnotations(ref ci, a, "OtherProperty", "OtherProperty");
				AssignDataAnnotations(ref ci, a, "ErrorMessage", "CompareErrorMessage");
			}
		return ci;
	}

	/// <summary>
	/// Copies one attribute property into the dictionary by reflection. The dictionary is created
	/// only when the first non-null value arrives, which is why it is passed by ref. A missing
	/// property, a null value or a getter that throws adds nothing.
	/// </summary>
	private void AssignDataAnnotations(ref Dictionary<string, object> di, object o, string propertyName, string destinationKey)
	{
		PropertyInfo pi = o.GetType().GetProperty(propertyName);
		if (pi != null)
			try
			{
				object v = pi.GetValue(o, null);
				if (v != null)
				{
					if (di == null)
						di = new Dictionary<string, object>();
					di[destinationKey] = v;
				}
			}
			catch { }
	}

	// Applies the sorting of the bound list to the grid columns
	internal bool ApplySortState()
	{
		GridEngine store = Grid.DataStore;
		// Clears the column sort state on every call, so a list that is no longer sorted also
		// loses its sort glyphs before the early returns below.
		store.ColumnSorts = new List<Column>();

		IBindingList dlt = ListSource;
		if (dlt == null || !dlt.SupportsSorting || !dlt.IsSorted)
			return false;
		PropertyDescriptor pd = dlt.SortProperty;
		IBindingListView dlt2 = dlt as IBindingListView;
		if (pd == null && dlt2 == null)
			return false; // Nothing to do if no sorten property

		List<int> sortColumns = new List<int>();
		List<SortFlags> sortFlags = new List<SortFlags>();

		// SortDescriptions from an IBindingListView take precedence over the single SortProperty.
		// Descriptions whose property has no grid column are skipped.
		if (dlt2 != null && dlt2.SortDescriptions != null)
		{
			for (int i = 0; i < dlt2.SortDescriptions.Count; i++)
				if ((pd = dlt2.SortDescriptions[i].PropertyDescriptor) != null)
				{
					Column col2 = Grid.Cols[pd.Name];
					if (col2 != null)
					{
						sortColumns.Add(col2.Index);
						sortFlags.Add((dlt2.SortDescriptions[i].SortDirection == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
					}
				}
		}
		else if (pd != null)
		{
			Column col2 = Grid.Cols[pd.Name];
			if (col2 != null)
			{
				sortColumns.Add(col2.Index);
				sortFlags.Add((dlt.SortDirection == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
			}
		}

		// Returns true only when at least one sorted property matched a grid column.
		if (sortColumns.Count == 0)
			return false;

		store.SetColumnSorts(sortFlags, sortColumns);
		return true;
	}

	/// <summary>
	/// Used when grouping is active. A sort on a property that already has a GroupDescription only
	/// changes that description's direction. Other properties are appended as sort-only
	/// ColumnGroupDescriptions.
	/// </summary>
	private void SetMultiSortColumns(List<ListSortDescription> list)
	{
		IList<GroupDescription> gb = Grid.GroupDescriptions;
		bool first = Grid.AllowSorting == AllowSortingEnum.MultiColumn;

		foreach (ListSortDescription lsd in list)
		{ // Assign the sortclause to multisort
			GroupDescription gbi = GetSortPropertyLGroup(lsd.PropertyDescriptor.Name);
			if (gbi != null) // Found an existing GroupDescription that will handle our sorted column
			{
				gbi.SortDirection = lsd.SortDirection;
			}
			else
			{
				// When AllowSorting is not MultiColumn, trailing sort-only descriptions are
				// removed once, before the first append. For example, [group Country, sort Name]
				// sorted by Price becomes [group Country, sort Price].
				if (!first) // Unless sorting on multiple columns, remove the trailing sort-only descriptions first
				{
					first = true;
					while(gb.Count>0 && gb[gb.Count-1] is ColumnGroupDescription)
						gb.RemoveAt(gb.Count-1);
				}

				// Add the sort option as a new sort-only description at the end of the list.
				ColumnGroupDescription gbn = new ColumnGroupDescription(lsd.PropertyDescriptor.Name, lsd.SortDirection);
				Grid.GroupDescriptions.Add(gbn);
			}
		}
	}

	/// <summary>
	/// Returns the first GroupDescription for the property, or null when none matches.
	/// </summary>
	private GroupDescription GetSortPropertyLGroup(string propertyDescriptorName)
	{
		foreach (GroupDescription gb in Grid.GroupDescriptions)
			if (gb.PropertyName == propertyDescriptorName)
				return gb;
		return null;
	}

	#endregion Resolve Binding

	#region Change Views

	private void DataSource_Disposed(object sender, EventArgs e)
	{
		// forceUpdate makes RefreshGrid run with a null manager, which clears the grid's content.
		SetBinding(null, new BindingMemberInfo(String.Empty), true);
	}

	// handler of the ListChanged event of the binding list (IBindingList)
	private void List_ListChanged(object sender, ListChangedEventArgs e)
	{
		int row, prevDataIndex;
		bool repaint = false;
		RowCollection rows = Grid.Rows;
		// Number of grid rows per data item: 1 normally, or MultiRow.RowCount when
		// MultiRow.IsSorted.
		int nHardRows = GetNumberOfHardRows();

		switch (e.ListChangedType)
		{
			case ListChangedType.ItemChanged: // Item with DataIndex=e.NewIndex is changed
				// Find the row with the e.NewIndex,
				row = GetGridRowIndex(e.NewIndex);
				// A row that is not found, for example inside a collapsed group, cannot be
				// repainted alone, so the whole grid is reset.
				if (row < 0) // ItemChanged events from a grouped view may cause rows to be collapsed to identify the row
					goto case ListChangedType.Reset;
				// Stays -1 when the event names no property.
				prevDataIndex = -1;
				if (e.PropertyDescriptor != null)
				{			
					string fieldName = e.PropertyDescriptor.Name;
					prevDataIndex = Grid.Cols.IndexOf(fieldName);
				}

				if ((MultiRow.IsSorted)) // Repaint only one affected cell
				{
					CellRange rg = (MultiRow.GetCellRange(row, prevDataIndex));
					Grid.DataStore.NotifyChanged(GridChangedTypeEnum.RepaintRange, rg);
				}
				else Grid.DataStore.NotifyChanged(GridChangedTypeEnum.RepaintRange, row, prevDataIndex);
				repaint = true;
				break;
	  
			case ListChangedType.ItemAdded: // New object at some position
				// A count equal to LastCount means the rows already include this item.
				if (ItemManager.Count == LastCount)
					return;
				// DataIndex doesn't necessarily specify the position in which the object
				// should be added...
				row = GetGridRowIndex(e.NewIndex);
				if (row < 0)
				{ // Item wasn't found, find a place to insert it
					// If no row holds the new index yet, the item is appended, just before the
					// add-new row when that row is shown.
					row = rows.Count;
					if (Grid.AddNewRowManager.IsActive())
						row -= 1; // A new row is visible, insert before it
				}

				// Inserts one row per item row. With 3 rows per item, rows row, row+1 and row+2
				// are added.
				rows.InsertRowAt(row, false);
				for (int i = 1; i < nHardRows; i++)
					rows.InsertRowAt(row + i, false);

				// An insert at the top with no old index uses RepositionItems(false), which calls
				// Grid.Select with false as its third argument.
				if (e.OldIndex == -1 && e.NewIndex == 0)
				{
					RepositionItems(false);
				}

				LastCount = ItemManager.Count;
				if (row < rows.Count)
				{
					// If the row at the insertion point does not hold the new index, the grid
					// order no longer matches the list, so it resets.
					if (rows[row] != null && rows[row].DataIndex != e.NewIndex)
						goto case ListChangedType.Reset; // New item added in a position that breaks sort
				}

				repaint = true;
				break;

			case ListChangedType.ItemDeleted:
				row = GetGridRowIndex(e.NewIndex);
				if (row < 0)
					goto case ListChangedType.Reset; // Reload the grid, unkown item removed...

				// Find how many rows with a valid dataRef
				int nRows = 0;
				// Counts data rows, skipping the detail row that follows a RowWithDetails.
				for (int i = rows.Fixed; i < rows.Count; i++)
					if (rows[i].DataIndex > -1)
					{
						nRows++;
						if ((rows[i] as RowWithDetails)?.DetailRow != null)
							i++; // Skip detail-rows
					}

				int gridDataCount = GetFirstColumnIndex();
				// GetFirstColumnIndex already reflects the reduced manager count. If the grid
				// count matches it, the deletion is already applied and the handler returns early,
				// without ApplySortState or OnDataRefresh.
				if (gridDataCount == nRows)
					return;
	
				// Anything other than exactly one extra grid item forces a reset. For example, a
				// count of 9 against 10 data rows removes one row, but 8 against 10 resets.
				if (gridDataCount != (nRows - 1))
					goto case ListChangedType.Reset; // This should not happen

				rows.RemoveRowAt(row, false);
				// Removes at the same index repeatedly, because each removal shifts the item's
				// next row into that position.
				for (int i = 1; i < nHardRows; i++)
					rows.RemoveRowAt(row, false);
				LastCount = ItemManager.Count;
				CM_PositionChanged(this, null);
				repaint = true;
				break;

			case ListChangedType.ItemMoved: // DataIndex of the moved item is stored in
				// e.NewIndex, e.OldIndex  contains the old position
				int oldRow = GetGridRowIndex(e.NewIndex); // This row has dataIndex = e.NewIndex
				int oldPos = GetGridRowIndex(e.OldIndex); // Previous position for item
				if (oldRow < 0 || oldPos < 0)
				{ // Item wasn't found in current grid, reset the grid:
					// When the old position is missing and the manager has no current item, the
					// manager is refreshed before the reset.
					if (oldPos < 0 && ItemManager.Position < 0)
						ItemManager.Refresh();
					goto case ListChangedType.Reset;
				}
				int old = Grid.Row;
				rows.MoveRowAt(oldPos, oldRow, false);
				CM_PositionChanged(this, null);
				// If the moved row was current and the move changed Grid.Row, the current row is
				// restored.
				if (oldRow == old && Grid.Row != old) 
				{
					Grid.Row = old; 	// Preserve current item and selection, but IsCurrent-flag and RowSel (multi-selection)
					// is lost.
				}		
				repaint = true;
				break;

			case ListChangedType.Reset:
				PendingEdit = false;
				Grid.RefreshCellBuffer();
				try
				{
					Grid.BeginUpdate();
					int newRowCount = Grid.AddNewRowManager.IsActive() ? 1 : 0;
					bool gotRows = rows.Count > rows.Fixed + newRowCount;
					// Expected rows are the fixed rows plus the items times the rows per item. For
					// example, 1 fixed row, 10 items and 2 rows per item give 21, plus 1 when the
					// add-new row is shown.
					int cnt = rows.Fixed + this.ItemManager.Count * nHardRows;
					// A row count mismatch or any row at a group level (MaxLevel above -1)
					// rebuilds the rows from the fixed rows up, keeping the frozen count.
					if(rows.Count != (cnt + newRowCount) || rows.MaxLevel > -1)
					{
						int fr = rows.Frozen;
						rows.ResizeRows(rows.Fixed, false, true);
						rows.ResizeRows(cnt, false, true);
						rows.SetFrozen(fr, false);
					}
					LastCount = ItemManager.Count;
					CM_PositionChanged(this, null);
					if (Grid.Row >= 0 && Grid.SelectionMode == SelectionModeEnum.ListBox)
						rows[Grid.Row].SetFlag(ChangeFlags.Data, true); // Make the current datarow selected again
					bool showSelected = rows.Count > rows.Fixed;
					//If this is the first set of data loaded into the FlexGrid, then
					//do an AutoSizeCols.
					if (!gotRows && showSelected)
					{
						if (this.Grid.AutoResize)
							Grid.AutoSizeCols();
					}

					if (this.Grid.AllowFiltering) 
					{
						bool isFiltering = false;
						// Filters are applied again only when some column has an active filter.
						foreach (Column column in this.Grid.Cols)
						{
							IC1ColumnFilter filter = column.Filter;
							if (filter != null && filter.IsActive) 
							{
								isFiltering = true;
								break;
							}
						}
						if (isFiltering)
							Grid.ApplyFilters();
					}
				}
				finally
				{
					Grid.EndUpdate();
				}
				repaint = true;
				break;

			case ListChangedType.PropertyDescriptorAdded:
				// Use grid properties to layout columns instead of adding into it
				// Doens't have to be the last column, but it's a nice touch...
				ItemProperties = ItemManager.GetItemProperties();
				if (null != Grid && !Grid.AutoGenerateColumns)
					CellsChanged(e.PropertyDescriptor);
				else
					AddColumn(ItemProperties[ItemProperties.Count - 1]);
				repaint = true;
				break;

			case ListChangedType.PropertyDescriptorDeleted:
				PropertyDescriptorCollection fldsT =ItemManager.GetItemProperties();

				if (null != Grid && !Grid.AutoGenerateColumns)
				{
					ItemProperties = fldsT;
					CellsChanged(e.PropertyDescriptor);
					repaint = true;
					break;
				}

				// find attribute that does not exists...
				int j = 0;
				// Finds the first index where the old and new schemas differ. For old [A, B, C]
				// and new [A, C], j is 1 and column B is removed. If the new list is a prefix of
				// the old one, j ends at the first missing entry.
				for (; j < fldsT.Count; j++)
					if (!ItemProperties[j].Equals(fldsT[j]))
						break;

				// remove column associated with that attribute...
				if (j < ItemProperties.Count)
				{
					Column col = Grid.Cols[ItemProperties[j].Name];
					if (col != null)
					{
						Grid.Cols.Remove(col.Index);
						ItemProperties = fldsT;
						repaint = true;
					}
				}
				break;
		}

		// Recorded again for every handled change, so CM_PositionChanged can sync after the rows
		// are rebuilt.
		LastCount = ItemManager.Count;
		ApplySortState();
		if (!repaint)
			Rebind(Grid, true);
		else
			Grid.OnDataRefresh(e);
		return;
	}

	/// <summary>
	/// Repaints every row of the column bound to pd. It does nothing when pd is null or has no
	/// column.
	/// </summary>
	private void CellsChanged(PropertyDescriptor pd)
	{
		if (null == pd)
			return;
		int i = Grid.Cols.IndexOf(pd.Name);
		if (i >= 0)
			Grid.DataStore.NotifyChanged(GridChangedTypeEnum.RepaintRange, 0, i, Grid.Rows.Count - 1, i);
	}

	private void CM_ItemChanged(object sender, ItemChangedEventArgs e)
	{
		// A negative index means the manager's list itself may have changed. The ListChanged
		// handler moves to the new list object, and a Reset rebuilds the rows.
		if (e.Index < 0) // whole list property changed
		{
			if (ListSource == ItemManager.List) // Don't do anything if BindingListView hasn't changed
				return;
			if (ListSource != null && ListSource.SupportsChangeNotification)
				ListSource.ListChanged -= new ListChangedEventHandler(List_ListChanged);
			ListSource = ItemManager.List as IBindingList;
			if (ListSource != null && ListSource.SupportsChangeNotification)
				ListSource.ListChanged += new ListChangedEventHandler(List_ListChanged);
			ListChangedEventArgs le = new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
			this.List_ListChanged(this, le);
		}
		else if (ListSource == null || !ListSource.SupportsChangeNotification)
		{
			// If binding source does not support IBindingList events, changes to a single item
			// at a given index will trigger a ListChangedEventArgs event. This happens when a
			// DataSource is a single object implemeting IList.
			ListChangedEventArgs le = new ListChangedEventArgs(ListChangedType.ItemChanged, e.Index, e.Index);
			// Lists without change notification get only this per-item signal, so it is turned
			// into an ItemChanged event.
			List_ListChanged(this, le);
		}
	}

	private void CM_PositionChanged(object Sender, EventArgs e)
	{
		if (Grid.RequestedScrollPosition.KeepEditing)
			return;
		// While the item count differs from LastCount, positions would map to rows built for a
		// different list, so syncing waits for the rebuild.
		if (ItemManager.Count != LastCount)
			return; // Don't update the current cell, unless the grid has been rebuilt
		RepositionItems();
	}

	/// <summary>
	/// Selects the grid row of the manager's current item, or no row when there is none. If the row
	/// is already current but a multi-row selection is open, the selection collapses to it. When no
	/// row holds the item, the grid is left unchanged.
	/// </summary>
	internal void RepositionItems(bool defaultPosition = true)
	{
		int pos = ItemManager.Position;
		if (pos < 0)
		{
			Grid.Row = -1;
			return;
		}

		int row = GetGridRowIndex(pos);
		if (row >= 0)
		{
			if (Grid.Row != row)
				Grid.Select(row, Grid.Col, defaultPosition);
			else
			{
				if (Grid.RowSel != row)
					Grid.Select(row, Grid.Col, false);
			}
		}
		return;
	}

	#endregion Change Views

	#region Change Data Sources

	internal string FormatCellValue(object value, int col)
	{
		// Formats with the column's descriptor converter in the current culture. If conversion
		// throws, the raw value's ToString is used.
		PropertyDescriptor pd = ItemProperties[Grid.Cols[col].Name];
		try
		{
			value = pd.Converter.ConvertToString(null, CultureInfo.CurrentCulture, value);
		}
		catch
		{ }
		return value.ToString();
	}

	/// <summary>
	/// Returns null for non-data rows and for data indexes past the end of the list.
	/// </summary>
	internal object GetRowItem(int row)
	{
		int dataIndex = GetDataIndex(row);
		if (dataIndex < 0)
			return null;
		if (ItemManager != null && ItemManager.List != null && dataIndex < ItemManager.List.Count)
			return ItemManager.List[dataIndex];
		return null;
	}

	internal object GetCellValue(int row, int col)
	{
		try
		{
			int dataIndex = GetDataIndex(row);
			if (dataIndex < 0)
				return null;
			object item = ItemManager.List[dataIndex];
			string fieldName = GetFieldName(row, col);
			PropertyDescriptor pd = ItemProperties[fieldName];
			// A column name with no matching descriptor is treated as unbound, and its value comes
			// from Grid.OnGetUnboundValue.
			if (pd == null)
			{
				// Not a bound field, let the grid supply the value
				UnboundValueEventArgs args = new UnboundValueEventArgs(row, col, null);
				Grid.OnGetUnboundValue(args);
				return args.Value;
			}
			object value = pd.GetValue(item);
			// A raw value stored in an enum property is turned into the enum through its string.
			// For example, the int 2 is parsed from "2" into the member with value 2.
			if (value != null && value != DBNull.Value && pd.PropertyType.IsEnum && pd.PropertyType != value.GetType())
				value = Enum.Parse(pd.PropertyType, value.ToString(), false);
			return value;
		}
		catch (Exception ex)
		{
			// Errors are reported to the grid, and the cell reads as null.
			Grid.OnError(row, col, ex, true);
		}
		return null;
	}

	internal bool SetCellValue(int row, int col, object value)
	{
		int dataIndex = GetDataIndex(row);
		if (dataIndex < 0)
			return false;
		object item = ItemManager.List[dataIndex];
		string fieldName = GetFieldName(row, col);
		PropertyDescriptor pd = ItemProperties[fieldName];
		bool done = false;
		if (pd == null)
		{
			// Not a bound field, let the grid store the value
			try
			{
				UnboundValueEventArgs args = new UnboundValueEventArgs(row, col, value);
				Grid.OnSetUnboundValue(args);
				done = true;
			}
			catch
			{ }
			return done;
		}

		// The equality check is skipped when coercion produced null from a non-null input.
		object newValue = Types.Coerce(value, item, pd);
		if (newValue != null || value == null)
		{
			if (object.Equals(pd.GetValue(item), newValue))
				return true; // Nothing changed
		}

		IEditableObject editable = item as IEditableObject;
		// BeginEdit comes before the first write so that the item can roll back if a later EndEdit
		// fails.
		if (editable != null)
			editable.BeginEdit();
		try
		{
			pd.SetValue(item, newValue);
			done = true;
		}
		catch
		{ }
		// A null value the property rejects is retried as DBNull.Value, which DataRowView columns
		// use for empty cells.
		if (!done && newValue == null)
		{
			try
			{
				pd.SetValue(item, DBNull.Value);
				done = true;
			}
			catch
			{ }
		}
		if (!done && (newValue != null || value == null))
		{
			try
			{
				pd.SetValue(item, newValue);
				done = true;
			}
			catch
			{ }
		}

		if (done)
		{
			// The edit stays open for the focused current item and for the add-new row being
			// edited. PendingEdit lets CommitPendingEdit or SyncPosition close it later.
			bool keepEditing = dataIndex == ItemManager.Position && Grid.Focused;
			keepEditing |= Grid.AddNewRowManager.IsEditing && Grid.AddNewRowManager.EditRow == row;
			if (keepEditing)
				PendingEdit = true;
			// Without DelayedCommit, EndEdit runs at once, even when PendingEdit was just set.
			if ((Grid.EditOptions & EditFlags.DelayedCommit) == 0)
				keepEditing = false;
			if (editable != null && !keepEditing)
			{
				try
				{
					editable.EndEdit();
				}
				catch (Exception ex)
				{
					Grid.OnError(row, col, ex, true);
					UpdateCurrentRow(editable, ex);
				}
			}
		}
		return done;
	}

	/// <summary>
	/// Commits the pending edit of the current item through both the item and the manager.
	/// Otherwise, if the add-new row holds an added item that is not being edited and the position
	/// is on the last item past the first, the position moves back by one.
	/// </summary>
	internal void CommitPendingEdit()
	{
		IEditableObject dco = null;
		try
		{
			if (PendingEdit && ItemManager.Position > -1)
			{
				dco = ItemManager.Current as IEditableObject;
				if (dco != null) dco.EndEdit();
				ItemManager.EndCurrentEdit();
				PendingEdit = false;
				return;
			}
			AddNewRowManager addNew = Grid.AddNewRowManager;
			if (addNew.IsActive() && addNew.AddedIndex > -1 && addNew.HasAddedItem && !addNew.IsEditing)
			{
				int pos = ItemManager.Position;
				if (pos > 0 && pos >= ItemManager.Count - 1)
					ItemManager.Position = pos - 1;
			}
		}
		catch (Exception ex)
		{
			Grid.OnError(Grid.Row, Grid.Col, ex, true);
			UpdateCurrentRow(dco, ex);
		}
	}

	/// <summary>
	/// Moves the manager to the item of the grid's current row, committing any pending edit first.
	/// Rows with no data index leave the position unchanged.
	/// </summary>
	internal void SyncPosition()
	{
		int pos = ItemManager.Position;
		int dataIndex = GetDataIndex(Grid.Row);
		if (pos != dataIndex)
		{
			IEditableObject dco = null;
			try
			{
				if (PendingEdit && ItemManager.Position > -1)
				{
					dco = ItemManager.Current as IEditableObject;
					if (dco != null) dco.EndEdit();
					ItemManager.EndCurrentEdit();
					PendingEdit = false;
				}
				if (dataIndex >= 0)
					ItemManager.Position = dataIndex;
			}
			catch (Exception ex)
			{
				// On failure, the grid is moved back to the manager's position, and its cell
				// buffer is reloaded before the error is reported.
				CM_PositionChanged(this, null);
				this.Grid.RefreshCellBuffer();
				Grid.OnError(Grid.Row, Grid.Col, ex, true);
				UpdateCurrentRow(dco, ex);
			}
		}
		return;
	}

	// Used to undo changes and restore previous value if an exception occurs
	private void UpdateCurrentRow(IEditableObject dco, Exception ex)
	{
		if (ex is System.Data.ConstraintException && dco != null)
		{
			dco.CancelEdit();
			PendingEdit = false; 
		}
	}

	internal void RemoveRow(int row)
	{
		try
		{
			// Cancels any open edit first, then removes the item at this position in the manager.
			ItemManager.CancelCurrentEdit();
			ItemManager.RemoveAt(row);
		}
		catch (Exception e)
		{
			Grid.OnError(-1, -1, e, true);
		}
	}

	internal void AddRow(int row)
	{
		// In a bound list, inserting before the end of the data rows throws. Other calls add a new
		// item through the manager.
		if (ListSource != null && row < GetFirstColumnIndex())
			throw new System.ArgumentException(Strings.Errors.CannotInsertRowsIfBound);
		try
		{
			ItemManager.AddNew();
		}
		catch (Exception e)
		{
			Grid.OnError( -1, -1, e, true);
		}
	}

	internal void MoveRow(int fromRow, int toRow)
	{
		// Does nothing for sorted lists, because the list order is set by its sort. A DataView
		// source is reordered by copying the row's values into a new DataRow at the target index.
		if (fromRow == toRow)
			return; // Nothing to do

		// If the list is sorted, just return and let the DataCollection sort things into place;
		if (ListSource != null)
			if (ListSource.SupportsSorting && ListSource.IsSorted)
				return;

		// Save datafrom fromRow
		DataView dv = ItemManager.List as DataView;
		if (null != dv)
		{
			DataRow dRow = dv.Table.NewRow();
			dRow.ItemArray = dv.Table.Rows[fromRow].ItemArray;
			dv.Table.Rows.RemoveAt(fromRow);
			dv.Table.Rows.InsertAt(dRow, toRow);
		}
		else
		{
			object o = ItemManager.List[fromRow];
			ItemManager.List.RemoveAt(fromRow);
			ItemManager.List.Insert(toRow, o);
		}
		return;
	}

	/// <summary>
	/// Same as Sort, but exceptions are reported through Grid.OnError and the method returns false.
	/// </summary>
	internal bool TrySort(SortFlags sortFlags, IEnumerable<int> sortedColumns)
	{
		try
		{
			return Sort(sortFlags, sortedColumns);
		}
		catch (Exception e)
		{
			Grid.OnError(-1, -1, e, true);
            return false;
		}
	}

	/// <summary>
	/// Tries several ways to sort, in order. Active grouping merges the sort into the group
	/// descriptions. No sortable columns removes the sort. Advanced sorting on IBindingListView
	/// applies all keys. A multi-key sort on a DataView sets its Sort string. Otherwise
	/// IBindingList.ApplySort is used.
	/// </summary>
	internal bool Sort(SortFlags sortFlags, IEnumerable<int> sortedColumns)
	{
		List<ListSortDescription> List = GetSortDescriptions(sortFlags, sortedColumns);

		IList<GroupDescription> gb = Grid.GroupDescriptions; // Any GroupDescriptions defined?
		if (gb != null && gb.Count > 0)
		{
			SetMultiSortColumns(List); // Apply settings to the group descriptions
			Grid.UpdateGrouping();
			return true;
		}

		if (List.Count == 0) // No columns to sort
		{
			ListSource.RemoveSort();
			Grid.Invalidate();
			return true;
		}

		// Use the IBindingListView to set the sort-clause if available:
		IBindingListView idlv = ListSource as IBindingListView;
		if (idlv != null && idlv.SupportsAdvancedSorting)
		{
			ListSortDescriptionCollection ls = new ListSortDescriptionCollection(List.ToArray());
			idlv.ApplySort(ls);
			return true;
		}

		// Fallback in this order:
		// 1) Use a dataview object if the binding datasource is in the form of one to
		//	  get SQL filter with multiple sortkeys-capabilities.
		DataView dv = ListSource as DataView;
		if (dv != null && List.Count > 1)
		{
			StringBuilder sb = new StringBuilder();
			foreach (ListSortDescription lsDesc in List)
			{
				string fld = lsDesc.PropertyDescriptor.Name;
				// Names with spaces are bracketed. For example, Unit Price descending and Name
				// ascending give "[Unit Price] DESC, Name".
				if (fld.IndexOf(" ") > -1) fld = "[" + fld + "]";   // Ensure fld with spaces are parsed correctly.
				if (sb.Length > 0) sb.Append(", ");
				sb.Append(fld);
				if (lsDesc.SortDirection == ListSortDirection.Descending)
					sb.Append(" DESC");
			}
			dv.Sort = sb.ToString();
			return true;
		}

		if (ListSource == null || !ListSource.SupportsSorting)
			// If no dataview was used, be sure at least to have a IBindingList to
			// sort with the simple sort-clause
			return false;

		// 2) use IBindingList to set the simple sort-clause:
		for (int k = List.Count - 1; k >= 0; k--)
		{
			ListSortDescription lsDesc = List[k];
			ListSource.ApplySort(lsDesc.PropertyDescriptor, lsDesc.SortDirection);
		}

		return true;
	}

	/// <summary>
	/// Skips byte-array, unnamed, unbound and non-sortable columns. With UseColSort, each column's
	/// own Sort flags are used. When both direction flags are set, Ascending wins. Columns with
	/// neither flag are left out.
	/// </summary>
	private List<ListSortDescription> GetSortDescriptions(SortFlags sortFlags, IEnumerable<int> sortedColumns)
	{
		List<ListSortDescription> List = new List<ListSortDescription>();
		if (sortedColumns == null || sortedColumns.Count() == 0)
			return List;
		foreach (int i in sortedColumns)
		{
			Column col = Grid.Cols[i];

			if (col.DataType == typeof(byte[]) || col.Name == null || ItemProperties[col.Name] == null || !col.AllowSorting)
				continue;
			SortFlags tmpFlags = sortFlags == SortFlags.UseColSort ? col.Sort : sortFlags;
			if ((tmpFlags & (SortFlags.Ascending | SortFlags.Descending)) != 0)
			{
				ListSortDirection lsdTmp = ((tmpFlags & SortFlags.Ascending) != 0)
					? ListSortDirection.Ascending : ListSortDirection.Descending;
				List.Add(new ListSortDescription(ItemProperties[col.Name], lsdTmp));
			}
		}
		return List;
	}
	#endregion Change Data Sources

	#region Wrap-around functions
	// Given a dataIndex, find the grid row
	//
	internal int GetGridRowIndex(int dataIdx)
	{
		if (dataIdx < 0)
			return -1;

		RowCollection rows = Grid.Rows;
		// Rows are updated before DataOrdinal is read.
		rows.Update();

		// The scan starts at the item's expected row, so rows before that point are never checked.
		// With 3 rows per item, data index 4 starts at row 12 after the fixed rows.
		int i = GetFirstRowIndex(dataIdx);

		i += rows.Fixed;
		for (; i < rows.Count; i++)
		{
			if (rows[i].DataOrdinal == dataIdx)
				return i;
		}
		return -1; // Not found
	}

	// Given a grid row, find the dataIndex
	//
	internal int GetDataIndex(int r)
	{
		if (r < 0)
			return -1;

		int dataIndex = -1;
		if (Grid != null && Grid.Rows != null)
		{
			Row row = Grid.Rows[r];
			if (null != row)
				dataIndex = row.DataIndex;
		}

		if (ItemManager != null && dataIndex >= ItemManager.Count)
			return -1;

		return dataIndex;
	}

	/// <summary>
	/// Returns the property's position in ItemProperties, not a grid column index. It returns -1
	/// for null or unknown names.
	/// </summary>
	internal int GetColumnIndex(string name)
	{
		if (name == null)
			return -1;

		PropertyDescriptor fld = ItemProperties[name];
		if (fld == null)
			return -1;
		return ItemProperties.IndexOf(fld);
	}

	internal void ThrowNotSupported()
	{
		throw new System.NotSupportedException(Strings.Errors.ActionNotSupportedIfBound);
	}
	#endregion Wrap-around functions

	#region Scrolling

	/// <summary>
	/// Item count the grid rows were last built for, or -1 before the first build. It is compared
	/// with ItemManager.Count to detect rows that are out of date.
	/// </summary>
	internal int LastCount = -1;
	public int GetFirstVisibleRow()
	{
		return GetDataIndex(Grid.TopRow);
	}
	public int GetVisibleRowCount()
	{
		// Difference between the data indexes of the bottom and top visible rows.
		return GetDataIndex(Grid.BottomRow) - GetDataIndex(Grid.TopRow);
	}
	public void ScrollToRow(int firstVisibleRow, int rowCount)
	{
		int newCount = ItemManager.List.Count;
		// Scales a position taken from a list of another size. For example, row 50 of 200 becomes
		// row 25 of 100. The result is clamped to the last item.
		if (rowCount != newCount && rowCount > 0)
			firstVisibleRow = (int)((firstVisibleRow) * (newCount / (double)rowCount));
		if (firstVisibleRow >= newCount)
			firstVisibleRow = newCount - 1;
		Grid.TopRow = (GetGridRowIndex(firstVisibleRow));
		// Scrolling also makes the top visible item the manager's current item.
		if (GetDataIndex(Grid.TopRow) != ItemManager.Position)
			ItemManager.Position = GetDataIndex(Grid.TopRow);
	}
	#endregion Scrolling

	#region Internal multi-rows

	private IMultiRowGrid MultiRow { get { return Grid.DataRefresh; } }

	/// <summary>
	/// With MultiRow.IsSorted, each item takes MultiRow.RowCount consecutive rows, so the item's
	/// first row is the data index times that count.
	/// </summary>
	private int GetFirstRowIndex(int dataIdx)
	{
		if (MultiRow.IsSorted)
			return dataIdx * MultiRow.RowCount;
		return dataIdx;
	}

	private int GetNumberOfHardRows()
	{
		if (!MultiRow.IsSorted) return 1;
		return MultiRow.RowCount;
	}

	/// <summary>
	/// Returns ItemManager.Count, multiplied by MultiRow.RowCount when MultiRow.IsEditable.
	/// </summary>
	private int GetFirstColumnIndex()
	{
		if (!MultiRow.IsEditable) return ItemManager.Count;
		return ItemManager.Count * MultiRow.RowCount;
	}

	private string GetFieldName(int row, int colIndex)
	{
		// With MultiRow.IsSorted, the field depends on both the row and the column position.
		// Otherwise it is the name of the grid column.
		if (MultiRow.IsSorted)
			return MultiRow.GetFieldNameByPos(row, colIndex);
		return Grid.DataStore.Columns[colIndex].Name;
	}

	#endregion Internal multi-rows
}
