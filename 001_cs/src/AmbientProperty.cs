using System.Reflection;
using System.Windows.Forms;

internal class AmbientProperty<T>
{
    private readonly Control _owner;
    private readonly string _propertyName;
    private readonly T _defaultValue;
    private bool _isSet;
    private T _value;

    public AmbientProperty(Control owner, string propertyName, T defaultValue)
    {
        _owner = owner;
        _propertyName = propertyName;
        _defaultValue = defaultValue;
    }

    public T GetValue(Control control)
    {
        return _isSet ? _value : GetAmbientValue(control ?? _owner);
    }

    public void SetValue(Control control, T value)
    {
        _value = value;
        _isSet = true;
    }

    public bool ShouldSerialize(Control control)
    {
        return _isSet && !Equals(_value, GetAmbientValue(control ?? _owner));
    }

    public void Reset()
    {
        _isSet = false;
        _value = default(T);
    }

    internal T m_b(Control control) => GetValue(control);

    internal void m_a(Control control, T value) => SetValue(control, value);

    internal bool m_d(Control control) => ShouldSerialize(control);

    internal void m_c() => Reset();

    private T GetAmbientValue(Control control)
    {
        for (Control parent = control?.Parent; parent != null; parent = parent.Parent)
        {
            PropertyInfo property = parent.GetType().GetProperty(_propertyName, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.PropertyType == typeof(T) && property.CanRead)
            {
                return (T)property.GetValue(parent, null);
            }
        }
        return _defaultValue;
    }
}
