/*
 * Two helpers for a grid's condition filter editor. DisablePropConverter hands a property grid the
 * properties of an object, swapping in a descriptor whose read-only state is asked at run time
 * from a matching Is<Name>ReadOnly method on that object. ConditionFilters keeps static,
 * culture-specific tables of filter operators grouped by caption for number, date and other column
 * types. GetFilterGroups checks the culture, rebuilds every table through ApplyCulture when it
 * differs, then picks a table by the column's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using C1.Win.FlexGrid;
using System.Globalization;
using C1.Win.FlexGrid.Localization;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.FlexGrid.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DisablePropConverter : TypeConverter
	{
		/// <summary>
		/// Get and set go to the owner's ordinary descriptor of the same name, fetched anew on each
		/// call; only IsReadOnly differs.
		/// </summary>
		private class ReadOnlyPropertyDescriptor : SimplePropertyDescriptor
		{
			private object owner;

			public ReadOnlyPropertyDescriptor(object instance, Type componentType, string name, Type propertyType, Attribute[] attributes)
				: base(componentType, name, propertyType, attributes)
			{
				owner = instance;
			}

			public override object GetValue(object component)
			{
				return TypeDescriptor.GetProperties(owner)[base.Name].GetValue(component);
			}

			public override void SetValue(object component, object value)
			{
				TypeDescriptor.GetProperties(owner)[base.Name].SetValue(component, value);
			}

			public override bool IsReadOnly
			{
				get
				{
					// The method is invoked with no arguments and its result cast to bool, so it
					// must be parameterless and return bool.
					MethodInfo methodForReadOnly = DisablePropConverter.GetMethodForReadOnly(owner, base.Name);
					if (methodForReadOnly != null)
					{
						return (bool)methodForReadOnly.Invoke(owner, null);
					}
					return false;
				}
			}
		}

		/// <summary>
		/// Returning true lets the grid expand the object and call GetProperties.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value.GetType(), attributes);
			foreach (PropertyDescriptor propertyDescriptor in properties)
			{
				PropertyDescriptor newDescr = propertyDescriptor;
				// E.g. a property named Width is wrapped only if the object's type has an
				// IsWidthReadOnly method; all others pass through unchanged, in their original
				// order.
				if (GetMethodForReadOnly(value, propertyDescriptor.Name) != (MethodInfo)null)
				{
					System.Attribute[] array = new System.Attribute[propertyDescriptor.Attributes.Count];
					propertyDescriptor.Attributes.CopyTo(array, 0);
					newDescr = new ReadOnlyPropertyDescriptor(value, value.GetType(), propertyDescriptor.Name, propertyDescriptor.PropertyType, array);
				}
				propertyDescriptorCollection.Add(newDescr);
			}
			return propertyDescriptorCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static MethodInfo GetMethodForReadOnly(object instance, string Name)
		{
			if (instance == null || string.IsNullOrEmpty(Name))
			{
				return null;
			}
			string name = "Is" + Name + "ReadOnly";
			// Searches public and non-public instance methods by name alone, so an overloaded
			// Is<Name>ReadOnly makes the lookup throw AmbiguousMatchException.
			return instance.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}
	}
}

internal static class ConditionFilters
{
	/// <summary>
	/// Maps a group caption to an ordered list of pairs of operator enum name and display text; the
	/// dictionary is created on the first AddGroup and afterwards only emptied, never replaced.
	/// </summary>
	internal class FilterGroupSet
	{
		private Dictionary<string, List<KeyValuePair<string, string>>> groups;

		public Dictionary<string, List<KeyValuePair<string, string>>> Groups
		{
			get
			{
				return groups;
			}
			private set
			{
				groups = value;
			}
		}

		/// <summary>
		/// Display text comes from buttonItems at the operator's integer value unless
		/// customTextKeyDict has an entry for it; a caption already present makes Dictionary.Add
		/// throw, so groups must be cleared before being built again.
		/// </summary>
		public void AddGroup(string textKey, List<ConditionOperator> conditionOpList, Dictionary<ConditionOperator, string> customTextKeyDict = null)
		{
			if (Groups == null)
			{
				Groups = new Dictionary<string, List<KeyValuePair<string, string>>>();
			}
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			if (customTextKeyDict == null)
			{
				foreach (ConditionOperator condOp in conditionOpList)
				{
					string condOpName = System.Enum.GetName(typeof(ConditionOperator), condOp);
					string value = buttonItems[(int)condOp];
					list.Add(new KeyValuePair<string, string>(condOpName, value));
				}
				Groups.Add(textKey, list);
				return;
			}
			foreach (ConditionOperator condOp2 in conditionOpList)
			{
				string condOpName = System.Enum.GetName(typeof(ConditionOperator), condOp2);
				if (customTextKeyDict.TryGetValue(condOp2, out string customValue))
				{
					list.Add(new KeyValuePair<string, string>(condOpName, customValue));
				}
				else
				{
					string value = buttonItems[(int)condOp2];
					list.Add(new KeyValuePair<string, string>(condOpName, value));
				}
			}
			Groups.Add(textKey, list);
		}

		public void ClearGroups()
		{
			if (Groups != null)
			{
				Groups.Clear();
			}
		}
	}

	/// <summary>
	/// The order of each list is the order in which its operators appear inside a group.
	/// </summary>
	private static List<ConditionOperator> noneOperators = new List<ConditionOperator>
	{
		ConditionOperator.None
	};

	private static List<ConditionOperator> statusOperators = new List<ConditionOperator>
	{
		ConditionOperator.IsBlank,
		ConditionOperator.IsDistinct,
		ConditionOperator.IsDuplicate,
		ConditionOperator.IsUnique
	};

	private static List<ConditionOperator> textOperators = new List<ConditionOperator>
	{
		ConditionOperator.Equals,
		ConditionOperator.NotEquals,
		ConditionOperator.Contains,
		ConditionOperator.DoesNotContain,
		ConditionOperator.BeginsWith,
		ConditionOperator.EndsWith
	};

	private static List<ConditionOperator> numberOperators = new List<ConditionOperator>
	{
		ConditionOperator.Equals,
		ConditionOperator.NotEquals,
		ConditionOperator.GreaterThan,
		ConditionOperator.GreaterThanOrEqualTo,
		ConditionOperator.LessThan,
		ConditionOperator.LessThanOrEqualTo
	};

	private static List<ConditionOperator> dateOperators = new List<ConditionOperator>
	{
		ConditionOperator.Equals,
		ConditionOperator.LessThanOrEqualTo,
		ConditionOperator.GreaterThanOrEqualTo,
		ConditionOperator.Today
	};

	private static List<ConditionOperator> matchOperators = new List<ConditionOperator>
	{
		ConditionOperator.Contains,
		ConditionOperator.DoesNotContain,
		ConditionOperator.BeginsWith,
		ConditionOperator.EndsWith
	};

	/// <summary>
	/// Localized operator texts split from one '|'-separated resource string; position i must hold
	/// the text of the operator whose enum value is i.
	/// </summary>
	private static List<string> buttonItems;

	/// <summary>
	/// Date-specific wording for comparison operators, used in place of buttonItems texts in the
	/// date groups.
	/// </summary>
	private static Dictionary<ConditionOperator, string> dateOperatorTexts;

	private static FilterGroupSet textGroups;

	private static FilterGroupSet dateGroups;

	private static FilterGroupSet numberGroups;

	private static FilterGroupSet TextGroups
	{
		get
		{
			return textGroups;
		}
		set
		{
			textGroups = value;
		}
	}

	private static FilterGroupSet DateGroups
	{
		get
		{
			return dateGroups;
		}
		set
		{
			dateGroups = value;
		}
	}

	private static FilterGroupSet NumberGroups
	{
		get
		{
			return numberGroups;
		}
		set
		{
			numberGroups = value;
		}
	}

	/// <summary>
	/// Sorts operators into four categories reported as RowState values: the four match operators
	/// give Focused, the four status operators Disabled, comparisons and Today Selected, and
	/// anything else, such as None, Normal.
	/// </summary>
	public static RowState GetOperatorCategory(ConditionOperator curInput)
	{
		switch (curInput)
		{
		case ConditionOperator.Contains:
		case ConditionOperator.DoesNotContain:
		case ConditionOperator.BeginsWith:
		case ConditionOperator.EndsWith:
			return RowState.Focused;
		case ConditionOperator.IsUnique:
		case ConditionOperator.IsDuplicate:
		case ConditionOperator.IsBlank:
		case ConditionOperator.IsDistinct:
			return RowState.Disabled;
		case ConditionOperator.Equals:
		case ConditionOperator.NotEquals:
		case ConditionOperator.GreaterThan:
		case ConditionOperator.LessThan:
		case ConditionOperator.GreaterThanOrEqualTo:
		case ConditionOperator.LessThanOrEqualTo:
		case ConditionOperator.Today:
			return RowState.Selected;
		default:
			return RowState.Normal;
		}
	}

	/// <summary>
	/// Order matters: all caches are emptied first so the Add calls below do not hit duplicate
	/// keys, and buttonItems and dateOperatorTexts are filled before the groups that read them.
	/// </summary>
	public static void ApplyCulture(CultureInfo curCulture)
	{
		Strings.ConditionFilterEditor.Culture = curCulture;
		FilterGroupSet groupSet = TextGroups;
		if (groupSet != null)
		{
			groupSet.ClearGroups();
		}
		groupSet = DateGroups;
		if (groupSet != null)
		{
			groupSet.ClearGroups();
		}
		groupSet = NumberGroups;
		if (groupSet != null)
		{
			groupSet.ClearGroups();
		}
		if(dateOperatorTexts != null)
		{
			dateOperatorTexts.Clear();
		}
		if(buttonItems != null)
		{
			buttonItems.Clear();
		}
		if (buttonItems == null)
		{
			buttonItems = new List<string>();
		}
		buttonItems = Strings.ConditionFilterEditor.SplitButtonItems.Split('|').ToList();
		BuildDateOperatorTexts();
		BuildTextGroups();
		BuildDateGroups();
		BuildNumberGroups();
	}

	private static void BuildDateOperatorTexts()
	{
		if (dateOperatorTexts == null)
		{
			dateOperatorTexts = new Dictionary<ConditionOperator, string>();
		}
		// Today has no entry here, so in the date group it keeps its buttonItems text, as do the
		// match and status operators.
		dateOperatorTexts.Add(ConditionOperator.GreaterThan, Strings.ConditionFilterEditor.After);
		dateOperatorTexts.Add(ConditionOperator.GreaterThanOrEqualTo, Strings.ConditionFilterEditor.IsOnOrAfter);
		dateOperatorTexts.Add(ConditionOperator.LessThan, Strings.ConditionFilterEditor.Before);
		dateOperatorTexts.Add(ConditionOperator.LessThanOrEqualTo, Strings.ConditionFilterEditor.IsOnOrBefore);
		dateOperatorTexts.Add(ConditionOperator.Equals, Strings.ConditionFilterEditor.IsOn);
		dateOperatorTexts.Add(ConditionOperator.NotEquals, Strings.ConditionFilterEditor.IsNotOn);
	}

	private static void BuildTextGroups()
	{
		if (TextGroups == null)
		{
			TextGroups = new FilterGroupSet();
		}
		// Each set starts with a group under an empty caption that holds only None.
		TextGroups.AddGroup(string.Empty, noneOperators);
		TextGroups.AddGroup(Strings.ConditionFilterEditor.ValueMatch, textOperators);
		TextGroups.AddGroup(Strings.ConditionFilterEditor.ValueStatus, statusOperators);
	}

	private static void BuildDateGroups()
	{
		if (DateGroups == null)
		{
			DateGroups = new FilterGroupSet();
		}
		DateGroups.AddGroup(string.Empty, noneOperators);
		// All three date groups get the date texts; e.g. Equals shows the IsOn string there
		// instead of its buttonItems text.
		DateGroups.AddGroup(Strings.ConditionFilterEditor.DateValue, dateOperators, dateOperatorTexts);
		DateGroups.AddGroup(Strings.ConditionFilterEditor.ValueMatch, matchOperators, dateOperatorTexts);
		DateGroups.AddGroup(Strings.ConditionFilterEditor.ValueStatus, statusOperators, dateOperatorTexts);
	}

	private static void BuildNumberGroups()
	{
		if (NumberGroups == null)
		{
			NumberGroups = new FilterGroupSet();
		}
		NumberGroups.AddGroup(string.Empty, noneOperators);
		NumberGroups.AddGroup(Strings.ConditionFilterEditor.NumberMatch, numberOperators);
		NumberGroups.AddGroup(Strings.ConditionFilterEditor.ValueMatch, matchOperators);
		NumberGroups.AddGroup(Strings.ConditionFilterEditor.ValueStatus, statusOperators);
	}

	/// <summary>
	/// Only the eight listed numeric types get number groups and only DateTime gets date groups;
	/// anything else, including uint or nullable types, gets text groups. The live dictionary is
	/// returned, so a later culture change clears and refills the same object a caller holds.
	/// </summary>
	public static Dictionary<string, List<KeyValuePair<string, string>>> GetFilterGroups(Type curType, ILocalizationProvider ci)
	{
		EnsureCulture(Strings.GetCultureForLanguage(ci));
		if (curType == typeof(int) || curType == typeof(short) || curType == typeof(double) || curType == typeof(long) || curType == typeof(float) || curType == typeof(decimal) || curType == typeof(byte) || curType == typeof(sbyte))
		{
			return NumberGroups.Groups;
		}
		if (curType == typeof(DateTime))
		{
			return DateGroups.Groups;
		}
		return TextGroups.Groups;
	}

	private static void EnsureCulture(CultureInfo curCulture)
	{
		// CultureInfo does not overload !=, so this compares references: a different CultureInfo
		// object for the same culture still causes a full rebuild.
		if (CurrentCulture != curCulture || TextGroups == null || DateGroups == null || NumberGroups == null)
		{
			ApplyCulture(curCulture);
		}
	}

	/// <summary>
	/// Reads the culture last stored on the resource class, which ApplyCulture sets before
	/// rebuilding.
	/// </summary>
	public static CultureInfo CurrentCulture
	{
		get
		{
			return Strings.ConditionFilterEditor.Culture;
		}
	}
}
