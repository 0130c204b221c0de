/*
 * Keeps one GDI+ brush built from a ThemeBrush description and rebuilds it only when needed.
 * Static helpers read such a description from a ReflectiveThemeReader under a key prefix. Source
 * sets the description, and GetBrush creates the brush on demand and remembers the rectangle it
 * was built for. ForeignBrush lets a caller hand in a ready brush that is returned but never
 * disposed here. Themes whose FormatVersion is below 1.1 are read from separate legacy keys such
 * as GradientMode, BackColor, BackColor2 and InterpolationColors; newer themes are read through
 * the reader's GetBackgroundBrush.
 */
using System;
using System.Drawing;
using C1.Win.Themes.Shared;
using System.Drawing.Drawing2D;

internal class GradientBrushCache : IDisposable
{
	const string BackColor = "BackColor";
	const string GradientMode = "GradientMode";
	const string BackColor2 = "BackColor2";
	const string Blend = "Blend";
	const string InterpolationColors = "InterpolationColors";
	const string GradientCenter = "GradientCenter";
	const string GammaCorrection = "GammaCorrection";
	const string BackImage = "BackImage";
	const string BackImageAlignment = "BackImageAlignment";
	const string BackImageScaling = "BackImageScaling";

	ThemeBrush _background;

	Rectangle _current;
	Brush _brush;
	/// <summary>
	/// When true, _brush is current for the source. GetBrush then reuses it if the source is null,
	/// is not a gradient, or the rectangle is unchanged.
	/// </summary>
	bool _needUpdate = false;
	/// <summary>
	/// True while _brush came from ForeignBrush; Clear then drops the reference without disposing
	/// it.
	/// </summary>
	bool _foreignBrush = false;

	/// <summary>
	/// Disposes an owned brush that was never released. After Dispose, _brush is null, so a second
	/// Clear does nothing.
	/// </summary>
	~GradientBrushCache()
	{
		Clear();
	}

	void Clear()
	{
		if (_brush != null)
		{
			if (!_foreignBrush)
			{
				_brush.Dispose();
			}
			else _foreignBrush = false;

			_brush = null;
		}
	}

	public void Dispose()
	{
		Clear();
	}

	public Brush GetBrush(Rectangle rc)
	{
		// Example: a solid source built for 0,0,10,10 is returned unchanged for 0,0,50,50, while a
		// gradient source is rebuilt for the new bounds. A foreign brush is returned for any
		// rectangle because Source is null.
		if (_needUpdate && (_background == null || !_background.IsGradient() || _current == rc))
		{
			return _brush;
		}

		// The old owned brush is disposed here. A brush returned earlier must therefore not be
		// used after a call with a different rectangle.
		Clear();
		if (_background == null)
		{
			_brush = null;
		}
		else
		{
			_brush = _background.CreateBrush(rc);
		}
		_current = rc;
		_needUpdate = true;

		return _brush;
	}

	public Brush GetBrushAt(int x, int y, int width, int height)
	{
		return GetBrush(new Rectangle(x, y, width, height));
	}

	public ThemeBrush Source
	{
		get { return this._background; }
		set
		{
			// An equal description keeps the cached brush.
			if (ThemeBrush.AreEqual(_background, value)) return;

			Clear();

			this._background = value;
			// A null source leaves the flag true, so GetBrush returns null at once without
			// building anything.
			_needUpdate = _background == null;
			_foreignBrush = false;
		}
	}

	public Brush ForeignBrush
	{
		get 
		{ 
			if (_foreignBrush) return _brush;

			return null;
		}
		set 
		{
			if (value == null)
			{
				throw new ArgumentNullException("Foreign brush cannot be null");
			}

			// With Source null, GetBrush always takes its early return and hands back the supplied
			// brush unchanged.
			Source = null;
			_brush = value;
			_foreignBrush = true;
			_needUpdate = true;
		}
	}

	/// <summary>
	/// BackColor wins. Otherwise the first InterpolationColors entry is used, and null is returned
	/// when neither key gives a colour.
	/// </summary>
	static ThemeBrush ReadSolidBackground(ReflectiveThemeReader theme, string prefix)
	{
		if (theme.HasValue(prefix + BackColor))
		{
			ThemeSolidBrush start = new ThemeSolidBrush();
			start.Color = theme.GetColor(prefix + BackColor);
			return start;
		}

		if (theme.HasValue(prefix + InterpolationColors))
		{
			ColorBlend interp = theme.GetColorBlend(prefix + InterpolationColors);
			if (interp != null && interp.Colors.Length > 0)
			{
				ThemeSolidBrush start = new ThemeSolidBrush();
				start.Color = interp.Colors[0];
				return start;
			}
			else
				return null;
		}

		return null;
	}

	static ThemeBrush ReadLegacyBackground(ReflectiveThemeReader theme, string prefix)
	{
		// Keys are built as prefix, a backslash, then the name, such as prefix\BackColor.
		if (!prefix.EndsWith("\\"))
		{
			prefix += "\\";
		}

		// A hidden GradientMode key, or a mode of None below, means a solid background.
		if (theme.IsHidden(prefix + GradientMode))
		{
			return ReadSolidBackground(theme, prefix);
		}

		GradientMode mode = theme.GetEnum(prefix + GradientMode, C1.Win.Themes.Shared.GradientMode.None);
		if (mode == C1.Win.Themes.Shared.GradientMode.None)
		{
			return ReadSolidBackground(theme, prefix);
		}

		ColorBlend interp = theme.GetColorBlend(prefix + InterpolationColors, null);

        Color start;
        Color finish;

		// Radial and linear gradients follow the same order. Visible interpolation colours give a
		// multi-colour brush; otherwise BackColor and BackColor2 are used, and failing that, the
		// first and last interpolation colours. Radial centres default to 50,50.
		if (mode == C1.Win.Themes.Shared.GradientMode.Radial)
		{
			if (interp != null && !theme.IsHidden(prefix + InterpolationColors))
			{
                Point center = theme.GetPoint(prefix + GradientCenter, new Point(50, 50));

				ThemeMultiColorRadialBrush gb = new ThemeMultiColorRadialBrush();
				gb.CenterPoint = interp;
				((ThemeRadialGradientBrushBase)gb).CenterPoint = center;
				return gb;
			}
			else if (theme.HasValue(prefix + BackColor) && theme.HasValue(prefix + BackColor2))
			{
				start = theme.GetColor(prefix + BackColor);
				finish = theme.GetColor(prefix + BackColor2);
			}
			else
			{
				// With neither colour pair present there is nothing to build, so null lets callers
				// fall back to a default.
				if (interp == null)
					return null;
				start = interp.Colors[0];
				finish = interp.Colors[interp.Colors.Length - 1];
			}

			Blend blend = theme.GetBlend(prefix + Blend, null);
			Point c1 = theme.GetPoint(prefix + GradientCenter, new Point(50, 50));
            ThemeTwoColorRadialBrush back = new ThemeTwoColorRadialBrush();
            back.CenterPoint = start;
            back.SurroundColor = finish;
            ((ThemeRadialGradientBrushBase)back).CenterPoint = c1;
            back.Blend = blend;
			return back;
		}

		if (interp != null && !theme.IsHidden(prefix + InterpolationColors))
		{
			// The angle comes from the mode, for example Vertical gives 90 and DiagonalDown 45.
			// Gamma correction defaults to true.
			float angle1 = ValueConverter.GradientModeToAngle(mode);
			bool gamma1 = theme.GetBool(prefix + GammaCorrection, true);
			ThemeMultiColorLinearBrush back = new ThemeMultiColorLinearBrush();
			back.Angle = angle1;
			((ThemeLinearGradientBrushBase)back).GammaCorrection = gamma1;
			back.GammaCorrection = interp;
			return back;
		}
		if (theme.HasValue(prefix + BackColor) && theme.HasValue(prefix + BackColor2))
		{
			start = theme.GetColor(prefix + BackColor);
			finish = theme.GetColor(prefix + BackColor2);
		}
		else
		{
			if (interp == null)
				return null;
			start = interp.Colors[0];
			finish = interp.Colors[interp.Colors.Length - 1];
		}

		Blend blend1 = theme.GetBlend(prefix + Blend, null);
		float angle = ValueConverter.GradientModeToAngle(mode);
		bool gamma = theme.GetBool(prefix + GammaCorrection, true);
		ThemeTwoColorLinearBrush back1 = new ThemeTwoColorLinearBrush();
		((ThemeLinearGradientBrushBase)back1).Angle = angle;
		back1.Blend = blend1;
		back1.GammaCorrection = start;
		back1.Angle = finish;
		((ThemeLinearGradientBrushBase)back1).GammaCorrection = gamma;
		return back1;
	}

	static ThemeBrush ReadThemeBackground(ReflectiveThemeReader theme, string prefix)
	{
		// Drops one trailing backslash, because the reader is given the bare prefix.
		if (prefix.EndsWith("\\"))
			prefix = prefix.Substring(0, prefix.Length - 1);

		return theme.GetBackgroundBrush(prefix, null);
	}

    public static ThemeBrush ReadSource(ReflectiveThemeReader theme, string prefix)
	{
		// Example: a FormatVersion of 1.0 is below Version11 and takes the legacy keys, while
		// 1.1.1 is not below and goes to GetBackgroundBrush.
		if (theme.FormatVersion < ThemeVersions.Version11)
		{
			return ReadLegacyBackground(theme, prefix);
		}

		return ReadThemeBackground(theme, prefix);
	}

	public static ThemeBrush ReadSourceOrDefault(ReflectiveThemeReader theme, string prefix, ThemeBrush defaultInfo)
	{
		ThemeBrush info = ReadSource(theme, prefix);
		if (info != null)
		{
			return info;
		}

		return defaultInfo;
	}

	public static ThemeBrush ReadOpaqueSourceOrDefault(ReflectiveThemeReader theme, string prefix, ThemeBrush defaultInfo)
	{
		ThemeBrush info = ReadSource(theme, prefix);
		if (info == null)
		{
			return defaultInfo;
		}

		ThemeSolidBrush bi = info as ThemeSolidBrush;
		if (bi != null)
		{
			// A solid description that is transparent or empty counts as missing; gradient
			// descriptions are returned as read.
			if (bi.Color == Color.Transparent || bi.Color.IsEmpty)
			{
				return defaultInfo;
			}
		}

		return info;
	}
}
