using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.FlexGrid.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	#pragma warning disable SA1402 // File may only contain a single type
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	#pragma warning restore SA1402 // File may only contain a single type
    {
		/// <summary>
		/// Passing typeof(DesignStrings) points the base attribute's lookups at this class's
		/// strings. Because this class reuses the base name inside this namespace,
		/// [C1Description(...)] written in this namespace binds to this type and not the base one.
		/// </summary>
		public C1DescriptionAttribute(string key, string description): base(typeof(DesignStrings), key, description)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	#pragma warning disable SA1402 // File may only contain a single type
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	#pragma warning restore SA1402 // File may only contain a single type
    {
		/// <summary>
		/// This overload takes no separate key, so only the category name goes to the base along
		/// with typeof(DesignStrings).
		/// </summary>
		public C1CategoryAttribute(string categoryName):base(typeof(DesignStrings), categoryName)
		{
		}

		/// <summary>
		/// With an explicit key, the lookup identity and the shown category name are passed
		/// separately to the base, so the same key can carry a different fallback name.
		/// </summary>
		public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
	
	/// <summary>
	/// Localizable strings (for the DesignTime).
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		#region Fields

		/// <summary>
		/// No default is assigned, so ResourceManager returns null until a caller sets it. The
		/// setter accepts null and replaces any earlier manager without other checks.
		/// </summary>
		private static ResourceManager _resMan;
		private static CultureInfo _culture;
		#endregion


		#region Properties
		/// <summary>
		/// Gets or sets the resource manager.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return _resMan; }
			set { _resMan = value; }
		}

		/// <summary>
		/// Gets the culture to be used for UI strings lookup.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// The culture is captured on the first read and kept for the rest of the type's
				// lifetime. There is no setter, so a later change to CultureInfo.CurrentUICulture,
				// on this thread or any other, is never seen through this property.
				if (_culture == null)
                {
					_culture = CultureInfo.CurrentUICulture;
                }

				return _culture;
			}
		}

		/// <summary>
		/// Indicates that no columns are selected in Header tag.
		/// </summary>
		public static string NoColumnSelected
		{
			// MethodInfo.GetCurrentMethod() here yields this getter's own MethodBase, so what
			// StringsManager receives depends on the property name and its declaring type.
			// Renaming a property, or moving it into or out of a nested class, changes the
			// identity passed to the lookup even when the English literal stays the same. Every
			// getter below repeats this pattern, and the same rule applies to each.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No columns selected.", null); }
		}

		/// <summary>
		/// Indicates that one column is selected in Header tag.
		/// </summary>
		public static string OneColumnSelectedFmt
		{
			// Only {0} is present. If a single argument is passed, a translation that refers to
			// {1} or higher throws FormatException instead of formatting.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column {0} selected.", null); }
		}

		/// <summary>
		/// Indicates that few columns are selected in Header tag.
		/// </summary>
		public static string FewColumnsSelectedFmt
		{
			// {0} and {1} bound a column range and {2} carries a count. For example,
			// string.Format(FewColumnsSelectedFmt, 2, 4, 3) with this literal gives "Columns 2-4
			// selected (3 columns).". A translated text may reorder the placeholders, but an index
			// above 2 makes string.Format throw FormatException when three arguments are passed.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Columns {0}-{1} selected ({2} columns).", null); }
		}

		/// <summary>
		/// "Choose Data Source" Verb.
		/// </summary>
		public static string ChooseDataSource
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Choose Data Source", null); }
		}

		/// <summary>
		/// "Enable Adding Rows" Verb.
		/// </summary>
		public static string EnableAddingRows
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Adding Rows", null); }
		}

		/// <summary>
		/// "Enable Deleting Rows" Verb.
		/// </summary>
		public static string EnableDeletingRows
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Deleting Rows", null); }
		}

		/// <summary>
		/// "Enable Editing" Verb.
		/// </summary>
		public static string EnableEditing
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Editing", null); }
		}

		/// <summary>
		/// "Enable Column Reordering" Verb.
		/// </summary>
		public static string EnableColumnReordering
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Column Reordering", null); }
		}

		/// <summary>
		/// "Enable Column Filtering" Verb.
		/// </summary>
		public static string EnableColumnFiltering
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Column Filtering", null); }
		}

		/// <summary>
		/// "Designer..." Verb.
		/// </summary>
		public static string DesignerEllipsis
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Designer...", null); }
		}

		/// <summary>
		/// 	"Styles..." Verb.
		/// </summary>
		public static string StylesEllipsis
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Styles...", null); }
		}

		/// <summary>
		/// "Display Hidden Columns" Verb.
		/// </summary>
		public static string DisplayHiddenColumns
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Display Hidden Columns", null); }
		}

		/// <summary>
		/// "Column tasks" group.
		/// </summary>
		public static string ColumnTasks
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column Tasks", null); }
		}

		/// <summary>
		/// "About..." Verb.
		/// </summary>
		public static string AboutFlexGrid
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1FlexGrid", null); }
		}

		/// <summary>
		/// "Column Caption" smart tag.
		/// </summary>
		public static string ColumnCaption
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column Caption", null); }
		}

		/// <summary>
		/// "Data Field" smart tag.
		/// </summary>
		public static string DataField
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Data Field", null); }
		}

		/// <summary>
		/// "Data Type" smart tag.
		/// </summary>
		public static string DataType
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Data Type", null); }
		}

		/// <summary>
		/// "Edit Mask" smart tag.
		/// </summary>
		public static string EditMask
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Mask", null); }
		}

		/// <summary>
		/// "Format String" smart tag.
		/// </summary>
		public static string FormatString
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Format String", null); }
		}

		/// <summary>
		/// "Combo List" smart tag.
		/// </summary>
		public static string ComboList
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Combo List", null); }
		}

		/// <summary>
		/// "Allow Sorting" smart tag.
		/// </summary>
		public static string AllowSorting
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Allow Sorting", null); }
		}

		/// <summary>
		/// "Allow Editing" smart tag.
		/// </summary>
		public static string AllowEditing
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Allow Editing", null); }
		}

		/// <summary>
		/// "Allow Resizing" smart tag.
		/// </summary>
		public static string AllowResizing
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Allow Resizing", null); }
		}

		/// <summary>
		/// "Allow Dragging" smart tag.
		/// </summary>
		public static string AllowDragging
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Allow Dragging", null); }
		}

		/// <summary>
		/// "Allow Merging" smart tag.
		/// </summary>
		public static string AllowMerging
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Allow Merging", null); }
		}

		/// <summary>
		/// "Allow Filtering" smart tag.
		/// </summary>
		public static string AllowFiltering
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Allow Filtering", null); }
		}

		/// <summary>
		/// "Visible" smart tag.
		/// </summary>
		public static string Visible
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Visible", null); }
		}

		/// <summary>
		/// "Caption Style" Verb.
		/// </summary>
		public static string CaptionStyleEllipsis
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Caption Style...", null); }
		}

		/// <summary>
		/// "Column Style" Verb.
		/// </summary>
		public static string ColumnStyleEllipsis
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column Style...", null); }
		}

		/// <summary>
		/// "C1FlexGrid Tasks" group.
		/// </summary>
		public static string FlexGridTasks
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1FlexGrid Tasks", null); }
		}

		/// <summary>
		/// "Caption Style" group.
		/// </summary>
		public static string CaptionStyle
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Caption Style", null); }
		}

		/// <summary>
		/// "Column Style" group.
		/// </summary>
		public static string ColumnStyle
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column Style", null); }
		}

		/// <summary>
		/// "Custom Styles" group.
		/// </summary>
		public static string CustomStyles
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Custom Styles", null); }
		}

		/// <summary>
		/// "Built-in Styles" group.
		/// </summary>
		public static string BuiltInStyles
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Built-In Styles", null); }
		}

		/// <summary>
		/// "Preview Value" label.
		/// </summary>
		public static string PreviewValue
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview Value", null); }
		}

		/// <summary>
		/// "VisualStyle" group.
		/// </summary>
		public static string VisualStyle
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "VisualStyle", null); }
		}

		/// <summary>
		/// "Load Layout..." item
		/// </summary>
		public static string LoadLayout
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load Layout...", null); }
		}

		/// <summary>
		/// "Save layout..." item.
		/// </summary>
		public static string SaveLayout
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save Layout...", null); }
		}

		/// <summary>
		/// "Load Grid Layout Dialog" title.
		/// </summary>
		public static string LoadLayoutDialog
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load Grid Layout Dialog", null); }
		}

		/// <summary>
		/// "Save Grid Layout Dialog" title.
		/// </summary>
		public static string SaveLayoutDialog
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save Grid Layout Dialog", null); }
		}

		/// <summary>
		/// "XML Files|{0}|All Files|{1}" XML file filter.
		/// </summary>
		public static string XmlFilter
		{
			// The text keeps the description|pattern pairs of a file dialog filter, with {0} and
			// {1} taking the patterns. For example, "*.xml" and "*.*" give "XML files|*.xml|All
			// files|*.*". A translation must keep four pipe-separated segments in description,
			// pattern order, because FileDialog.Filter rejects an odd segment count with
			// ArgumentException.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "XML files|{0}|All files|{1}", null); }
		}

		/// <summary>
		/// "Ok" button.
		/// </summary>
		public static string OK
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK", null); }
		}

		/// <summary>
		/// "Cancel" button.
		/// </summary>
		public static string Cancel
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel", null); }
		}

		/// <summary>
		/// "Browse" button.
		/// </summary>
		public static string Browse
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Browse...", null); }
		}

		/// <summary>
		/// "File path:" label.
		/// </summary>
		public static string FilePath
        {
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "File path:", null); }
		}

		/// <summary>
		/// "Content options:" string
		/// </summary>
		public static string ContentOptions
        {
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Content options:", null); }
		}
		#endregion Properties

		/// <summary>
		/// Message Box Text.
		/// </summary>
		public static class Messages
		{
			/// <summary>
			/// "Sorry, this name is invalid." text.
			/// </summary>
			public static string InvalidName
			{
				// Getters in a nested class have that class as their declaring type. A property
				// here could share a name with one in DesignStrings or StyleEditorUIControl and
				// still pass a distinct MethodBase to StringsManager.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sorry, this name is invalid.", null); }
			}

			/// <summary>
			/// "Are you sure you want to clear all styles?" text.
			/// </summary>
			public static string ConfirmClearStyles
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Are you sure you want to clear all styles?", null); }
			}

			/// <summary>
			/// "Please confirm" box caption.
			/// </summary>
			public static string PleaseConfirm
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Please confirm", null); }
			}

			/// <summary>
			/// "You need to set Aggregate = None to use the expression." text.
			/// </summary>
			public static string DisabledExpression
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You need to set Aggregate = None to use the expression.", null); }
			}
		}

		/// <summary>
		/// Strings for StyleEditor UI control.
		/// </summary>
		public static class StyleEditorUIControl
		{
			/// <summary>
			/// "Align top" group button tooltip.
			/// </summary>
			public static string TtTextAlignTop
			{
				// These getters follow the same rule, with StyleEditorUIControl as the declaring
				// type. Moving one of them to another class changes what the lookup receives.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Top", null); }
			}

			/// <summary>
			/// "Align Bottom" group button tooltip.
			/// </summary>
			public static string TtTextAlignBottom
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Bottom", null); }
			}

			/// <summary>
			/// "Align Middle" group button tooltip.
			/// </summary>
			public static string TtTextAlignMiddle
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Middle", null); }
			}

			/// <summary>
			/// "Align Left" group button tooltip.
			/// </summary>
			public static string TtTextAlignLeft
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Left", null); }
			}

			/// <summary>
			/// "Align General" group button tooltip.
			/// </summary>
			public static string TtTextAlignGeneral
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align General", null); }
			}

			/// <summary>
			/// "Align Center" group button tooltip.
			/// </summary>
			public static string TtTextAlignCenter
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Center", null); }
			}

			/// <summary>
			/// "Align Right" group button tooltip.
			/// </summary>
			public static string TtTextAlignRight
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Right", null); }
			}

			/// <summary>
			/// "Left top" group button tooltip.
			/// </summary>
			public static string TtImgLeftTop
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Left Top", null); }
			}

			/// <summary>
			/// "Center top" group button tooltip.
			/// </summary>
			public static string TtImgCenterTop
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Center Top", null); }
			}

			/// <summary>
			/// "Right top" group button tooltip.
			/// </summary>
			public static string TtImgRightTop
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Right Top", null); }
			}

			/// <summary>
			/// "Left center" group button tooltip.
			/// </summary>
			public static string TtImgLeftCenter
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Left Middle", null); }
			}

			/// <summary>
			/// "Center center" group button tooltip.
			/// </summary>
			public static string TtImgCenterCenter
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Center Middle", null); }
			}

			/// <summary>
			/// "Right center" group button tooltip.
			/// </summary>
			public static string TtImgRightCenter
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Right Middle", null); }
			}

			/// <summary>
			/// "Left bottom" group button tooltip.
			/// </summary>
			public static string TtImgLeftBottom
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Left Bottom", null); }
			}

			/// <summary>
			/// "Center bottom" group button tooltip.
			/// </summary>
			public static string TtImgCenterBottom
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Center Bottom", null); }
			}

			/// <summary>
			/// "Right bottom" group button tooltip.
			/// </summary>
			public static string TtImgRightBottom
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Right Bottom", null); }
			}
		}
	}

}
