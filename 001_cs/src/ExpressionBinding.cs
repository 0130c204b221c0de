/*
 * Wraps an editor-collection object that is reached only through reflection. Methods and
 * properties are looked up by name on the target's runtime type, cached, and invoked with string
 * arguments. Derived classes supply DataSource and DataMember. When a target is assigned and both
 * it and DataSource are non-null, those values are written into the target's same-named
 * properties, and the OnDataSourceChanged or OnDataMemberChanged hook runs when a write happened.
 * Every cache is cleared whenever Target changes, and Dispose clears Target, which may dispose a
 * target this class created.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;

abstract partial class ExpressionBinding : IDisposable
{
	#region Private and protected members
	private object _editorCollection;
	private MethodInfo _Update = null;
	private MethodInfo _Remove = null;
	private MethodInfo _Rename = null;
	private MethodInfo _Evaluate = null;
	private MethodInfo _ThemeChanged = null;
	private MethodInfo _AddAlias = null;
	/// <summary>
	/// Holds only properties that were found, so a name the target lacks is looked up again on
	/// every call.
	/// </summary>
	private Dictionary<string, PropertyInfo> _cachedProperties = new Dictionary<string, PropertyInfo>();
	/// <summary>
	/// Decides whether the Target setter disposes the outgoing target. It starts true and is
	/// cleared once one target has been disposed or once SetTarget runs; nothing sets it back to
	/// true.
	/// </summary>
	private bool _disposeCollection = true;
	private ICollection<string> _expressionNames;

	public object Target
	{
		get { return _editorCollection; }
		private set
		{
			// Compared by reference, so reassigning the same object keeps the caches and skips the
			// data pushes.
			if (this._editorCollection != value)
			{
				// Cleared before the swap so that no MethodInfo or PropertyInfo taken from the old
				// target's type is ever invoked on the new one.
				ResetMethodCache();
				if (_disposeCollection && _editorCollection != null)
				{
					if (_editorCollection is IDisposable)
					{
						(_editorCollection as IDisposable).Dispose();
					}
					_disposeCollection = false;
				}
				_editorCollection = value;
				if (HasTarget)
				{
					TryUpdateDataSource();
					TryUpdateDataMember();
				}
			}
		}
	}

	private MethodInfo UpdateMethod
	{
		// Looks up by name alone, so the target type needs a single public Update method. A failed
		// lookup stays null and is retried on the next call.
		get { return _Update ?? (_Update = Target?.GetType().GetMethod("Update")); }
	}

	private MethodInfo RemoveMethod
	{
		get { return _Remove ?? (_Remove = Target?.GetType().GetMethod("Remove")); }
	}

	private MethodInfo RenameMethod
	{
		get { return _Rename ?? (_Rename = Target?.GetType().GetMethod("Rename")); }
	}

	private MethodInfo EvaluateMethod
	{
		// Passing parameter types selects only the overload that takes one string.
		get { return _Evaluate ?? (_Evaluate = Target?.GetType().GetMethod("Evaluate", new Type[] { typeof(string) })); }
	}

	private MethodInfo ThemeChangedMethod
	{
		get { return _ThemeChanged ?? (_ThemeChanged = Target?.GetType().GetMethod("ThemeChanged")); }
	}

	private MethodInfo AddAliasMethod
	{
		get { return _AddAlias ?? (_AddAlias = Target?.GetType().GetMethod("AddAlias", new Type[] { typeof(string), typeof(string) })); }
	}

	private void ResetMethodCache()
	{
		_Update = null;
		_Remove = null;
		_Rename = null;
		_Evaluate = null;
		_ThemeChanged = null;
		_AddAlias = null;
		_cachedProperties.Clear();
	}

	protected void InvokeUpdate(string a, string b)
	{
		UpdateMethod?.Invoke(Target, new object[] { a, b });
	}

	protected void InvokeAddAlias(string a, string b)
	{
		// A null or empty alias is ignored without touching the target.
		if (!string.IsNullOrEmpty(b))
		{
			AddAliasMethod?.Invoke(Target, new object[] { a, b });
		}
	}

	protected bool InvokeRemove(string a)
	{
		MethodInfo method = RemoveMethod;
		// Returns false without calling when no Remove method exists. Otherwise the result is
		// cast, so the target's Remove must return bool.
		return method != null && (bool)method.Invoke(Target, new object[] { a });
	}

	protected bool InvokeRename(string a, string b)
	{
		MethodInfo method = RenameMethod;
		return method != null && (bool)method.Invoke(Target, new object[] { a, b });
	}

	protected object InvokeEvaluate(string a)
	{
		return EvaluateMethod?.Invoke(Target, new object[] { a });
	}

	/// <summary>
	/// Notifies the expression editor collection that the theme has changed.
	/// </summary>
	/// <param name="theme">Theme.</param>
	internal void ThemeChanged(object theme)
	{
		if (HasTarget)
		{
			ThemeChangedMethod?.Invoke(Target, new object[] { theme });
		}
	}

	private PropertyInfo GetCachedProperty(string a)
	{
		if (_cachedProperties.ContainsKey(a))
		{
			return _cachedProperties[a];
		}

		PropertyInfo pi = Target?.GetType().GetProperty(a);
		if (pi == null)
		{
			return null;
		}

		// Only found properties are cached; a null result is returned uncached.
		_cachedProperties.Add(a, pi);
		return pi;
	}

	protected object GetPropertyValue(string a)
	{
		if (HasTarget)
		{
			return GetCachedProperty(a)?.GetValue(Target, null);
		}

		return null;
	}

	protected bool SetPropertyValue(string a, object v)
	{
		if (!HasTarget)
		{
			return false;
		}

		PropertyInfo pi = GetCachedProperty(a);
		// Writes only when the property exists and its current value is not the same object
		// reference. Returning true only after a write is what lets TryUpdateDataSource and
		// TryUpdateDataMember fire their hooks just on change.
		if (pi != null && pi.GetValue(Target, null) != v)
		{
			pi.SetValue(Target, v, null);
			return true;
		}

		return false;
	}

	#endregion

	#region Methods for derived classes
	public void CreateEditorCollection()
	{
		object editorCollection = new AssemblyLoader("C1.Win.ExpressionEditor", System.Reflection.Assembly.GetExecutingAssembly())?.CreateInstanceByName("C1.Win.ExpressionEditor.ExpressionEditorCollection", null);
		// If creation yields null, the current target is kept as is.
		if (editorCollection != null)
		{
			Target = editorCollection;
			if (HasTarget)
			{
				TryUpdateDataSource();
				TryUpdateDataMember();
			}
		}
	}

	public bool TryUpdateDataSource()
	{
		if (SetPropertyValue("DataSource", DataSource))
		{
			OnDataSourceChanged();
			return true;
		}

		return false;
	}

	public bool TryUpdateDataMember()
	{
		if (SetPropertyValue("DataMember", DataMember))
		{
			OnDataMemberChanged();
			return true;
		}

		return false;
	}

	public virtual void SetTarget(object a)
	{
		Target = a;
		// The previous target can still be disposed during the assignment while the flag is true.
		// Clearing it afterwards means the object passed here is never disposed by this class.
		_disposeCollection = false;
	}

	protected abstract object DataSource { get; }
	
	protected abstract string DataMember { get; }

	public bool HasTarget
	{
		get
		{
			// With a null DataSource, every member that checks HasTarget becomes a no-op even when
			// a target exists.
			return Target != null && DataSource != null;
		}
	}

	public virtual ICollection<string> ExpressionNames
	{
		get { return _expressionNames; }
		protected set { _expressionNames = value; }
	}
	#endregion

	protected virtual void OnDataSourceChanged()
	{}

	protected virtual void OnDataMemberChanged()
	{}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Going through the setter disposes an owned target and empties the method and
			// property caches.
			Target = null;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
