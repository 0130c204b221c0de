#pragma warning disable 1591
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace C1.Win.FlexGrid.Localization
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class Strings
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// The cached ResourceManager instance that this class uses.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return _resourceManager; }
            set { _resourceManager = value; }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        public static CultureInfo UICulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// Looks up a localized string similar to "(null)".
        /// </summary>
        public static string NullString
        {
            get
            {
                return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(null)");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to "(empty)".
        /// </summary>
        public static string EmptyString
        {
            get
            {
                return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(empty)");
            }
        }

        internal static CultureInfo GetCultureForLanguage(global::ILocalizationProvider provider)
        {
            var culture = CultureInfo.CurrentUICulture.Name;
            if (culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO")
            {
                // We will use zh-TW for Chinese Traditional.
                culture = "zh-TW";
            }

            switch (provider.GetLanguage())
            {
                case global::C1.Util.Localization.Language.Arabic:
                    culture = "ar";
                    break;
                case global::C1.Util.Localization.Language.Czech:
                    culture = "cs";
                    break;
                case global::C1.Util.Localization.Language.Danish:
                    culture = "da";
                    break;
                case global::C1.Util.Localization.Language.Dutch:
                    culture = "nl";
                    break;
                case global::C1.Util.Localization.Language.English:
                    culture = "en";
                    break;
                case global::C1.Util.Localization.Language.Finnish:
                    culture = "fi";
                    break;
                case global::C1.Util.Localization.Language.French:
                    culture = "fr";
                    break;
                case global::C1.Util.Localization.Language.German:
                    culture = "de";
                    break;
                case global::C1.Util.Localization.Language.Greek:
                    culture = "el";
                    break;
                case global::C1.Util.Localization.Language.Hebrew:
                    culture = "he";
                    break;
                case global::C1.Util.Localization.Language.Italian:
                    culture = "it";
                    break;
                case global::C1.Util.Localization.Language.Japanese:
                    culture = "ja";
                    break;
                case global::C1.Util.Localization.Language.Norwegian:
                    culture = "no";
                    break;
                case global::C1.Util.Localization.Language.Polish:
                    culture = "pl";
                    break;
                case global::C1.Util.Localization.Language.Portuguese:
                    culture = "pt";
                    break;
                case global::C1.Util.Localization.Language.Russian:
                    culture = "ru";
                    break;
                case global::C1.Util.Localization.Language.Slovak:
                    culture = "sk";
                    break;
                case global::C1.Util.Localization.Language.Spanish:
                    culture = "es";
                    break;
                case global::C1.Util.Localization.Language.Swedish:
                    culture = "sv";
                    break;
                case global::C1.Util.Localization.Language.Chinese:
                    culture = "zh";
                    break;
                case global::C1.Util.Localization.Language.ChineseTraditional:
                    culture = "zh-TW";
                    break;
                case global::C1.Util.Localization.Language.Turkish:
                    culture = "tr";
                    break;
                case global::C1.Util.Localization.Language.Persian:
                    culture = "fa";
                    break;
                case global::C1.Util.Localization.Language.Korean:
                    culture = "ko";
                    break;
                case global::C1.Util.Localization.Language.Hungarian:
                    culture = "hu";
                    break;
                default:
                    break;
            }
            return new CultureInfo(culture);
        }

        /// <summary>
        /// Localizable strings for C1.Win.FlexGrid.4.Errors class.
        /// </summary>
        public static class Errors
        {
            /// <summary>
            /// Looks up a localized string similar to "The Name property of the expression column cannot be empty.".
            /// </summary>
            public static string InvalidExpressionColumnName
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The Name property of the expression column cannot be empty.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "This property is read-only.".
            /// </summary>
            public static string PropIsReadOnly
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This property is read-only.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "ClipSeparators must be a string with two distinct characters.".
            /// </summary>
            public static string ClipSeparatorsMustBeDistinctChars
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ClipSeparators must be a string with two distinct characters.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "The Editor property can only be set from the StartEdit event handler.".
            /// </summary>
            public static string EditorCannotBeSet
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The Editor property can only be set from the StartEdit event handler.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid value for AggregateEnum parameter.".
            /// </summary>
            public static string InvalidAggregateEnumValue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid value for AggregateEnum parameter.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Row/Column has been removed from collection.".
            /// </summary>
            public static string RowColRemoved
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row/Column has been removed from collection.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Row/Column collection does not have a parent grid.".
            /// </summary>
            public static string RowsColsHaveNoParent
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row/Column collection does not have a parent grid.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Row does not belong to grid.".
            /// </summary>
            public static string RowNotInGrid
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row does not belong to grid.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Column does not belong to grid.".
            /// </summary>
            public static string ColNotInGrid
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column does not belong to grid.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot move row/column, new index is out of range.".
            /// </summary>
            public static string CannotMoveRowCol
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot move row/column, new index is out of range.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Bad arguments in MoveRange command (index+count > list size)".
            /// </summary>
            public static string MoveRangeTooManyItems
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bad arguments in MoveRange command (index+count > list size)");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Bad arguments in MoveRange command (indexNew is out of range)".
            /// </summary>
            public static string MoveRangeIndexOutOfRange
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bad arguments in MoveRange command (indexNew is out of range)");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid position for data row.".
            /// </summary>
            public static string InvalidDataRowPos
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid position for data row.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot find column '{0}'.".
            /// </summary>
            public static string CannotFindColFmt
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find column '{0}'.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Number of columns must be positive.".
            /// </summary>
            public static string ColsCountMustBePositive
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Number of columns must be positive.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Number of rows must be positive.".
            /// </summary>
            public static string RowsCountMustBePositive
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Number of rows must be positive.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "When using AllowAddNew, the number of rows must be greater than zero.".
            /// </summary>
            public static string RowsCountMustBeGreaterZero
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "When using AllowAddNew, the number of rows must be greater than zero.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid parameters in call to Subtotal method.".
            /// </summary>
            public static string InvalidParamInSubtotalCall
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameters in call to Subtotal method.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "CellRange is invalid.".
            /// </summary>
            public static string InvalidCellRange
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CellRange is invalid.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot insert rows when bound (only appending is supported).".
            /// </summary>
            public static string CannotInsertRowsIfBound
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot insert rows when bound (only appending is supported).");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Action not supported in bound mode.".
            /// </summary>
            public static string ActionNotSupportedIfBound
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Action not supported in bound mode.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "OwnerDrawCellEventArgs has null Style.".
            /// </summary>
            public static string NullStyleInOwnerDraw
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OwnerDrawCellEventArgs has null Style.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "AutoSearchDelay must be > 0.".
            /// </summary>
            public static string AutoSearchDelayMustBePositive
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "AutoSearchDelay must be > 0.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Source Row is not a node.".
            /// </summary>
            public static string SourceRowNotNode
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Source Row is not a node.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot add Parent/Root nodes.".
            /// </summary>
            public static string CannotAddParentNode
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot add Parent/Root nodes.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot find visible node.".
            /// </summary>
            public static string CannotFindVisibleNode
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find visible node.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot find location for new node.".
            /// </summary>
            public static string CannotFindNewNodeLocation
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find location for new node.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Need target node argument for this type of move.".
            /// </summary>
            public static string NeedTargetNodeForMove
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Need target node argument for this type of move.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Tree.Column property is not set to a valid column index.".
            /// </summary>
            public static string InvalidTreeColumnIndex
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tree.Column property is not set to a valid column index.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid file format.".
            /// </summary>
            public static string InvalidFileFormat
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid file format.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "There can be only one flag from SelectedRowsOnly and SelectedRangesOnly.".
            /// </summary>
            public static string InvalidFlagsFormat
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "There can be only one flag from SelectedRowsOnly and SelectedRangesOnly.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid parameters for Select method.".
            /// </summary>
            public static string InvalidSelectParam
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameters for Select method.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid style name.".
            /// </summary>
            public static string InvalidStyleName
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid style name.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot remove built-in styles.".
            /// </summary>
            public static string CannotRemoveBuiltinStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot remove built-in styles.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Style not found in Collection.".
            /// </summary>
            public static string StyleNotFound
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Style not found in Collection.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid or duplicate style name.".
            /// </summary>
            public static string InvalidOrDuplicateStyleName
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid or duplicate style name.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Mask placeHolder must be a printable character.".
            /// </summary>
            public static string BadMaskPlaceHolder
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Mask placeHolder must be a printable character.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Style not defined.".
            /// </summary>
            public static string StyleNotDefined
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Style not defined.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot find 'C1FlexGrid' node in Xml document.".
            /// </summary>
            public static string NoFlexGridInXml
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find 'C1FlexGrid' node in Xml document.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Cannot print".
            /// </summary>
            public static string CannotPrint
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot print");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Argument must be of C1SuperErrorProvider type.".
            /// </summary>
            public static string NotC1SuperErrorProvider
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Argument must be of C1SuperErrorProvider type.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Invalid usage of ExpressionEditor. Please check, whether the ExpressionEditor is referenced.".
            /// </summary>
            public static string ExpressionEditorInvalidUsage
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid usage of ExpressionEditor. Please check, whether the ExpressionEditor is referenced.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "The {0} field is required.".
            /// </summary>
            public static string ValidationRequired
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The {0} field is required.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "The field {0} must be a string with a minimum length of {2}.".
            /// </summary>
            public static string ValidationStringLengthMinimum
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The field {0} must be a string with a minimum length of {2}.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "The field {0} must be a string with a maximum length of {1}.".
            /// </summary>
            public static string ValidationStringLengthMaximum
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The field {0} must be a string with a maximum length of {1}.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "The field {0} must be a string with a minimal length of {2} and a maximum length of {1}.".
            /// </summary>
            public static string ValidationStringLengthBetween
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The field {0} must be a string with a minimal length of {2} and a maximum length of {1}.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "The field {0} must be between {1} and {2}.".
            /// </summary>
            public static string ValidationRange
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The field {0} must be between {1} and {2}.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "'{0}' and '{1}' do not match.".
            /// </summary>
            public static string ValidationCompare
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' and '{1}' do not match.");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "FlexGrid selection mode is not 'MultiRange'.".
            /// </summary>
            public static string SelectionModeIsNotMultiRange
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "FlexGrid selection mode is not 'MultiRange'.");
                }
            }
        }

        /// <summary>
        /// Localizable strings for ColumnPicker Context Menu.
        /// </summary>
        public static class ContextMenu
        {
            /// <summary>
            /// Looks up a localized string similar to "Clear Grouping".
            /// </summary>
            public static string ClearGrouping
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Clear Grouping");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Sort Ascending".
            /// </summary>
            public static string SortAscending
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sort Ascending");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Sort Descending".
            /// </summary>
            public static string SortDescending
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sort Descending");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Group by This Column".
            /// </summary>
            public static string GroupByThisColumn
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Group by This Column");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "UnGroup".
            /// </summary>
            public static string UnGroup
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "UnGroup");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Hide This Column".
            /// </summary>
            public static string HideThisColumn
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide This Column");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Auto Size".
            /// </summary>
            public static string AutoSize
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Auto Size");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Auto Size (All Columns)".
            /// </summary>
            public static string AutoSizeAllColumns
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Auto Size (All Columns)");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to "Open Column Picker".
            /// </summary>
            public static string OpenColumnPicker
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Open Column Picker");
                }
            }
        }

        /// <summary>
        /// Localizable strings for C1.Win.FlexGrid.4.ConditionFilterEditor class.
        /// </summary>
        public static class ConditionFilterEditor
        {
            internal static CultureInfo Culture
            {
                get { return _culture; }
                set { _culture = value; }
            }

            /// <summary>
            /// Looks up a localized string similar to "Value Status".
            /// </summary>
            public static string ValueStatus
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value Status", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Number Match".
            /// </summary>
            public static string NumberMatch
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Number Match", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Date Value".
            /// </summary>
            public static string DateValue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Date Value", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Value Match".
            /// </summary>
            public static string ValueMatch
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value Match", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Before".
            /// </summary>
            public static string Before
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Before", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "After".
            /// </summary>
            public static string After
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "After", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Is On or Before".
            /// </summary>
            public static string IsOnOrBefore
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is On or Before", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Is On or After".
            /// </summary>
            public static string IsOnOrAfter
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is On or After", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Is On".
            /// </summary>
            public static string IsOn
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is On", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "Is Not On".
            /// </summary>
            public static string IsNotOn
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is Not On", Culture);
                }
            }
            /// <summary>
            /// Looks up a localized string similar to "(Not Set)|Equals|Does Not Equal|Is Greater Than|Is Less Than|Is Greater Than or Equal To|Is Less Than or Equal To|Contains|Does Not Contain|Begins With|Ends With|Is Blank|Is Distinct|Is Duplicate|Is Unique|Today".
            /// </summary>
            public static string SplitButtonItems
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(Not Set)|Equals|Does Not Equal|Is Greater Than|Is Less Than|Is Greater Than or Equal To|Is Less Than or Equal To|Contains|Does Not Contain|Begins With|Ends With|Is Blank|Is Distinct|Is Duplicate|Is Unique|Today", Culture);
                }
            }
            private static CultureInfo _culture = Strings.UICulture;
        }
    }
}
#pragma warning restore 1591
