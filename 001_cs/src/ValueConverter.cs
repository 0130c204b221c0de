/*
 * Converts theme values to and from invariant-culture strings and compares gradient blends.
 * Colours go through one shared Color TypeConverter. Blends are written as position,factor pairs
 * and colour blends as position#colour entries, both joined by semicolons. Points collapse to a
 * single number when X equals Y, and point arrays are wrapped in parentheses. The TryParse methods
 * report malformed text by returning false. Gradient modes map to the angles 0, 90, 135 and 45 and
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Themes.Shared;

static internal class ValueConverter
{
    /// <summary>
    /// One converter instance serves every colour conversion in the class.
    /// </summary>
    static TypeConverter colorConverter = TypeDescriptor.GetConverter(typeof(Color));

	public static Color NormalizeColor(Color c)
	{
		// Maps Transparent to Empty so the two compare alike.
		return (c == Color.Transparent ? Color.Empty : c);
	}

    public static bool BlendsEqual(System.Drawing.Drawing2D.Blend a, System.Drawing.Drawing2D.Blend b)
    {
        int f1 = 0;
        int p1 = 0;
        int f2 = 0;
        int p2 = 0;

        if (a != null)
        {
            if (a.Factors != null) f1 = a.Factors.Length;
            if (a.Positions != null) p1 = a.Positions.Length;
        }

        if (b != null)
        {
            if (b.Factors != null) f2 = b.Factors.Length;
            if (b.Positions != null) p2 = b.Positions.Length;
        }

        // A null array counts as length 0. Two blends that are each inconsistent count as equal,
        // and one consistent against one inconsistent counts as different. Example: null against
        // null gives all zeros and returns true, while null against a blend with two factors and
        // two positions returns false.
        if (f1 != p1 && f2 != p2) return true;
        if (f1 == p1 && f2 != p2 || f1 != p1 && f2 == p2) return false;
        if (f1 != f2) return false;
        for (int k=0; k<f1; k++)
        {
            if (a.Positions[k] != b.Positions[k] || a.Factors[k] != b.Factors[k]) return false;
        }

        return true;
    }

    public static bool ColorBlendsEqual(System.Drawing.Drawing2D.ColorBlend a, System.Drawing.Drawing2D.ColorBlend b)
    {
        int f1 = 0;
        int p1 = 0;
        int f2 = 0;
        int p2 = 0;

        if (a != null)
        {
            if (a.Colors != null) f1 = a.Colors.Length;
            if (a.Positions != null) p1 = a.Positions.Length;
        }

        if (b != null)
        {
            if (b.Colors != null) f2 = b.Colors.Length;
            if (b.Positions != null) p2 = b.Positions.Length;
        }

        if (f1 != p1 && f2 != p2) return true;
        if (f1 == p1 && f2 != p2 || f1 != p1 && f2 == p2) return false;
        if (f1 != f2) return false;
        for (int k = 0; k < f1; k++)
        {
            // Colours are compared by ARGB value, so a named colour and an unnamed one with the
            // same channels match.
            if (a.Positions[k] != b.Positions[k] || a.Colors[k].ToArgb() != b.Colors[k].ToArgb()) return false;
        }

        return true;
    }

    public static float GradientModeToAngle(GradientMode gradientMode)
    {
        switch (gradientMode)
        {
            // Any other value, None included, shares the Horizontal angle of 0.
            default:
            case GradientMode.Horizontal:
                return 0;
            case GradientMode.Vertical:
                return 90;
            case GradientMode.DiagonalUp:
                return 135;
            case GradientMode.DiagonalDown:
                return 45;
        }
    }

    public static GradientMode AngleToGradientMode(float a)
    {
        // Only exact angles match, so 90.5 gives Horizontal. The four modes round-trip with
        // GradientModeToAngle.
        if (a == 90)
        {
            return GradientMode.Vertical;
        }
        else if (a == 135)
        {
            return GradientMode.DiagonalUp;
        }
        else if (a == 45)
        {
            return GradientMode.DiagonalDown;
        }

        return GradientMode.Horizontal;
    }

    public static string ColorToString(Color a)
    {
        return (string)colorConverter.ConvertTo(null, CultureInfo.InvariantCulture, a, typeof(string));
    }

    public static Color StringToColor(string a)
    {
        // The converter throws on text it cannot read; TryParseColor catches that and returns
        // Empty.
        return (Color)colorConverter.ConvertFrom(null, CultureInfo.InvariantCulture, a);
    }

	public static bool TryParseColor(string value, out Color color)
	{
		try
		{
			color = StringToColor(value);
			return true;
		}
		catch
		{
			color = Color.Empty;
			return false;
		}
	}

    public static string BoolToString(bool a)
    {
        return a ? "true" : "false";
    }

    public static bool TryParseBool(string a, out bool value)
    {
		// Matching is case-sensitive, so "True" is rejected.
		switch (a)
		{
			case "true":
				value = true;
				return true;
			case "false":
				value = false;
				return true;
			default:
				value = false;
				return false;
		}
	}

    public static string BlendToString(System.Drawing.Drawing2D.Blend a)
    {
        if (a == null) return null;

        // Mismatched or empty arrays give null rather than partial text. Example: positions {0, 1}
        // with factors {0, 0.5} give "0,0;1,0.5".
        if (a.Positions.Length != a.Factors.Length || a.Positions.Length == 0) return null;

        StringBuilder b = new StringBuilder();
        for (int k = 0; k < a.Positions.Length; k++)
        {
            b.Append(a.Positions[k].ToString(CultureInfo.InvariantCulture)); 
            b.Append(",");
            b.Append(a.Factors[k].ToString(CultureInfo.InvariantCulture)); 
            if (k != a.Positions.Length - 1) b.Append(";");
        }

        return b.ToString();
    }

    public static bool TryParseBlend(string a, out System.Drawing.Drawing2D.Blend b)
    {
        b = null;
        // Null or empty text succeeds with a null blend.
        if (string.IsNullOrEmpty(a)) return true;

		string[] s = a.Split(new char[] { ';' });
		float[] pos = new float[s.Length];
		float[] factors = new float[s.Length];

		for (int k = 0; k < s.Length; k++)
		{
			int p = s[k].IndexOf(',');
			// The comma needs text on both sides, so ",1" and "1," fail.
			if (p <= 0 || p == s[k].Length - 1)
			{
				return false;
			}

			if (!float.TryParse(s[k].Substring(0, p), NumberStyles.Any, CultureInfo.InvariantCulture, out pos[k]))
			{
				return false;
			}

			if (!float.TryParse(s[k].Substring(p + 1), NumberStyles.Any, CultureInfo.InvariantCulture, out factors[k]))
			{
				return false;
			}
		}

		b = new System.Drawing.Drawing2D.Blend();
		b.Positions = pos;
		b.Factors = factors;

		return true;
    }

    public static string ColorBlendToString(System.Drawing.Drawing2D.ColorBlend a)
    {
        if (a == null) return null;

        if (a.Positions.Length != a.Colors.Length || a.Positions.Length == 0) return null;

        StringBuilder b = new StringBuilder();
        for (int k = 0; k < a.Positions.Length; k++)
        {
            b.Append(a.Positions[k].ToString(CultureInfo.InvariantCulture)); 
            b.Append("#");
            b.Append(ColorToString(a.Colors[k]));
            if (k != a.Positions.Length - 1) b.Append(";");
        }

        return b.ToString();
    }

    public static bool TryParseColorBlend(string a, out System.Drawing.Drawing2D.ColorBlend b)
    {
        b = null;
        if (string.IsNullOrEmpty(a)) return true;

		string[] s = a.Split(new char[] { ';' });
		float[] pos = new float[s.Length];
		Color[] colors = new Color[s.Length];

		for (int k = 0; k < s.Length; k++)
		{
			// Only the first '#' splits the entry, so "0.5##FF0000" gives position 0.5 and colour
			// text "#FF0000".
			int p = s[k].IndexOf('#');
			if (p <= 0 || p == s[k].Length - 1)
			{
				return false;
			}

			if (!float.TryParse(s[k].Substring(0, p), NumberStyles.Any, CultureInfo.InvariantCulture, out pos[k]))
			{
				return false;
			}

			if (!TryParseColor(s[k].Substring(p + 1), out colors[k]))
			{
				return false;
			}
		}

		b = new System.Drawing.Drawing2D.ColorBlend();
		b.Positions = pos;
		b.Colors = colors;

		return true;
    }

    public static string PointToString(Point a)
    {
        // Example: Point(3,3) gives "3", and Point(3,4) gives "3,4"; TryParsePoint accepts both
        // forms.
        return a.X == a.Y ? a.X.ToString(CultureInfo.InvariantCulture) : string.Format("{0},{1}", a.X.ToString(CultureInfo.InvariantCulture), a.Y.ToString(CultureInfo.InvariantCulture));
    }

    public static bool TryParsePoint(string a, out Point b)
    {
		b = Point.Empty;

		if (string.IsNullOrEmpty(a))
		{
			return false;
		}

		string[] s = a.Split(new char[] { ',' });
		if (s.Length == 1)
		{
			int v;
			if (!int.TryParse(s[0],  NumberStyles.Any, CultureInfo.InvariantCulture, out v))
			{
				return false;
			}

			// A single number sets both coordinates, mirroring PointToString.
			b.X = b.Y = v;
			return true;
		}

		if (s.Length != 2)
		{
			return false;
		}

		int x,y;
		if (!int.TryParse(s[0],  NumberStyles.Any, CultureInfo.InvariantCulture, out x))
		{
			return false;
		}

		if (!int.TryParse(s[1],  NumberStyles.Any, CultureInfo.InvariantCulture, out y))
		{
			return false;
		}

		b.X = x;
		b.Y = y;

		return true;
    }

    public static string PointFToString(PointF a)
    {
        return a.X == a.Y ? a.X.ToString(CultureInfo.InvariantCulture) : string.Format("{0},{1}", a.X.ToString(CultureInfo.InvariantCulture), a.Y.ToString(CultureInfo.InvariantCulture));
    }

    public static bool TryParsePointF(string a, out PointF b)
    {
		b = PointF.Empty;

		if (string.IsNullOrEmpty(a))
		{
			return false;
		}

		string[] s = a.Split(new char[] { ',' });
		if (s.Length == 1)
		{
			float v;
			if (!float.TryParse(s[0],  NumberStyles.Any, CultureInfo.InvariantCulture, out v))
			{
				return false;
			}

			b.X = b.Y = v;
			return true;
		}

		if (s.Length != 2)
		{
			return false;
		}

		float x,y;
		if (!float.TryParse(s[0],  NumberStyles.Any, CultureInfo.InvariantCulture, out x))
		{
			return false;
		}

		if (!float.TryParse(s[1],  NumberStyles.Any, CultureInfo.InvariantCulture, out y))
		{
			return false;
		}

		b.X = x;
		b.Y = y;

		return true;
    }

    public static string PointFArrayToString(PointF[] a)
    {
		// An empty array gives an empty string rather than "()".
		if (a.Length == 0)
		{
			return string.Empty;
		}

		string[] s = new string[a.Length];
		for (int k=0; k<a.Length; k++)
		{
			s[k] = PointFToString(a[k]);
		}

		// Example: points (1,1) and (2,3) give "(1;2,3)".
		return "(" + String.Join(";", s) + ")";
	}

	public static bool TryParsePointFArray(string value, out PointF[] result)
	{
		result = null;
		List<PointF> r = new List<PointF>();

		if (string.IsNullOrEmpty(value))
		{
			return false;
		}

		if (value.First() != '(' || value.Last() != ')')
		{
			return false;
		}

		if (value.Length < 2)
		{
			return false;
		}

		// The parentheses are removed, the text is split on ';', and every entry must parse, or
		// the whole call fails with a null result.
		string[] points = value.Substring(1, value.Length - 2).Split(new char[] { ';' });
		foreach (string point in points)
		{
			PointF p;
			if (TryParsePointF(point, out p))
			{
				r.Add(p);
			}
			else return false;
		}

		result = r.ToArray();
		return true;
	}
}
