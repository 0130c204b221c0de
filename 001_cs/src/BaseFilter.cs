using System;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Represents base column filter implementation.
	/// </summary>
	public abstract class BaseFilter : IC1ColumnFilter2
	{
		#region ** IC1ColumnFilter interface

		/// <summary>
		/// Gets a value that indicates whether or not the filter is active.
		/// </summary>
		public abstract bool IsActive { get; }

		/// <summary>
		/// Indicates whether or not the filter applies to a passed value.
		/// </summary>
		/// <param name="value">Value to test for applicability to the filter criteria.</param>
		/// <returns>True if the value applies to the filter criteria.</returns>
		public abstract bool Apply(object value);

		/// <summary>
		/// Returns a user interface that provides the end-user with the ability to edit the filter.
		/// This method is called by the control when the user starts to edit the filter using UI.
		/// </summary>
		/// <returns>User interface that provides the end-user with the ability to edit the filter.</returns>
		public abstract IC1ColumnFilterEditor GetEditor();

		/// <summary>
		/// Resets the filter to its initial state.
		/// </summary>
		public abstract void Reset();

		#endregion

		#region ** IC1ColumnFilter2 interface


		/// <summary>
		/// Reads the definition of a filter into this instance using the specified System.Xml.XmlReader.
		/// </summary>
		/// <param name="xr">The System.Xml.XmlReader stream from which to read .</param>
		public abstract void ReadXmlDefinition(System.Xml.XmlReader xr);
		/// <summary>
		/// Writes the definition of the filter to the System.Xml.XmlWriter.
		/// </summary>
		/// <param name="xw">The System.Xml.XmlWriter to which to write.</param>
		public abstract void WriteXmlDefinition(System.Xml.XmlWriter xw);

		#endregion

		#region ** helper functions

		/// <summary>
		/// Convert string node value to specific type value.
		/// </summary>
		/// <param name="value">Specifies a value for decode</param>
		/// <param name="valueType">Output type</param>
		/// <returns>The converted value.</returns>
		protected object DecodeXmlValue(string value, Type valueType)
		{
			// Untyped or string targets keep the raw text.
			if (valueType == null || valueType == typeof(object) || valueType == typeof(string))
			{
				return value;
			}

			// unwrap nullable types, an empty value stands for null
			if (valueType != null && valueType.IsGenericType &&
				(valueType.GetGenericTypeDefinition() == typeof(Nullable<>)))
			{
				if(string.IsNullOrEmpty(value))
				{
					return null;
				}
				valueType = Nullable.GetUnderlyingType(valueType);
			}

			if (valueType.IsEnum)
			{
				// Enum.Parse ignores case and sits outside the try, so an unknown name throws
				// instead of falling back to the string.
				return Enum.Parse(valueType, value, true);
			}

			try
			{
				// Invariant culture matches EncodeXmlValue, so "1.5" reads back as 1.5 under any
				// current culture.
				return Convert.ChangeType(value, valueType, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch
			{
				// A failed conversion yields the original string, so callers may get a string
				// rather than valueType.
				return value;
			}
		}

		/// <summary>
		/// Convert value to the string value.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <returns>The invariant string form of the value.</returns>
		protected string EncodeXmlValue(object value)
		{
			if (value == null)
			{
				// On decode, only Nullable target types turn this empty result back into null.
				return string.Empty;
			}

			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
			}

			return value.ToString();
		}

		/// <summary>
		/// Returns null when the DataType attribute is missing or Type.GetType cannot resolve the
		/// name.
		/// </summary>
		protected Type GetDataType(System.Xml.XmlReader xmlReader)
		{
			// Moves the reader onto the element so its attributes can be read.
			xmlReader.MoveToContent();
			var dataType = xmlReader.GetAttribute("DataType");
			if(dataType == null)
			{
				return null;
			}

			return Type.GetType(dataType);
		}
		#endregion
	}
}
