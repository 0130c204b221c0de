using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

internal class ReflectiveThemeReader
{
    private readonly object _theme;
    private readonly MethodInfo _getValue;
    private readonly MethodInfo _isHidden;
    private readonly PropertyInfo _indexer;

    public ReflectiveThemeReader(object theme)
    {
        _theme = theme;
        if (theme != null && !(theme is IDictionary))
        {
            Type type = theme.GetType();
            _getValue = type.GetMethod("GetValue", new[] { typeof(string) });
            _isHidden = type.GetMethod("IsHidden", new[] { typeof(string) });
            _indexer = type.GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.GetIndexParameters()[0].ParameterType == typeof(string));
        }
    }

    public Version FormatVersion
    {
        get
        {
            object value = _theme == null ? null : _theme.GetType().GetProperty("FormatVersion")?.GetValue(_theme, null);
            if (value == null)
            {
                value = Lookup("FormatVersion");
            }
            if (value is Version)
            {
                return (Version)value;
            }
            Version version;
            return value != null && Version.TryParse(value.ToString(), out version) ? version : ThemeVersions.Version115;
        }
    }

    public bool HasValue(string path)
    {
        return Lookup(path) != null;
    }

    public bool IsHidden(string path)
    {
        if (_isHidden != null)
        {
            return (bool)_isHidden.Invoke(_theme, new object[] { path });
        }
        return false;
    }

    public Color GetColor(string path)
    {
        return GetColor(path, Color.Empty);
    }

    public Color GetColor(string path, Color defaultValue)
    {
        return Get(path, defaultValue);
    }

    public int GetInt(string path)
    {
        return GetInt(path, 0);
    }

    public int GetInt(string path, int defaultValue)
    {
        return Get(path, defaultValue);
    }

    public bool GetBool(string path)
    {
        return GetBool(path, false);
    }

    public bool GetBool(string path, bool defaultValue)
    {
        return Get(path, defaultValue);
    }

    public Font GetFont(string path)
    {
        return GetFont(path, null);
    }

    public Font GetFont(string path, Font defaultValue)
    {
        return Get(path, defaultValue);
    }

    public Font GetMergedFont(string path, Font baseFont)
    {
        Font font = Lookup(path) as Font;
        if (font != null)
        {
            return font;
        }
        if (baseFont == null)
        {
            return null;
        }
        string name = Get(path + "\\Name", baseFont.FontFamily.Name);
        float size = Get(path + "\\Size", baseFont.Size);
        FontStyle style = GetEnum(path + "\\Style", baseFont.Style);
        if (name == baseFont.FontFamily.Name && size == baseFont.Size && style == baseFont.Style)
        {
            return baseFont;
        }
        return new Font(name, size, style, baseFont.Unit);
    }

    public Padding GetThickness(string path)
    {
        return GetThickness(path, Padding.Empty);
    }

    public Padding GetThickness(string path, Padding defaultValue)
    {
        return Get(path, defaultValue);
    }

    public T GetEnum<T>(string path, T defaultValue) where T : struct
    {
        return Get(path, defaultValue);
    }

    public string GetEnumStrOrDefault(string path, string defaultValue)
    {
        object value = Lookup(path);
        return value == null ? defaultValue : value.ToString();
    }

    public Point GetPoint(string path, Point defaultValue)
    {
        return Get(path, defaultValue);
    }

    public Blend GetBlend(string path, Blend defaultValue)
    {
        return Get(path, defaultValue);
    }

    public ColorBlend GetColorBlend(string path)
    {
        return GetColorBlend(path, null);
    }

    public ColorBlend GetColorBlend(string path, ColorBlend defaultValue)
    {
        return Get(path, defaultValue);
    }

    public Image GetImage(string path)
    {
        return GetImage(path, null);
    }

    public Image GetImage(string path, Image defaultValue)
    {
        return Get(path, defaultValue);
    }

    public ThemeBrush GetBackgroundBrush(string path, ThemeBrush defaultValue)
    {
        object value = Lookup(path);
        if (value is ThemeBrush)
        {
            return (ThemeBrush)value;
        }
        if (value is Color || value is string)
        {
            return new ThemeSolidBrush { Color = Convert(value, Color.Empty) };
        }
        if (HasValue(path + "\\BackColor"))
        {
            return new ThemeSolidBrush { Color = GetColor(path + "\\BackColor") };
        }
        return defaultValue;
    }

    public void ApplyThemeToControlTree(Control control)
    {
        if (_theme == null || control == null)
        {
            return;
        }
        MethodInfo apply = _theme.GetType().GetMethod("ApplyThemeToControlTree", new[] { typeof(Control) });
        if (apply != null)
        {
            apply.Invoke(_theme, new object[] { control });
            return;
        }
        string prefix = "WinForms\\" + control.GetType().Name + "\\";
        if (HasValue(prefix + "BackColor"))
        {
            control.BackColor = GetColor(prefix + "BackColor");
        }
        if (HasValue(prefix + "ForeColor"))
        {
            control.ForeColor = GetColor(prefix + "ForeColor");
        }
        foreach (Control child in control.Controls)
        {
            ApplyThemeToControlTree(child);
        }
    }

    private object Lookup(string path)
    {
        if (_theme == null || path == null)
        {
            return null;
        }
        IDictionary dictionary = _theme as IDictionary;
        if (dictionary != null)
        {
            return dictionary.Contains(path) ? dictionary[path] : null;
        }
        if (_getValue != null)
        {
            return _getValue.Invoke(_theme, new object[] { path });
        }
        if (_indexer != null)
        {
            return _indexer.GetValue(_theme, new object[] { path });
        }
        return null;
    }

    private T Get<T>(string path, T defaultValue)
    {
        return Convert(Lookup(path), defaultValue);
    }

    private static T Convert<T>(object value, T defaultValue)
    {
        if (value == null)
        {
            return defaultValue;
        }
        if (value is T)
        {
            return (T)value;
        }
        try
        {
            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), value.ToString(), true);
            }
            if (value is string)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                if (converter.CanConvertFrom(typeof(string)))
                {
                    return (T)converter.ConvertFromInvariantString((string)value);
                }
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is NotSupportedException || e is InvalidCastException)
        {
        }
        return defaultValue;
    }
}
