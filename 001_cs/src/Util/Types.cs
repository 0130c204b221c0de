/*
 * Converts and compares loosely typed values and provides string helpers for a quoted,
 * semicolon-separated property format. IsNumeric, ParseDouble and ParseDecimal strip a trailing
 * percent sign and the current culture's currency symbol before trying culture-aware parses.
 * Coerce builds on those: it shortcuts nulls and matching types, turns numeric strings into
 * numbers, then tries Convert.ChangeType and TypeConverters in turn, swallowing failures and
 * falling back to null. The PropertyDescriptor overloads, CoerceDouble, FromString and ToString
 * wrap the same steps, the last two using the invariant culture. The class keeps no mutable state.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Linq;
using System.Drawing;
using System.Reflection;
using C1.Win.Util;

namespace C1.Win.FlexGrid.Util
{
	internal class Types
	{
		/// <summary>
		/// Under a culture whose currency symbol is "$", "$1,250.50%" becomes "1,250.50" and
		/// parses. The percent sign is only stripped here because only validity matters;
		/// NumberStyles.Any is tried after Number to accept further forms such as exponents.
		/// </summary>
		internal static bool IsNumeric(string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;

			var culture = CultureInfo.CurrentCulture;
			if (s.EndsWith("%"))
				s = s.Substring(0, s.Length - 1);
			var currencySymbol = culture.NumberFormat.CurrencySymbol;
			if (!string.IsNullOrEmpty(currencySymbol))
				s = s.Replace(currencySymbol, string.Empty);

			if (
				double.TryParse(s, NumberStyles.Number, culture, out _) ||
				double.TryParse(s, NumberStyles.Any, culture, out _)
				) return true;

			return false;
		}
		static readonly decimal _dec100 = 100m;
		/// <summary>
		/// Nullable&lt;T&gt; is unwrapped first, so int? counts; only the eleven listed types
		/// match, which leaves out char and bool.
		/// </summary>
		internal static bool IsNumeric(Type type)
		{
			if (IsNullable(type))
				type = type.GetGenericArguments()[0];

			return
				type == typeof(double) ||
				type == typeof(float) ||
				type == typeof(Int32) ||
				type == typeof(UInt32) ||
				type == typeof(Int64) ||
				type == typeof(UInt64) ||
				type == typeof(Int16) ||
				type == typeof(UInt16) ||
				type == typeof(sbyte) ||
				type == typeof(byte) ||
				type == typeof(decimal);
		}

		internal static bool IsNullable(Type type)
		{
			return type != null
				? type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)
				: false;
		}
		/// <summary>
		/// Strips the same characters as IsNumeric but divides by 100 when a percent sign was
		/// present, so "12.5%" gives 0.125; input that neither style parses throws
		/// InvalidCastException.
		/// </summary>
		internal static double ParseDouble(string s)
		{
			bool pc = s.EndsWith("%");
			if (pc)
				s = s.Substring(0, s.Length - 1);

			var culture = CultureInfo.CurrentCulture;
			var currencySymbol = culture.NumberFormat.CurrencySymbol;
			if (!string.IsNullOrEmpty(currencySymbol))
				s = s.Replace(currencySymbol, string.Empty);

			double db = 0.0d;
			if (
				!double.TryParse(s, NumberStyles.Number, culture, out db) &&
				!double.TryParse(s, NumberStyles.Any, culture, out db)
				)
				throw new InvalidCastException("Not a number.");

			if (pc)
				db /= 100d;
			return db;
		}
		/// <summary>
		/// Unlike ParseDouble, a failure can be reported through parsed instead of an exception
		/// when throwInvalidCastException is false, and the result is then zero. The second attempt
		/// passes a null provider, which resolves to the current culture.
		/// </summary>
		internal static decimal ParseDecimal(string s, out bool parsed, bool throwInvalidCastException = true)
		{
			bool pc = s.EndsWith("%");
			if (pc)
				s = s.Substring(0, s.Length - 1);

			var currencySymbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol; //Always use current culture for currency symbol
			if (!string.IsNullOrEmpty(currencySymbol))
				s = s.Replace(currencySymbol, string.Empty);

			decimal db = 0M;
			parsed = true;

			var culture = CultureInfo.CurrentCulture;
			if (
				!decimal.TryParse(s, NumberStyles.Number, culture, out db) &&
				!decimal.TryParse(s, NumberStyles.Any, null, out db)
				)
			{
				if (throwInvalidCastException)
					throw new InvalidCastException("Not a number.");

				parsed = false;
			}

			if (pc)
				db /= _dec100;

			return db;
		}
		// compares values of different or the same types
		internal static int Compare(object o1, object o2)
		{
			// DBNull compares like not initialized
			if (o1 == DBNull.Value) o1 = null;
			if (o2 == DBNull.Value) o2 = null;

			// nulls compare lowest
			if (o1 == null && o2 != null)
				return -1;
			if (o1 != null && o2 == null)
				return +1;
			if (o1 == null && o2 == null)
				return 0;

			// same objects => same values
			if (o1.Equals(o2))
				return 0;

			// compare any object types
			if (o1 == null) o1 = string.Empty;
			if (o2 == null) o2 = string.Empty;
			try
			{
				// compare strings as strings
				if (o1 is string && o2 is string)
				{
					// Ordinal comparison orders by character code, so "B" sorts before "a".
					return string.Compare(o1.ToString(), o2.ToString(), StringComparison.Ordinal);
				}
				// compare as IComparable
				if (o1 is IComparable)
				{
					int nComp = ((IComparable)o1).CompareTo(o2);
					// Reduces any CompareTo magnitude to -1, 0 or +1.
					return nComp < 0 ? -1 : nComp > 0 ? +1 : 0;
				}
			}
			catch { }

			// Returns -2 when neither rule applies or CompareTo throws, keeping it distinct from
			// the ordering results. For example, comparing 5 with "a" makes Int32.CompareTo throw
			// ArgumentException, which is caught above.
			return -2;
		}

		internal static object Coerce(object value, Type targetType, bool throwInvalidCastException = true)
		{
			// check DBNull and Type
			if (value == DBNull.Value && targetType == typeof(string))
				return null;
			// The value comes back unchanged when it is null or DBNull, or when the target is null
			// or object; a DBNull bound for string was already turned into null just above.
			if (CheckNull(value, targetType))
				return value;

			// check Nullables
			if (IsNullable(targetType))
			{
				if (value == null)
					return null;
				// A null value for Nullable<T> returns null; otherwise conversion continues
				// against T.
				targetType = targetType.GetGenericArguments()[0];
			}

			// check same type
			var vt = value.GetType();
			// The subclass check returns a derived instance as it is.
			if (vt == targetType || vt.IsSubclassOf(targetType))
				return value;

			// special handling for empty strings and numbers
			var sValue = value as string;
			// An empty string coerced to a numeric type yields null rather than zero.
			if (sValue != null && sValue.Length == 0)
			{
				if (IsNumeric(targetType))
					return null;
			}

			// special handling for strings to numbers
			if (sValue != null && IsNumeric(sValue))
			{
				// convert value to double or decimal
				if (IsNumeric(targetType))
				{
					// decimal, long and ulong go through ParseDecimal to keep digits a double
					// would round. A string like "1e30" passes IsNumeric but exceeds decimal's
					// range, so it throws or, with the flag false, returns null. Other numeric
					// targets use ParseDouble, so "25%" bound for int becomes 0.25 and Convert
					// then rounds it to 0.
					if (targetType == typeof(decimal) || targetType == typeof(long) || targetType == typeof(ulong))
					{
						var parsed = false;
						value = ParseDecimal(sValue, out parsed, throwInvalidCastException);
						if (!parsed)
							return null;
					}
					else
					{
						value = ParseDouble(sValue);
					}
				}
				else if (targetType == typeof(bool))
				{
					// Numeric strings bound for bool become true for any non-zero value, so "-3"
					// is true and "0" is false.
					value = ParseDouble(sValue) != 0;
				}
			}

			// use static convert
			if (value is IConvertible)
			{
				// Each later attempt runs only when the earlier ones threw or did not apply;
				// swallowed exceptions pass control on to the next converter.
				try
				{
					return Convert.ChangeType(value, targetType, CultureInfo.CurrentCulture);
				}
				catch
				{
				}
			}

			// try TypeConverter from value type
			var tc = TypeDescriptor.GetConverter(vt);
			if (tc.CanConvertTo(targetType) && tc.IsValid(value))
			{
				try
				{
					return tc.ConvertTo(value, targetType);
				}
				catch
				{
				}
			}

			// try TypeConverter from target type
			tc = TypeDescriptor.GetConverter(targetType);
			if (tc.CanConvertFrom(vt))
				try
				{
					return tc.ConvertFrom(value);
				}
				catch
				{
				}

			// handle string values with numbers
			sValue = value.ToString();
			if (IsNumeric(sValue))
			{
				try
				{
					var db = ParseDouble(sValue);
					return targetType == typeof(bool)
						? (object)(db != 0)
						: Convert.ChangeType(ParseDouble(sValue), targetType);
				}
				catch { }
			}

			// return null
			return null;
		}

		internal static object Coerce(object value, PropertyDescriptor pd)
		{
			return Coerce(value, null, pd);
		}

		/// <summary>
		/// For numeric properties, a non-null result from Coerce with the property type wins.
		/// Otherwise the property's own converter runs with the current culture, receiving instance
		/// as context only when it implements ITypeDescriptorContext. Any failure ends in plain
		/// Coerce again.
		/// </summary>
		internal static object Coerce(object value, object instance, PropertyDescriptor pd)
		{
			// check Null or DBNull
			if (CheckNull(value, pd.PropertyType))
				return value;

			// check same type
			var vt = value.GetType();
			if (vt == pd.PropertyType || vt.IsSubclassOf(pd.PropertyType))
				return value;

			// special handling for strings to numbers
			if (IsNumeric(pd.PropertyType))
			{
				// this will convert nulls, DBNulls, empty strings...
				try
				{
					var v1 = Coerce(value, pd.PropertyType);
					if (v1 != null)
						return v1;
				}
				catch { }
			}

			// use TypeConverter
			try
			{
				return pd.Converter.ConvertFrom(instance as ITypeDescriptorContext, CultureInfo.CurrentCulture, value);
			}
			catch { }

			// handle numeric values properly
			return Coerce(value, pd.PropertyType);
		}

		/// <summary>
		/// Treating object as null-like lets any value pass through untouched, since no conversion
		/// is needed to fit it.
		/// </summary>
		static bool CheckNull(object value, Type type)
		{
			return
				value == null ||
				value == DBNull.Value ||
				type == null ||
				type == typeof(object);
		}

		// utility method to get object double value (no exceptions)
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		internal static double CoerceDouble(object data)
		{
			// deal with likely inputs first
			if (data == null || data == DBNull.Value)
				return double.NaN;
			// Non-numeric strings give NaN instead of throwing, and numeric ones keep the percent
			// handling, so "50%" gives 0.5.
			if (data is string)
			{
				var str = (string)data;
				if (!IsNumeric(str))
					return double.NaN;
				return ParseDouble(str);
			}

			// convert numeric inputs (empty strings and other types go here)
			try
			{
				// check TypeCode
				switch (Type.GetTypeCode(data.GetType()))
				{
					// Unboxing must name the exact boxed type, hence one case per TypeCode.
					// DateTime is mapped to NaN, other IConvertible values use the invariant
					// culture, and any exception becomes NaN.
					case TypeCode.Byte: return (byte)data;
					case TypeCode.Decimal: return (double)(decimal)data;
					case TypeCode.Double: return (double)data;
					case TypeCode.Int16: return (short)data;
					case TypeCode.Int32: return (int)data;
					case TypeCode.Int64: return (long)data;
					case TypeCode.SByte: return (sbyte)data;
					case TypeCode.Single: return (float)data;
					case TypeCode.UInt16: return (ushort)data;
					case TypeCode.UInt32: return (uint)data;
					case TypeCode.UInt64: return (ulong)data;
					case TypeCode.DateTime: return double.NaN;

					// check IConvertible
					default:
						var ic = data as IConvertible;
						if (ic != null)
							return ic.ToDouble(CultureInfo.InvariantCulture);
						break;
				}
			}
			catch { }

			// give up
			return double.NaN;
		}

		// utility method to get value from string
		internal static object FromString(string data, Type type)
		{
			try
			{
				// special case handle references to types
				if (type == typeof(Type))
				{
					// Looks in order at Type.GetType, then the entry assembly when there is one,
					// then every loaded assembly, stopping at the first match; a name found
					// nowhere returns null.
					var t = Type.GetType(data);
					if (t == null)
					{
						var entryAssembly = Assembly.GetEntryAssembly();
						if (entryAssembly != null)
							t = entryAssembly.GetType(data);
					}
					if (t == null)
					{
						var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
						foreach (var asm in loadedAssemblies)
						{
							t = asm.GetType(data);
							if (t != null)
								break;
						}
					}
					return t;
				}

				// Images go through BinarySerializer as a Base64 string, matching ToString below;
				// other types use their TypeConverter with the invariant culture, and any
				// exception yields null.
				if (type == typeof(Image))
					return BinarySerializer.ImageFromBase64String(data);

				// get TypeConverter from type
				var tc = TypeDescriptor.GetConverter(type);
				return tc.ConvertFromInvariantString(data);
			}
			catch { }
			return null;
		}

		// utility method to get string from value
		internal static string ToString(object data)
		{
			// The invariant culture keeps the text independent of the user's locale so FromString
			// can read it back; a converter failure returns null.
			if (data is Image)
				return BinarySerializer.ImageToBase64String((Image)data);

			var tc = TypeDescriptor.GetConverter(data.GetType());
			try
			{
				return tc.ConvertToInvariantString(data);
			}
			catch { }
			return null;
		}

		internal const string QUOTE = "\"";
		internal const string QUOTEQUOTE = "\"\"";
		// quote value to send to client
		internal static string EncodeCSSValue(string value)
		{
			// Tabs become spaces, one pair of surrounding quotes is removed, inner quotes are
			// doubled and the result is quoted again. For example, say "hi" becomes "say ""hi""",
			// while an already quoted "x" stays "x" instead of gaining a second pair.
			value = value.Replace('\t', ' ');
			if (value.Length > 1 && value.StartsWith(QUOTE) && value.EndsWith(QUOTE))
				value = value.Substring(1, value.Length - 2);
			return QUOTE + value.Replace(QUOTE, QUOTEQUOTE) + QUOTE;
		}
		// get value from CSS
		// used to obtain style list from the client
		internal static string GetCSSValue(string str, string propName)
		{
			// search our property
			int p = IndexOfUnquoted(str, propName + ":");
			// Accepts a match only at index 0 or right after a ';'. So looking up color in
			// backcolor:blue;color:red; skips the hit inside backcolor at index 4 and settles on
			// index 15.
			for (; p > 0 && str[p - 1] != ';'; p = IndexOfUnquoted(str, propName + ":", p + 1))
				;

			// not found => false
			if (p < 0 || p > 0 && str[p - 1] != ';')
				return null;

			// value up to next ';'
			p += propName.Length;
			// p now points at the colon, and the value runs to the next unquoted ';', so a
			// property with no trailing ';' is treated as missing. For example, color:red; gives p
			// 5, pn 9 and the value red.
			int pn = IndexOfUnquoted(str, ";", p);
			if (pn < 0)
				return null;
			str = str.Substring(p + 1, pn - p - 1);

			// decode
			if (str.Length > 1 && str.StartsWith(QUOTE) && str.EndsWith(QUOTE))
			{
				// A quoted value loses its outer quotes and has doubled quotes undone, reversing
				// EncodeCSSValue.
				str = str.Substring(1, str.Length - 2);
				str = str.Replace(QUOTEQUOTE, QUOTE);
			}
			return str;
		}

		// find index of item in quote block
		internal static int IndexOfUnquoted(string str, string strFind)
		{
			return IndexOfUnquoted(str, strFind, 0);
		}

		internal static int IndexOfUnquoted(string str, string strFind, int start)
		{
			// search our property
			int p = str.IndexOf(strFind, start, StringComparison.InvariantCulture);
			// A hit counts as quoted when an odd number of quote characters come before it.
			// Searching ";" in a:"x;y"; skips index 4 and returns 7, and the result is -1 when
			// every hit is quoted.
			for (; p > -1; p = str.IndexOf(strFind, p + 1))
			{
				// make sure we're not inside quotes
				bool inQuote = false;
				for (int i = 0; i < p; i++)
				{
					if (str[i] == QUOTE[0])
						inQuote = !inQuote;
				}
				if (!inQuote)
					break;
			}
			return p;
		}
		
		internal static void CopyObjectProperties<T1, T2>(T1 sourceObject, T2 destinationObject)
		{
			// Properties come from the declared generic types T1 and T2, not the runtime types.
			// Each readable source property is copied to the first writable destination property
			// with the same name, and SetValue throws if the value does not fit the target type.
			var sourceObjProps = typeof(T1).GetProperties().Where(x => x.CanRead).ToList();
			var destinationObjProps = typeof(T2).GetProperties().Where(x => x.CanWrite).ToList();

			foreach (var sourceProperty in sourceObjProps)
			{
				if (destinationObjProps.Any(x => x.Name == sourceProperty.Name))
				{
					var destinationProperty = destinationObjProps.First(x => x.Name == sourceProperty.Name);
					if (destinationProperty.CanWrite)
						destinationProperty.SetValue(destinationObject, sourceProperty.GetValue(sourceObject, null), null);
				}
			}
		}
	}
}
