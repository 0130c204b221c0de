/*
 * Writes a grid's control settings, layout, styles, images, data maps, glyphs, cell contents and
 * merged ranges to XML and reads them back, with XmlOptions flags choosing which sections take
 * part. Saving first gathers the styles, images, glyphs and maps in use into lists. It then writes
 * objects by reflecting over their public properties, and stores Image, CellStyle and IDictionary
 * values as indices into those lists. Loading resets the grid and rebuilds the same lists from the
 * XML before anything refers to them. It then applies sections in an order where columns and rows
 * exist before cells, styles before glyphs, and sorting, grouping and filtering come last. The
 * lists are held in fields only during one WriteXml or ReadXml call, while cached property
 * defaults and skipped properties persist for the serializer's lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Drawing;
using C1.Win.FlexGrid.Localization;
using C1.Win.Util;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// One instance is tied to one grid, and WriteXml and ReadXml both work through the shared
	/// _images, _styles and _maps fields, so calls on the same instance must not overlap.
	/// </summary>
	internal class GridXmlSerializer
	{
		#region static
		private static object[] _emptyParameters;
		/// <summary>
		/// Grid property names left out of the Control element on save and not touched when
		/// ResetFlex restores defaults. WriteXml adds names to a copy, so this static array itself
		/// is not changed.
		/// </summary>
		private static string[] _markerControl;
		/// <summary>
		/// Property names left out of every Column and Row element. WriteXml adds Style, ImageMap
		/// or DataMap to a copy when the matching options are off.
		/// </summary>
		private static string[] _markerStyles;
		/// <summary>
		/// Passed as the required list for Node elements, so Level and Collapsed are the only node
		/// properties written.
		/// </summary>
		private static string[] _markerColumns;
		/// <summary>
		/// Empty here; WriteXml adds ImageMap to a copy when images are off, and that copy is the
		/// exclusion list for Style elements.
		/// </summary>
		private static string[] _markerStylesFixed;
		/// <summary>
		/// Names excluded from the Tree element, so the node images are not written with the other
		/// tree settings.
		/// </summary>
		private static string[] _markerTree;
		/// <summary>
		/// Merge-related names that XmlMergedRanges adds either to an exclusion list or to a list
		/// that limits which properties are handled.
		/// </summary>
		private const string _mergedRanges = "MergedRanges";
		private const string _allowMerging = nameof(C1FlexGrid.AllowMerging);
		private const string _allowMergingFixed = nameof(C1FlexGrid.AllowMergingFixed);
		static GridXmlSerializer()
		{
			_emptyParameters = new object[] { };
			_markerControl = new[]
			{
				nameof(C1FlexGrid.Styles),
				nameof(C1FlexGrid.ComboBoxEditor),
				nameof(C1FlexGrid.StyleInfo),
				nameof(C1FlexGrid.ColumnInfo),
				nameof(C1FlexGrid.DataSource),
				nameof(C1FlexGrid.Anchor),
				nameof(C1FlexGrid.Dock),
				nameof(C1FlexGrid.Location),
				nameof(C1FlexGrid.Name),
				nameof(C1FlexGrid.Size),
				nameof(C1FlexGrid.TabIndex),
				nameof(C1FlexGrid.TabStop),
				nameof(C1FlexGrid.Enabled),
				nameof(C1FlexGrid.Visible),
			};
			_markerTree = new[]
			{
				"NodeImageCollapsed",
				"NodeImageExpanded"
			};
			_markerStyles = new[]
			{
				nameof(Column.WidthDisplay),
				nameof(Row.HeightDisplay),
				nameof(Column.TextAlign),
				nameof(Column.TextAlignFixed),
				nameof(Column.ImageAlign),
				nameof(Column.ImageAlignFixed),
				nameof(Column.ImageAndText),
				nameof(Column.DataMap),
				nameof(Column.ImageMap),
				nameof(Column.Caption),
				nameof(Column.DataType),
				nameof(Column.Format),
				nameof(Column.EditMask),
				nameof(Column.Editor)
			};
			_markerStylesFixed = new string[] { };
			_markerColumns = new[]
			{
				nameof(Node.Level),
				nameof(Node.Collapsed)
			};
		}
		#endregion

		#region fields
		private C1FlexGridBase _flex;
		/// <summary>
		/// The position of an entry in these lists is the number written in the XML for it. Save
		/// and load must therefore build them in matching order. Each list is filled at the start
		/// of WriteXml or Load and set to null at the end.
		/// </summary>
		private UniqueList _images;
		private UniqueList _styles;
		private UniqueList _maps;
		/// <summary>
		/// Glyph kinds whose current image differs from the default; filled by GetImagesList and
		/// read by the Glyphs section of WriteXml.
		/// </summary>
		private UniqueList _glyphs;
		/// <summary>
		/// Cache of DefaultValueAttribute values keyed by PropertyInfo, so each attribute lookup
		/// happens once per serializer.
		/// </summary>
		private Hashtable _defaultValues;
		/// <summary>
		/// PropertyInfo entries that failed IsSerializable, remembered so later objects of the same
		/// type skip them without checking again.
		/// </summary>
		private Hashtable _skipProperties;
		#endregion

		#region ctor
		internal GridXmlSerializer(C1FlexGridBase flex)
		{
			_flex = flex;
			_defaultValues = new Hashtable();
			_skipProperties = new Hashtable();
		}
		#endregion

		#region internal methods
		internal void WriteXml(XmlTextWriter tw, XmlOptions options)
		{
			// all is true only when options equals All exactly, not when All's flags are merely
			// among others.
			bool all = options == XmlOptions.All;
			bool control = options.HasFlag(XmlOptions.Control);
			bool columnInfo = options.HasFlag(XmlOptions.ColumnInfo);
			bool rowInfo = options.HasFlag(XmlOptions.RowInfo);
			bool data = options.HasFlag(XmlOptions.Data);
			bool images = options.HasFlag(XmlOptions.Images);
			bool glyphs = options.HasFlag(XmlOptions.Glyphs);
			bool styles = options.HasFlag(XmlOptions.Styles);
			bool maps = options.HasFlag(XmlOptions.Maps);
			bool ranges = options.HasFlag(XmlOptions.Ranges);
			bool tree = options.HasFlag(XmlOptions.Tree);

			var markerControl = new List<string>(_markerControl);
			// Without column info, the Control element omits the filter, sort and group
			// definitions. LoadObject likewise skips these unless options is All.
			if (!columnInfo)
			{
				markerControl.Add(nameof(_flex.FilterDefinition));
				markerControl.Add(nameof(_flex.SortDefinition));
				markerControl.Add(nameof(_flex.GroupDefinition));
				markerControl.Add(nameof(_flex.GroupDescriptions));
			}
			if (!all)
			{
				markerControl.Add(nameof(_flex.SearchDefinition));
			}

			var markerStyles = new List<string>(_markerStyles);
			if (!styles)
				markerStyles.Add(nameof(Column.Style));
			// Example: with Maps set but Images cleared, ImageMap is excluded from Column and Row
			// elements; DataMap needs both Maps and Data to be kept.
			if (!maps || !images)
				markerStyles.Add(nameof(Column.ImageMap));
			if (!maps || !data)
				markerStyles.Add(nameof(Column.DataMap));

			var markerStylesFixed = new List<string>(_markerStylesFixed);
            if (!images)
				markerStylesFixed.Add(nameof(Column.ImageMap));

			_flex.Styles.ClearUnused();
			// Order matters here. GetImagesList and GetMapsList walk _styles, so _styles must be
			// built first. GetImagesList also fills _glyphs, which the Glyphs section uses even
			// when images are off.
			_styles = GetStylesList();
			_images = GetImagesList();
			_maps = GetMapsList(options);
			tw.WriteStartElement("C1FlexGrid");
			tw.WriteAttributeString("version", _flex.GetType().Assembly.GetName().Version.ToString());

			var xmlRange = new List<string>();
			XmlMergedRanges(ranges, control, markerControl, xmlRange);
			// After XmlMergedRanges, xmlRange is non-empty only when ranges are on and control is
			// off. The Control element is then limited to the merge properties, so merging
			// settings are saved without the Control flag.
			bool control1 = xmlRange.Count > 0;
			if (control || control1)
				SaveObject("Control", _flex, tw, true, markerControl, control1 ? xmlRange : null);
			if (tree)
				SaveObject("Tree", _flex.Tree, tw, false, _markerTree, null);
			if (control)
				SaveObject("PrintParameters", _flex.PrintParameters, tw);

			if (glyphs && _glyphs.Count > 0)
			{
				tw.WriteStartElement("Glyphs");
				foreach (GlyphEnum g in _glyphs)
				{
					SaveObject("Glyph", new GlyphProxy(g, _flex.Glyphs[g, _flex.IconsStyle]), tw);
				}
				tw.WriteEndElement();
			}

			if (columnInfo)
			{
				SaveObject("ColumnInfo", _flex.Cols, tw);

				_flex.SerializeLayout(tw);
				_flex.WriteGroupDescriptions(tw);

				tw.WriteStartElement("Columns");
				foreach (Column col in _flex.Cols)
				{
					// Columns whose properties are all default produce no element. The index
					// attribute tells Load which column each element belongs to.
					SaveObject("Column", col, tw, false, markerStyles, null, "index", col.Index.ToString());
				}
				tw.WriteEndElement();
			}

			// turn off automatic row creation and grouping while saving.
			bool oldAllow = _flex.AllowAddNew;
			// The original AllowAddNew and GroupDescriptions are put back in the finally block, so
			// an exception while writing rows or cells leaves these settings as they were.
			_flex.AllowAddNew = false;
			IList<GroupDescription> oldGroupDesc = _flex.GroupDescriptions;
			_flex.GroupDescriptions = null;

			try
            {
				if (rowInfo)
				{
					SaveObject("RowInfo", _flex.Rows, tw);

					tw.WriteStartElement("Rows");
					foreach (Row row in _flex.Rows)
					{
						SaveObject("Row", row, tw, false, markerStyles, null, "index", row.Index.ToString());
						if (row.IsNode)
						{
							// The Node element follows its Row inside Rows; Load reads Rows/Row
							// and Rows/Node as separate lists and matches them by index.
							SaveObject("Node", row.Node, tw, false, null, _markerColumns, "index", row.Index.ToString());
						}
					}
					tw.WriteEndElement();
				}

				if (data || styles || images)
				{
					tw.WriteStartElement("Cells");
					// Every cell, fixed ones included, is visited; SaveCell writes an element only
					// when a selected part of the cell has content.
					for (int r = 0; r < _flex.Rows.Count; r++)
						for (int c = 0; c < _flex.Cols.Count; c++)
							SaveCell(r, c, tw, options);
					tw.WriteEndElement();
				}
            }
			finally
            {
				_flex.AllowAddNew = oldAllow;
				_flex.GroupDescriptions = oldGroupDesc;
            }

			if (styles)
			{
				tw.WriteStartElement("Styles");
				foreach (CellStyle cs in _styles)
				{
					// Style elements are written in _styles order. Load adds them to its own list
					// in document order, which keeps the numbers in Style child elements pointing
					// at the same styles.
					SaveObject("Style", new StyleProxy(cs), tw, true, markerStylesFixed, null);
				}


				// FocusRect is written only when not Light and IconsStyle only when not None. When
				// either element is absent, Load leaves the value ResetFlex set.
				if (_flex.FocusRect != FocusRectEnum.Light)
					tw.WriteElementString("FocusRect", _flex.FocusRect.ToString());

				if (_flex.IconsStyle != IconsStyle.None)
					tw.WriteElementString("IconsStyle", _flex.IconsStyle.ToString());

				SaveObject("MarqueeStyle", _flex.MarqueeStyle, tw);

				tw.WriteEndElement();
			}

			if (images && _images.Count > 0)
			{
				tw.WriteStartElement("Images");
				foreach (Image img in _images)
				{
					tw.WriteStartElement("Image");
					// Images are written in _images order, matching the indices already written
					// for image properties and cells.
					BinarySerializer.SaveImage(tw, img);
					tw.WriteEndElement();
				}
				tw.WriteEndElement();
			}

			if (maps && _maps.Count > 0)
			{
				tw.WriteStartElement("Maps");
				foreach (IDictionary map in _maps)
				{
					SaveMap(map, tw);
				}
				tw.WriteEndElement();
			}

			if (ranges)
			{
				// Merged ranges are written only when the grid is a C1FlexGrid; each range stores
				// its corner cells as r1, c1, r2 and c2 attributes.
				var c1FlexGrid = _flex as C1FlexGrid;
				if (c1FlexGrid != null && c1FlexGrid.mergedRanges != null && c1FlexGrid.mergedRanges.Count > 0)
				{

					tw.WriteStartElement(_mergedRanges);

					foreach (CellRange cell in c1FlexGrid.mergedRanges)
					{
						tw.WriteStartElement("Range");
						tw.WriteAttributeString("r1", cell.r1.ToString());
						tw.WriteAttributeString("c1", cell.c1.ToString());
						tw.WriteAttributeString("r2", cell.r2.ToString());
						tw.WriteAttributeString("c2", cell.c2.ToString());
						tw.WriteEndElement();
					}
					tw.WriteEndElement();
				}
			}
			tw.WriteEndElement();

			_images = null;
			_styles = null;
			_maps = null;
		}

		/// <summary>
		/// Writes a Map element carrying the dictionary's assembly-qualified type name, then one
		/// Item per entry. Each Item has Key and Value children that hold their own type name and
		/// the XmlSerializer output. A null key or value leaves out that child. LoadMap reads this
		/// layout back.
		/// </summary>
		private static void SaveMap(IDictionary map, XmlTextWriter writer)
		{
			writer.WriteStartElement("Map");

			writer.WriteAttributeString("type", map.GetType().AssemblyQualifiedName);

			foreach (DictionaryEntry item in map)
			{
				writer.WriteStartElement("Item");
				var key = item.Key;
				if (key != null)
				{
					Type type = key.GetType();
					
					writer.WriteStartElement("Key");
					writer.WriteAttributeString("type", type.AssemblyQualifiedName);
					XmlSerializer serializer = new XmlSerializer(type);
					serializer.Serialize(writer, key);
					writer.WriteEndElement();
				}
				var value = item.Value;
				if (value != null)
				{
					Type type = value.GetType();
					writer.WriteStartElement("Value");
					writer.WriteAttributeString("type", type.AssemblyQualifiedName);
					XmlSerializer serializer = new XmlSerializer(type);
					serializer.Serialize(writer, value);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// EndUpdate sits in finally so the grid resumes updating even when Load throws, for
		/// example on a document without a C1FlexGrid element.
		/// </summary>
		internal void ReadXml(XmlNode xml, XmlOptions options)
		{
			try
			{
				_flex.BeginUpdate();
				Load(xml, options);
			}
			finally
			{
				_flex.EndUpdate();
			}
		}

		private void Load(XmlNode xml, XmlOptions options)
		{
			XmlNode xn = xml.SelectSingleNode("C1FlexGrid");
			// Only the presence of the version attribute is checked, not its value.
			if (xn == null || xn.Attributes["version"] == null)
				throw new FileLoadException(Strings.Errors.NoFlexGridInXml);
			// The reset runs before the options check, so XmlOptions.None clears the grid and
			// loads nothing.
			ResetFlex();

			if (options == XmlOptions.None)
				return;

			bool control = options.HasFlag(XmlOptions.Control);
			bool columnInfo = options.HasFlag(XmlOptions.ColumnInfo);
			bool rowInfo = options.HasFlag(XmlOptions.RowInfo);
			bool data = options.HasFlag(XmlOptions.Data);
			bool images = options.HasFlag(XmlOptions.Images);
			bool glyphs = options.HasFlag(XmlOptions.Glyphs);
			bool styles = options.HasFlag(XmlOptions.Styles);
			bool maps = options.HasFlag(XmlOptions.Maps);
			bool ranges = options.HasFlag(XmlOptions.Ranges);
			bool tree = options.HasFlag(XmlOptions.Tree);

			XmlNodeList nodeList = null;

			// Images and maps are read before styles because StyleProxy.Load resolves
			// BackgroundImage, DataMap and ImageMap by index into these lists.
			_images = new UniqueList();
			if (images)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/Images/Image");
				if (nodeList != null)
				foreach (XmlNode node in nodeList)
				{
					Image img = BinarySerializer.LoadImage(node);
					// Add is used rather than AddUnique, so list positions match the document's
					// order even for repeated or null entries.
					_images.Add(img);
				}
			}

			_maps = new UniqueList();
			if (maps)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/Maps/Map");
				if (nodeList != null)
				foreach (XmlNode node in nodeList)
				{
					IDictionary dict = LoadMap(node);
					// LoadMap can return null when the type cannot be resolved; it is still added
					// so later indices stay aligned.
					_maps.Add(dict);
				}
			}

			List<string> xmlRange = new List<string>();
			List<string> markerCntrlSkip = new List<string>();

			// The two lists play these roles. xmlRange receives the merge names to skip when
			// ranges are off. markerCntrlSkip receives them when ranges are on without control,
			// and LoadObject then applies only those names from the Control element.
			XmlMergedRanges(ranges, control, xmlRange, markerCntrlSkip);
			bool controlSkip = markerCntrlSkip.Count > 0;

			if (control || controlSkip)
			{
				XmlNode xnn = xml.SelectSingleNode("C1FlexGrid/Control");
				if (xnn != null)
					LoadObject(xnn.ChildNodes, _flex, options, xmlRange, controlSkip ? markerCntrlSkip : null);
			}

			// turn off automatic row creation while loading.
			bool oldAllow = _flex.AllowAddNew;
			_flex.AllowAddNew = false;
			_styles = new UniqueList();
			if (styles)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/Styles/Style");
				if (nodeList != null)
				foreach (XmlNode xnn in nodeList)
				{
					// StyleProxy.Load finds the named style or adds it, then applies the
					// definition and the indexed image and maps.
					var cs = StyleProxy.Load(_flex, _maps, _images, xnn);
					_styles.Add(cs);
				}

				XmlNode node = xml.SelectSingleNode("C1FlexGrid/Styles/FocusRect");
				if (node != null)
					_flex.FocusRect = (FocusRectEnum)Enum.Parse(typeof(FocusRectEnum), node.InnerText);

				node = xml.SelectSingleNode("C1FlexGrid/Styles/IconsStyle");
				if (node != null)
					_flex.IconsStyle = (IconsStyle)Enum.Parse(typeof(IconsStyle), node.InnerText);

				node = xml.SelectSingleNode("C1FlexGrid/Styles/MarqueeStyle");
				if (node != null)
					LoadObject(node.ChildNodes, _flex.MarqueeStyle, XmlOptions.All);
			}

			// Glyphs are loaded after the Styles section, so an IconsStyle read there selects
			// which glyph set receives the images.
			if (glyphs)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/Glyphs/Glyph");
				if (nodeList != null)
				foreach (XmlNode xnn in nodeList)
				{
					var g = new GlyphProxy();
					LoadObject(xnn.ChildNodes, g, options);
					// When images were not loaded, g.Image stays null. Assigning null is the same
					// step GetUsedGlyphs uses to fall back to the default glyph.
					_flex.Glyphs[g.Glyph, _flex.IconsStyle] = g.Image;
				}
			}

			if (tree)
			{
				XmlNode node = xml.SelectSingleNode("C1FlexGrid/Tree");
				if (node != null)
					LoadObject(node.ChildNodes, _flex.Tree, options);
			}
			_flex.Tree.Update(true);

			if (control)
			{
				XmlNode node = xml.SelectSingleNode("C1FlexGrid/PrintParameters");
				if (node != null)
					LoadObject(node.ChildNodes, _flex.PrintParameters, options);
			}

			if (columnInfo)
			{
				XmlNode node = xml.SelectSingleNode("C1FlexGrid/ColumnInfo");
				if (node != null)
					LoadObject(node.ChildNodes, _flex.Cols, options);

				nodeList = xml.SelectNodes("C1FlexGrid/Columns/Column");
				if (nodeList != null)
				foreach (XmlNode cNode in nodeList)
				{
					// The index attribute is parsed with int.Parse, which throws when the text is
					// not a number.
					int index = int.Parse(cNode.Attributes["index"].Value);
					LoadObject(cNode.ChildNodes, _flex.Cols[index], options);
				}				
			}

			//  create rows firstly
			if (rowInfo)
			{
				XmlNode node = xml.SelectSingleNode("C1FlexGrid/RowInfo");
				if (node != null)
					LoadObject(node.ChildNodes, _flex.Rows, options);
			}

			// restore automatic row creation.
			_flex.AllowAddNew = oldAllow;

			// load data after all
			if (rowInfo)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/Rows/Row");
				if (nodeList != null)
				foreach (XmlNode rNode in nodeList)
				{
					int index = int.Parse(rNode.Attributes["index"].Value);
					LoadObject(rNode.ChildNodes, _flex.Rows[index], options);
				}

				nodeList = xml.SelectNodes("C1FlexGrid/Rows/Node");
				if (nodeList != null)
				// handle Node indent, in case of parent not loaded before child
				for (int i = 0; i < 2; i++)
					foreach (XmlNode nn in nodeList)
					{
						int index = int.Parse(nn.Attributes["index"].Value);
						// Each pass marks the row as a node before applying Level and Collapsed.
						// By the second pass, every listed row is already a node.
						_flex.Rows[index].IsNode = true;
						LoadObject(nn.ChildNodes, _flex.Rows[index].Node, options);
					}
			}

			// handle cells at the end, if data, styles or images
			if (data || styles || images)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/Cells/Cell");
				if (nodeList != null)
				foreach (XmlNode cNode in nodeList)
				{
					// index holds "r,c" as written by SaveCell; for example "3,2" gives row 3,
					// column 2. The one-cell CellRange is the object whose properties the Cell
					// children set.
					string[] ind = cNode.Attributes["index"].Value.Split(',');
					int r = int.Parse(ind[0]);
					int c = int.Parse(ind[1]);
					CellRange cr = _flex.GetCellRange(r, c);
					LoadObject(cNode.ChildNodes, cr, options);
				}
			}

			// merged ranges
			var c1FlexGrid = _flex as C1FlexGrid;
			if (ranges)
			{
				nodeList = xml.SelectNodes("C1FlexGrid/MergedRanges/Range");
				if (nodeList != null && c1FlexGrid != null)
				foreach (XmlNode cNode in nodeList)
				{
					var r1 = int.Parse(cNode.Attributes["r1"].Value);
					var c1 = int.Parse(cNode.Attributes["c1"].Value);
					var r2 = int.Parse(cNode.Attributes["r2"].Value);
					var c2 = int.Parse(cNode.Attributes["c2"].Value);
					// Ranges are added only when the grid is a C1FlexGrid, as on save.
					c1FlexGrid.MergedRanges.Add(c1FlexGrid.GetCellRange(r1, c1, r2, c2));
				}
			}

			// in time after Load to display in cells asserted GroupDescriptions.
			if (columnInfo)
			{
				var node = xml.SelectSingleNode("C1FlexGrid/GroupDescriptions");
				if (node != null)
					_flex.GroupDefinition = node.OuterXml;
				// in time after Load to display already sorted cells.
				if (_flex.AllowSorting != AllowSortingEnum.None)
					_flex.Sort(SortFlags.UseColSort, _flex.Cols.Fixed, _flex.Cols.Count - 1);

				node = xml.SelectSingleNode("C1FlexGrid/ColumnFilters");
				if (node != null)
					_flex.FilterDefinition = node.OuterXml;
			}

			// don't keep any other references to saved objects
			_images = null;
			_styles = null;
			_maps = null;
        }

#endregion

#region private methods

		/// <summary>
		/// Clears binding, grouping, sorting and filtering, then sets every writable C1FlexGrid
		/// property that has a DefaultValueAttribute back to that value. Names in _markerControl
		/// are left alone. Font has no such attribute and is set to Control.DefaultFont instead.
		/// </summary>
		private void ResetFlex()
		{
			// disable all binding
			_flex.GroupDescriptions = null;
			_flex.SortDefinition = null;
			_flex.FilterDefinition = null;
			_flex.DataSource = null;

			// set unlinked copy of flex
			_flex.DataSource = new C1FlexGrid();

			// reset all properties to defaults
			var zeroArgs = new object[] { };
			var type = typeof(C1FlexGrid);
			var props = type.GetProperties();
			foreach (PropertyInfo prop in props)
			{
				if (((IList)_markerControl).Contains(prop.Name) || !prop.CanWrite)
					continue;

				var attrs = prop.GetCustomAttributes(typeof(DefaultValueAttribute), true);
				if (attrs.Length > 0)
				{
					// reset property to default
					object defValue = ((DefaultValueAttribute)attrs[0]).Value;
					prop.SetValue(_flex, defValue, zeroArgs);
				}
				else if (prop.Name == "Font")
				{
					_flex.Font = Control.DefaultFont;
				}
			}
			// Ends with an empty selection.
			_flex.Select(CellRange.EmptyRange);
		}

		/// <summary>
		/// For each glyph kind, briefly sets the glyph to null to read the default image, then
		/// restores the original. A kind is kept when the original differs from that default.
		/// </summary>
		private UniqueList GetUsedGlyphs()
		{
			UniqueList glyphs = new UniqueList();
			foreach (GlyphEnum g in Enum.GetValues(typeof(GlyphEnum)))
			{
				Image orig = _flex.Glyphs[g, _flex.IconsStyle];
				_flex.Glyphs[g, _flex.IconsStyle] = null;
				Image def = _flex.Glyphs[g, _flex.IconsStyle];
				_flex.Glyphs[g, _flex.IconsStyle] = orig;
				if (!orig.Equals(def))
					glyphs.Add(g);
			}
			return glyphs;
		}

		/// <summary>
		/// Named styles come first, then column, row and cell styles. AddUnique drops nulls and
		/// repeats, so each style gets one index.
		/// </summary>
		private UniqueList GetStylesList()
		{
			UniqueList csl = new UniqueList();
			// 1. named styles:
			foreach (CellStyle cs in _flex.Styles)
			{
				csl.AddUnique(cs);
			}
			// 2. styles used in columns:
			foreach (Column col in _flex.Cols)
			{
				csl.AddUnique(col.Style);
				csl.AddUnique(col.StyleFixed);
			}
			// 3. styles used in current set of rows:
			foreach (Row row in _flex.Rows)
			{
				csl.AddUnique(row.Style);
				csl.AddUnique(row.StyleFixed);
			}
			// 4. styles used in cells:
			for (int i = 0; i < _flex.Rows.Count; i++)
				for (int j = 0; j < _flex.Cols.Count; j++)
					csl.AddUnique(_flex.GetCellRange(i, j).Style);
			return csl;
		}

		/// <summary>
		/// Collects every image the save may refer to: grid background and cell button images, used
		/// glyphs, ImageMap values and background images of styles, and images set on cells. It
		/// must run after _styles is built.
		/// </summary>
		private UniqueList GetImagesList()
		{
			UniqueList imgs = new UniqueList();

			imgs.AddUnique(_flex.BackgroundImage);
			imgs.AddUnique(_flex.CellButtonImage);

			_glyphs = GetUsedGlyphs();
			foreach (GlyphEnum ge in _glyphs)
			{
				imgs.AddUnique(_flex.Glyphs[ge, _flex.IconsStyle]);
			}

			foreach (CellStyle cs in _styles)
			{
				if (cs.ImageMap != null)
				{
					foreach (Image o in cs.ImageMap.Values)
					{
						imgs.AddUnique(o);
					}
				}
				imgs.AddUnique(cs.BackgroundImage);
			}

			for (int r = 0; r < _flex.Rows.Count; r++)
			{
				for (int c = 0; c < _flex.Cols.Count; c++)
				{
					imgs.AddUnique(_flex.GetCellImage(r, c));
					CellStyle cs = _flex.GetCellRange(r, c).Style;
					if (cs != null) imgs.AddUnique(cs.BackgroundImage);
				}
			}

			foreach (Column col in _flex.Cols)
			{
				if (col.Style != null)
					imgs.AddUnique(col.Style.BackgroundImage);
				if (col.StyleFixed != null)
					imgs.AddUnique(col.StyleFixed.BackgroundImage);
			}

			foreach (Row row in _flex.Rows)
			{
				if (row.Style != null)
					imgs.AddUnique(row.Style.BackgroundImage);
				if (row.StyleFixed != null)
					imgs.AddUnique(row.StyleFixed.BackgroundImage);
			}

			return imgs;
		}

		/// <summary>
		/// Maps come only from styles in _styles: DataMap when Data is set, ImageMap when Images is
		/// set. The Maps flag is checked later in WriteXml.
		/// </summary>
		private UniqueList GetMapsList(XmlOptions options)
		{
			UniqueList dicts = new UniqueList();

			foreach (CellStyle cs in _styles)
			{
				if (options.HasFlag(XmlOptions.Data))
					dicts.AddUnique(cs.DataMap);
				if (options.HasFlag(XmlOptions.Images))
					dicts.AddUnique(cs.ImageMap);
			}

			return dicts;
		}
		
		/// <summary>
		/// Writes one Cell element holding only the parts the options select and the cell actually
		/// has. Style and image are written as indices into _styles and _images.
		/// </summary>
		private void SaveCell(int r, int c, XmlTextWriter tw, XmlOptions options)
		{
			CellRange cr = _flex.GetCellRange(r, c); // could be cell on fixed area

			object dataCell = _flex.GetData(r, c);
			object userDataCell = _flex.GetUserData(r, c);
			CellStyle style = _flex.GetCellRange(r, c).Style;
			CheckEnum cb = _flex.GetCellCheck(r, c);
			Image img = _flex.GetCellImage(r, c);

			bool data = options.HasFlag(XmlOptions.Data);
			bool images = options.HasFlag(XmlOptions.Images);
			bool styles = options.HasFlag(XmlOptions.Styles);

			// The nested checks return only when every part is empty or not selected. Example:
			// with only Data set, a cell with no data, no checkbox and no user data returns
			// without writing, whatever its style or image.
			if (data && dataCell == null || !data)
				if (styles && style == null || !styles)
					if (images && img == null || !images)
						if (data && cb == CheckEnum.None || !data)
							if (data && userDataCell == null || !data)
								return;

			tw.WriteStartElement("Cell");
			tw.WriteAttributeString("index", string.Format("{0},{1}", r, c));
			if (styles && style != null)
			{
				int i = _styles.IndexOf(style);
				tw.WriteElementString("Style", i.ToString());
			}
			if (data && dataCell != null)
			{
				// The type attribute is written only when the value's type differs from the
				// display style's DataType. An int in an int column is written without it, and
				// Load converts the text back to the cell type.
				bool xmlType = _flex.GetCellStyleDisplay(r, c).DataType != dataCell.GetType();
				XmlValue("Data", dataCell, tw, xmlType);
			}
			if (images && img != null)
			{
				int i = _images.IndexOf(img);
				tw.WriteElementString("Image", i.ToString());
			}
			if (data && cb != CheckEnum.None)
			{
				tw.WriteElementString("Checkbox", cb.ToString());
			}
			if (data && userDataCell != null)
			{
				XmlValueObject("UserData", userDataCell, tw);
			}
			tw.WriteEndElement();
		}

		private void SaveObject(string name, object obj, XmlTextWriter tw, bool always)
		{
			SaveObject(name, obj, tw, always, null, null, null);
		}

		private void SaveObject(string name, object obj, XmlTextWriter tw)
		{
			SaveObject(name, obj, tw, false, null, null, null);
		}

		/// <summary>
		/// attributes holds name and value pairs, e.g. "index", "4". The shorter overloads pass
		/// null, which the null check below handles. No element is written when no property
		/// qualifies unless always is true.
		/// </summary>
		private void SaveObject(string name, object obj, XmlTextWriter tw, 
			bool always, IList optional, IList required, params string[] attributes)
		{
			IList props = GetSavableProperies(obj, optional, required);
			if (props.Count > 0 || always)
			{
				tw.WriteStartElement(name);
				if (attributes != null)
				{
					// pairs of keys and values
					for (int i = 0; i < attributes.Length; i += 2)
					{
						tw.WriteAttributeString(attributes[i], attributes[i + 1]);
					}
				}
				SaveObjectProperies(obj, props, tw);
				tw.WriteEndElement();
			}
		}

		/// <summary>
		/// A property qualifies when it is in required (if given), not in optional, readable,
		/// writable and not indexed. Its value must also be non-null and differ from its
		/// DefaultValueAttribute. Finally, it must be an image, style or map, or convertible to a
		/// non-empty string.
		/// </summary>
		private IList GetSavableProperies(object obj, IList optional, IList required)
		{
			var savableProps = new ArrayList();

			var type = obj.GetType();
			var props = type.GetProperties();
			foreach (PropertyInfo prop in props)
			{
				if (required != null && !required.Contains(prop.Name))
					continue;
				if (optional != null && optional.Contains(prop.Name))
					continue;

				// we do not parse properties depends on members not be parsed.
				if (_skipProperties.Contains(prop))
					continue;

				if (!IsSerializable(prop))
				{
					_skipProperties[prop] = true;
					continue;
				}

				var value = prop.GetValue(obj, null);

				if (value == null) // value must be not null to save
					continue;

				// Without a DefaultValueAttribute the cached default is null. Since null values
				// were skipped above, every non-null value of such a property is saved.
				if (!_defaultValues.ContainsKey(prop))
				{
					var attrs = prop.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					_defaultValues[prop] = attrs.Length > 0 ? ((DefaultValueAttribute)attrs[0]).Value : null;
				}

				// value must be not equals to default value to be saved
				if (Object.Equals(_defaultValues[prop], value))
					continue;

                // handle non string properties specially
                if (prop.PropertyType == typeof(Image) ||
					prop.PropertyType == typeof(CellStyle) || prop.PropertyType == typeof(IDictionary))
				{
					savableProps.Add(prop);
					continue;
				}
				TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType); // Might be null
				if (converter != null && converter.CanConvertTo(typeof(string)))
				{
					try
					{
						// A value that converts to an empty string is left out. A conversion that
						// throws is caught below, so that property is skipped.
						if (converter.ConvertToInvariantString(value).Length == 0)
							continue;
						savableProps.Add(prop);
					}
					catch
					{
						// some internal classes
					}
				}
			}
			return savableProps;
		}

		/// <summary>
		/// Writes one element per property. Images, styles and maps become indices from the lists
		/// built in WriteXml. Object-typed values keep a type attribute, and everything else uses
		/// its converter's invariant string.
		/// </summary>
		private void SaveObjectProperies(object obj, IList props, XmlTextWriter tw)
		{
			foreach (PropertyInfo prop in props)
			{
				object value = prop.GetValue(obj, null);

				if (prop.PropertyType == typeof(Image))
				{
					int i = _images.IndexOf(value);
					tw.WriteElementString(prop.Name, i.ToString());
				}
				else if (prop.PropertyType == typeof(CellStyle))
				{
					int i = _styles.IndexOf(value);
					tw.WriteElementString(prop.Name, i.ToString());
				}
				else if (prop.PropertyType == typeof(IDictionary))
				{
					int i = _maps.IndexOf(value);
					tw.WriteElementString(prop.Name, i.ToString());
				}
				else if (prop.PropertyType == typeof(object))
				{
					XmlValueObject(prop.Name, value, tw);
				}
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);
					string s = converter.ConvertToInvariantString(value);
					tw.WriteElementString(prop.Name, s);
				}
			}
		}

		private void XmlValueObject(string name, object value, XmlTextWriter tw)
		{
			XmlValue(name, value, tw, true);
		}

		/// <summary>
		/// For non-string values with xmlType set, the type's full name goes into a type attribute;
		/// GetXmlValue uses it to convert the text back.
		/// </summary>
		private void XmlValue(string name, object value, XmlTextWriter tw, bool xmlType)
		{
			Type type = value.GetType();
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			string s = converter.ConvertToInvariantString(value);
			tw.WriteStartElement(name);
			if (xmlType && type != typeof(string))
				tw.WriteAttributeString("type", type.FullName);
			tw.WriteString(s);
			tw.WriteEndElement();
		}

		/// <summary>
		/// Sets properties of obj from child elements whose names match public properties; unknown
		/// names are ignored. Names in required are skipped, and when optional is given only names
		/// in it are applied.
		/// </summary>
		private void LoadObject(XmlNodeList child, 
			object obj, XmlOptions options, 
			List<string> required = null, List<string> optional = null)
		{
			bool all = options == XmlOptions.All;
			bool data = options.HasFlag(XmlOptions.Data);
			// Image, style and map properties are restored only when the matching list has entries
			// and the option is set; otherwise they keep their current values.
			bool images = _images != null && _images.Count > 0 && options.HasFlag(XmlOptions.Images);
			bool styles = _styles != null && _styles.Count > 0 && options.HasFlag(XmlOptions.Styles);
			bool maps = _maps != null && _maps.Count > 0 && options.HasFlag(XmlOptions.Maps);

			foreach (XmlNode node in child)
			{
				PropertyInfo prop = obj.GetType().GetProperty(node.Name);
				if (prop == null)
					continue;
				if (optional != null && !optional.Contains(prop.Name))
					continue;
				if (required != null && required.Contains(prop.Name))
					continue;

				if (prop.PropertyType == typeof(Image))
				{
					if (images)
					{
						int index = int.Parse(node.InnerText);
						prop.SetValue(obj, _images[index], _emptyParameters);
					}
				}
				else if (prop.PropertyType == typeof(CellStyle))
				{
					if (styles)
					{
						int index = int.Parse(node.InnerText);
						prop.SetValue(obj, _styles[index], _emptyParameters);
					}
				}
				else if (prop.PropertyType == typeof(IDictionary))
				{
					if (maps)
					{
						int index = int.Parse(node.InnerText);
						prop.SetValue(obj, _maps[index], _emptyParameters);
					}
				}
				else if (obj is CellRange && prop.Name == nameof(CellRange.Data))
				{
					if (data)
					{
						// try to set correct type for item data.
						CellRange cr = (CellRange)obj;
						Type cellDataType = cr.a.GetCellType(cr.r1, cr.c1);
						object val = GetXmlValue(node);
						// Text without a type attribute is converted to the cell's type when that
						// type is known and not object. A failed conversion leaves the value as
						// read.
						if (cellDataType != null && cellDataType != typeof(object) && node.Attributes["type"] == null)
						{
							try
							{ val = Convert.ChangeType(val, cellDataType, CultureInfo.InvariantCulture); }
							catch { }
						}
						_flex.SetData(cr, val, node.Attributes["type"] == null);
					}
				}
				else if (prop.PropertyType == typeof(object))
				{
					// (userdata)
					object val = GetXmlValue(node);
					prop.SetValue(obj, val, _emptyParameters);
				}
				else if (prop.PropertyType == typeof(Type))
				{
					object val = Type.GetType(node.InnerText);
					prop.SetValue(obj, val, _emptyParameters);
				}
				else
				{
					string name = prop.Name;
					// Search, filter, sort and group definitions are applied only when options is
					// exactly All.
					if (!all && (name == nameof(C1FlexGrid.SearchDefinition) || name == nameof(C1FlexGrid.FilterDefinition)
						|| name == nameof(C1FlexGrid.SortDefinition) || name == nameof(C1FlexGrid.GroupDefinition)
						|| name == nameof(C1FlexGrid.GroupDescriptions)))
						continue;

					try
					{
						TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);
						object val = converter.ConvertFromInvariantString(node.InnerText);
						prop.SetValue(obj, val, _emptyParameters);
					}
					catch (Exception ex)
					{
						// A value the converter cannot parse is logged and skipped, so one bad
						// element does not stop the rest of the load.
						Debug.WriteLine(ex);
					}
				}
			}
		}

		/// <summary>
		/// Returns the element text, or the text converted to the type named in its type attribute.
		/// When Type.GetType cannot resolve the name, each loaded assembly is tried in turn. DBNull
		/// becomes null, and a failed conversion keeps the text.
		/// </summary>
		private object GetXmlValue(XmlNode node)
		{
			object value = node.InnerText;
			var type = node.Attributes["type"];
			if (type != null)
			{

				System.Type t = Type.GetType(type.Value);
				if (t == null)
				{
					var assems = AppDomain.CurrentDomain.GetAssemblies();
					foreach (var asm in assems)
					{
						t = asm.GetType(type.Value);
						if (t != null)
							break;
					}
				}

				if (t != null )
				{
					if (t == typeof(DBNull))
					{
						value = null;
					}
					else
					{
						try
						{
							TypeConverter converter = TypeDescriptor.GetConverter(t);
							if (converter != null && converter.CanConvertFrom(typeof(string)))
								value = converter.ConvertFromInvariantString(node.InnerText);
						}
						catch (Exception ex)
						{
							Debug.WriteLine(ex);
						}
					}
				}
			}
			return value;
		}


		/// <summary>
		/// A property is saved only when it can be read and written back, has no index parameters,
		/// and is not hidden from designer serialization.
		/// </summary>
		private bool IsSerializable(PropertyInfo prop)
		{
			if (!prop.CanRead || !prop.CanWrite)
				return false;

			if (prop.GetIndexParameters().Length > 0)
				return false;

			var attrs1 = prop.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (attrs1.Length > 0 && ((DesignerSerializationVisibilityAttribute)attrs1[0]).Visibility == DesignerSerializationVisibility.Hidden)
				return false;

			return true;
		}

		/// <summary>
		/// With ranges off, the merge names go into markerCntrl, an exclusion list. With ranges on
		/// and markerSkip false, they go into markerCntrlSkip, which limits handling to these
		/// names. With both on, nothing is added.
		/// </summary>
		private void XmlMergedRanges(bool ranges, bool markerSkip, IList markerCntrl, IList markerCntrlSkip)
		{
			if (!ranges)
			{
				// ignore MergedRanges and AllowMerging
				markerCntrl.Add(_mergedRanges);
				markerCntrl.Add(_allowMerging);
				markerCntrl.Add(_allowMergingFixed);
			}
			else
			{
				// handle merging properties even if control properties aren't handled
				if (!markerSkip)
				{
					markerCntrlSkip.Add(_mergedRanges);
					markerCntrlSkip.Add(_allowMerging);
					markerCntrlSkip.Add(_allowMergingFixed);
				}
			}
		}

		private static IDictionary LoadMap(XmlNode node)
		{
			// On runtimes whose major version is below 9, a base64 binary payload is tried first.
			// Format and serialization errors fall through to the XML layout written by SaveMap.
			if (System.Environment.Version.Major < 9)
			{
				// reading data stored in binary (old format)
				try
				{
					using (var stream = new MemoryStream(System.Convert.FromBase64String(node.InnerText)))
					{
						BinaryFormatter b = new BinaryFormatter();
						return b.Deserialize(stream) as IDictionary;
					}
				}
				catch (FormatException){}// swallow exception & continue trying with the new format
				catch (System.Runtime.Serialization.SerializationException){}// swallow exception & continue trying with the new format
			}
	
			XmlAttribute attr = node.Attributes["type"];
			if (attr == null)
				return null;

			Type type = Type.GetType(attr.Value);
			if (type == null)
				return null;

			// The dictionary type must have a parameterless constructor, since
			// Activator.CreateInstance builds it.
			var dictionary = (IDictionary)Activator.CreateInstance(type);

			if (node.ChildNodes.Count > 0)
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name != "Item")
						continue;
					object key = null;
					object value = null;
					foreach (XmlNode innerNode in childNode.ChildNodes)
					{
						// Children missing a type attribute, a resolvable type or a child element
						// are skipped, so their key or value stays null.
						if ((innerNode.Attributes) == null)
							continue;
						XmlAttribute typeAttr = innerNode.Attributes["type"];
						if (typeAttr == null)
							continue;
						Type innerNodeType = Type.GetType(typeAttr.Value);
						if (innerNodeType == null)
							continue;

						XmlNode objectNode = innerNode.SelectSingleNode("*");
						if (objectNode == null)
							continue;
						using (XmlNodeReader reader = new XmlNodeReader(objectNode))
						{
							XmlSerializer serializer = new XmlSerializer(innerNodeType);
							var obj = serializer.Deserialize(reader);
							if (innerNode.Name == "Key")
								key = obj;
							else if (innerNode.Name == "Value")
								value = obj;
						}

					}
					dictionary.Add(key, value);
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Pairs a glyph kind with its image so SaveObject and LoadObject can treat both as
		/// ordinary properties.
		/// </summary>
		internal class GlyphProxy
		{
			private GlyphEnum _ge;
			private Image _img;

			internal GlyphProxy() { }

			internal GlyphProxy(GlyphEnum ge, Image img)
			{
				_ge = ge;
				_img = img;
			}

			public GlyphEnum Glyph
			{
				get { return _ge; }
				set { _ge = value; }
			}

			public Image Image
			{
				get { return _img; }
				set { _img = value; }
			}
		}

		/// <summary>
		/// Exposes a CellStyle as serializable properties. The style's settings go through
		/// BuildString and ParseString, and its image and maps through separate index-valued
		/// properties.
		/// </summary>
		internal class StyleProxy
		{
			private CellStyle _cs;
			internal StyleProxy(CellStyle cs)
			{
				_cs = cs;
			}
			public string Name
			{
				get { return _cs.Name; }
				set { _cs.Name = value; }				
			}

			public string Definition
			{
				get
				{
					return _cs.BuildString();
				}
				set
				{ 
					_cs.Clear();
					_cs.ParseString(value);
				}
			}

			public Image BackgroundImage
			{
				get 
				{
					// Elements the style does not define itself return null here, and
					// GetSavableProperies skips null values, so only the style's own image and
					// maps are written.
					if ((_cs.DefinedElements & StyleElementFlags.BackgroundImage) == 0)
						return null;
					return _cs.BackgroundImage; 
				}
				set { _cs.BackgroundImage = value; }
			}
			public IDictionary DataMap 
			{
				get 
				{
					if ((_cs.DefinedElements & StyleElementFlags.DataMap) == 0)
						return null;
					return _cs.DataMap; 
				}
				// The setters throw, so styles are read through StyleProxy.Load rather than
				// LoadObject.
				set { throw new NotSupportedException(); }
			}
			public IDictionary ImageMap
			{
				get
				{
					if ((_cs.DefinedElements & StyleElementFlags.ImageMap) == 0)
						return null;
					return _cs.ImageMap;
				}
				set { throw new NotSupportedException(); }
			}

			// Read cell style from XML node
			internal static CellStyle Load(C1FlexGridBase flex, IList maps, IList images, XmlNode node)
			{
				XmlNode xn = node.SelectSingleNode("Name");
				// A missing or empty Name gives null, which is used both for the lookup and for
				// Add.
				var name = xn != null && xn.InnerText.Length > 0 ? xn.InnerText : null;
				var cs = flex.Styles.Contains(name) ? flex.Styles[name] : flex.Styles.Add(name);

				xn = node.SelectSingleNode("Definition");
				if (xn != null)
				{
					cs.Clear();
					cs.ParseString(xn.InnerText);
				}

				xn = node.SelectSingleNode("BackgroundImage");
				if (xn != null)
					cs.BackgroundImage = (Image)images[int.Parse(xn.InnerText)];

				xn = node.SelectSingleNode("DataMap");
				if (xn != null)
					cs.DataMap = (IDictionary)maps[int.Parse(xn.InnerText)];

				xn = node.SelectSingleNode("ImageMap");
				if (xn != null)
					cs.ImageMap = (IDictionary)maps[int.Parse(xn.InnerText)];

				return cs;
			}
		}
#endregion

		/// <summary>
		/// ArrayList whose AddUnique ignores nulls and items already present by Equals, returning
		/// -1 for them; IndexOf on the result gives the numbers written to the XML.
		/// </summary>
		private class UniqueList : ArrayList
		{
			/// <summary>
			/// Add an item to the collection avoiding duplicates
			/// </summary>
			/// <param name="item"></param>
			/// <returns></returns>
			public int AddUnique(object item)
			{
				if (item == null || this.Contains(item))
					return -1;
				return base.Add(item);
			}
		}
	}
}
