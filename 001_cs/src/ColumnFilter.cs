using System;

using System.ComponentModel;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Provides a simple implementation of the <see cref="C1.Win.FlexGrid.IC1ColumnFilter "/> interface.
	/// </summary>
	public class ColumnFilter : IC1ColumnFilter2
	{

		#region ** fields

		private ValueFilter _valueFilter = new ValueFilter();
		private ConditionFilter _conditionFilter = new ConditionFilter();
		private bool _valueFilterEnabled = true;
		private bool _conditionFilterEnabled = true;

		#endregion

		#region ** properties

		/// <summary>
		/// Gets an instance of the <see cref="C1.Win.FlexGrid.ValueFilter "/> class that is used by the <see cref="C1.Win.FlexGrid.ColumnFilter "/>
		/// <para>Used to apply a filter based on the specific values.</para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public ValueFilter ValueFilter
		{
			get
			{
				return _valueFilter;
			}
			internal set
			{
				_valueFilter = value;
			}
		}

		/// <summary>
		/// Gets an instance of the <see cref="C1.Win.FlexGrid.ConditionFilter "/> class that is used by the <see cref="C1.Win.FlexGrid.ColumnFilter "/>
		/// <para>Used to apply a filter based on a user-defined expression - a condition</para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public ConditionFilter ConditionFilter
		{
			get
			{
				return _conditionFilter;
			}
			internal set
			{
				_conditionFilter = value;
			}
		}


		/// <summary>
		/// Gets or sets a value that indicates whether or not the ValueFilter is enabled.  Defaults to true.
		/// </summary>
		public bool ValueFilterEnabled
		{
			get
			{
				return _valueFilterEnabled;
			}
			set
			{
				if (_valueFilterEnabled == value)
				{
					return;
				}
				_valueFilterEnabled = value;
				// Disabling discards the criteria, so re-enabling starts from an empty filter.
				if (!_valueFilterEnabled)
				{
					_valueFilter.Reset();
				}
			}
		}


		/// <summary>
		/// Gets or sets a value that indicates whether or not the ConditionFilter is enabled.  Defaults to true.
		/// </summary>
		public bool ConditionFilterEnabled
		{
			get
			{
				return _conditionFilterEnabled;
			}
			set
			{
				if (_conditionFilterEnabled == value)
				{
					return;
				}
				_conditionFilterEnabled = value;
				// Disabling discards the conditions, as with the value filter.
				if (!_conditionFilterEnabled)
				{
					_conditionFilter.Reset();
				}
			}
		}

		#endregion

		#region ** IC1ColumnFilter interface


		/// <summary>
		/// Gets a value that indicates whether or not the filter is active.
		/// </summary>
		public virtual bool IsActive
		{
			get
			{
				// A subfilter counts only while it is enabled.
				return (ValueFilterEnabled && _valueFilter.IsActive) || (ConditionFilterEnabled && _conditionFilter.IsActive);
			}
		}

		/// <summary>
		/// Resets the filter to its initial state.
		/// </summary>
		public virtual void Reset()
		{
			// Disabled subfilters are skipped; they were already reset when disabled.
			if(ValueFilterEnabled)
			{
				_valueFilter.Reset();
			}
			if (ConditionFilterEnabled)
			{
				_conditionFilter.Reset();
			}
		}


		/// <summary>
		/// Indicates whether or not the filter applies to a passed value.
		/// </summary>
		/// <param name="value">Value to test for applicability to the filter criteria.</param>
		/// <returns>True if the value applies to the filter criteria.</returns>
		public virtual bool Apply(object value)
		{
			// A disabled subfilter passes every value; the value must satisfy each enabled one.
			return (!ValueFilterEnabled || (ValueFilterEnabled && _valueFilter.Apply(value)))
				&&
				(!ConditionFilterEnabled || (ConditionFilterEnabled && _conditionFilter.Apply(value)));
		}

		/// <summary>
		/// Returns a user interface that provides the end-user with the ability to edit the filter.
		/// This method is called by the control when the user starts to edit the filter using UI.
		/// </summary>
		/// <returns>User interface that provides the end-user with the ability to edit the filter.</returns>
		public virtual IC1ColumnFilterEditor GetEditor()
		{
			return new ColumnFilterEditor();
		}

		/// <summary>
		/// Writes the definition of the filter to the System.Xml.XmlWriter.
		/// </summary>
		/// <param name="xw">The System.Xml.XmlWriter to which to write.</param>
		public virtual void WriteXmlDefinition(System.Xml.XmlWriter xw)
		{
			// bool.ToString writes "True" or "False", which bool.TryParse reads back.
			xw.WriteAttributeString("ValueFilterEnabled", this.ValueFilterEnabled.ToString());
			xw.WriteAttributeString("ConditionFilterEnabled", this.ConditionFilterEnabled.ToString());

			// Only one subfilter is written; when both are active the condition filter wins and
			// the value criteria are not saved.
			if (this.ConditionFilter.IsActive)
			{
				// The type name is what ReadXmlDefinition matches to pick the subfilter.
				xw.WriteAttributeString("ActiveFilter", ConditionFilter.GetType().Name);
				ConditionFilter.WriteXmlDefinition(xw);
			}
			else if (this.ValueFilter.IsActive)
			{
				xw.WriteAttributeString("ActiveFilter", ValueFilter.GetType().Name);
				ValueFilter.WriteXmlDefinition(xw);
			}
		}

		/// <summary>
		/// Reads the definition of a filter into this instance using the specified System.Xml.XmlReader.
		/// </summary>
		/// <param name="xr">The System.Xml.XmlReader stream from which to read .</param>
		public virtual void ReadXmlDefinition(System.Xml.XmlReader xr)
		{
			xr.MoveToContent();
			string dataTypeStr = xr.GetAttribute("DataType");
			// dataType is null when the attribute is missing or the type cannot be resolved.
			Type dataType = dataTypeStr != null ? Type.GetType(dataTypeStr) : null;

			bool outValue;
			// A missing or unparsable flag keeps the current setting; a false flag resets that
			// subfilter before any criteria are read.
			if(bool.TryParse(xr.GetAttribute("ValueFilterEnabled"), out outValue))
			{
				this.ValueFilterEnabled = outValue;
			}
			if (bool.TryParse(xr.GetAttribute("ConditionFilterEnabled"), out outValue))
			{
				this.ConditionFilterEnabled = outValue;
			}
			
			string activeFilter = xr.GetAttribute("ActiveFilter");
			// Without an ActiveFilter attribute, the first child element's name is used, leaving
			// the reader on that element.
			if(activeFilter == null)
			{
				while(xr.Read())
				{
					if(xr.NodeType == System.Xml.XmlNodeType.Element)
					{
						activeFilter = xr.Name;
						break;
					}
				}
			}

			// An unrecognized name or no element leaves both subfilters unchanged.
			if (activeFilter == typeof(ConditionFilter).Name)
			{
				ConditionFilter.ReadConditions(xr, dataType);
			}
			else if (activeFilter == typeof(ValueFilter).Name)
			{
				ValueFilter.ReadValues(xr, dataType);
			}
		}
		#endregion
	}
}
