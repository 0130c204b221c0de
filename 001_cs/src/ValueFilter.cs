using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a filter based on unique cell values in the column.
    /// </summary>
    /// <remarks>
    /// This filter is based on the unique values in the column.  This is the same filter that Excel uses.
    /// </remarks>
    public class ValueFilter : BaseFilter
    {
        /// <summary>
        /// A null set means the filter is inactive. An empty but non-null set is active and rejects
        /// every value.
        /// </summary>
        private ObjectSorter _valueFilterHash;
        private int _limit;
        internal bool isDirty;

        private bool HasValueFilter
        {
            get { return _valueFilterHash != null; }
        }

        /// <summary>
        /// Populates the <see cref="ValueFilter"/> with values from the XmlReader.
        /// </summary>
        /// <param name="xmlReader">Open and active XmlReader.</param>
        public override void ReadXmlDefinition(XmlReader xmlReader)
        {
            ReadValues(xmlReader, GetDataType(xmlReader));
        }

        /// <summary>
        /// Collects Value elements anywhere under the reader. IsNull and IsDBNull take precedence
        /// over the Value attribute, and an entry with none of the three is dropped. ShowValues is
        /// always replaced, even when no entry is found.
        /// </summary>
        internal void ReadValues(XmlReader xmlReader, Type colDataType)
        {
            List<object> items = new List<object>();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Value")
                {
                    if (string.Equals(xmlReader.GetAttribute("IsNull"), "true", StringComparison.OrdinalIgnoreCase))
                    {
                        items.Add(null);
                    }
                    else if (string.Equals(xmlReader.GetAttribute("IsDBNull"), "true", StringComparison.OrdinalIgnoreCase))
                    {
                        items.Add(DBNull.Value);
                    }
                    else
                    {
                        string value = xmlReader.GetAttribute("Value");
                        if (value != null)
                        {
                            items.Add(DecodeXmlValue(value, colDataType));
                        }
                    }
                }
            }
            ShowValues = items.ToArray();
        }

        /// <summary>
        /// Writes the definition of the filter and all its values to the XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">Open and active XmlWriter.</param>
        public override void WriteXmlDefinition(XmlWriter xmlWriter)
        {
            // An inactive filter writes nothing.
            if (!HasValueFilter)
            {
                return;
            }

            xmlWriter.WriteStartElement("ValueFilter");
            xmlWriter.WriteStartElement("ShowValues");
            foreach (object value in ShowValues)
            {
                xmlWriter.WriteStartElement("Value");
                xmlWriter.WriteAttributeString("Value", EncodeXmlValue(value));
                if (value == null)
                {
                    xmlWriter.WriteAttributeString("IsNull", "true");
                }
                else if (value == DBNull.Value)
                {
                    xmlWriter.WriteAttributeString("IsDBNull", "true");
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Gets or sets which values to show.
        /// </summary>
        /// <remarks>
        /// Setting this filter to a <see langword="null" /> value deactivates the value filter.  This is the default.
        /// </remarks>
        public object[] ShowValues
        {
            // Each get returns a new array. Changing it does not change the filter.
            get
            {
                if (_valueFilterHash != null)
                {
                    List<object> list = new List<object>();
                    foreach (object vf in _valueFilterHash)
                    {
                        list.Add(vf);
                    }

                    return list.ToArray();
                }
                return null;
            }
            set
            {
                // Any previous set is discarded first. Null deactivates the filter.
                _valueFilterHash = null;
                if (value != null)
                {
                    _valueFilterHash = new ObjectSorter();
                    foreach (object val in value)
                    {
                        _valueFilterHash.Add(val);
                    }
                }
            }
        }

        /// <summary>
        /// Maximum number of values to enumerate in the filter editor.  Defaults to <b>0 (unlimited)</b>.
        /// </summary>
        /// <remarks>
        /// You can use this property to limit the number of unique values enumerated in the filter editor for columns with a large number of values.
        /// This can improve performance when showing the filter editor for columns with large number of unique values.
        /// <para>
        /// When set to <b>0</b> then all unique values will be enumerated.
        /// </para>
        /// </remarks>
        public int ValuesLimit
        {
            get { return _limit; }
            set
            {
                // Zero or any negative value is stored as 0, meaning unlimited.
                if (value > 0)
                {
                    _limit = value;
                }
                else
                {
                    _limit = 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if this filter is active.
        /// </summary>
        public override bool IsActive
        {
            get { return HasValueFilter; }
        }

        /// <summary>
        /// Reset this filter back to its default settings.
        /// </summary>
        public override void Reset()
        {
            _valueFilterHash = null;
        }

        /// <summary>
        /// Returns true if <paramref name="value"/> passes the filter.
        /// </summary>
        /// <param name="value">The <see cref="Object"/> being evaluated.</param>
        /// <returns>Returns <see langword="true"/> when the filter allows the value, otherwise <see langword="false"/>.</returns>
        public override bool Apply(object value)
        {
            // A value passes if it is in the set, or if its string form is. A "5" stored as text
            // therefore lets int 5 through. Null and DBNull are never converted to strings.
            if (_valueFilterHash == null)
                return true;

            if (_valueFilterHash.Contains(value))
                return true;

            if (value != null && !(value is DBNull) &&
                _valueFilterHash.Contains(value.ToString()))
                return true;

            return false;
        }

        /// <summary>
        /// Returns a filter editor for the column filter.
        /// </summary>
        /// <returns>The <see cref="IC1ColumnFilterEditor"/> result.</returns>
        public override IC1ColumnFilterEditor GetEditor()
        {
            return new ValueFilterEditor();
        }
    }
}
