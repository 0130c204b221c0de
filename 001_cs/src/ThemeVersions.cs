/*
 * Holds theme format versions both as strings and as parsed System.Version values. Each combined
 * constant is a base version, a space and a build string; for example, Base11AndNet45Version is
 * Base11Version followed by Net45Build2014Version. The Version fields parse the same base forms so
 * they can be compared. Version ordering treats missing parts as lower, so Version11 sorts below
 * Version111. GradientBrushCache.ReadSource uses Version11 as the cutoff: a FormatVersion of 1.0
 * takes the legacy reader, and 1.1 or anything later takes the newer one.
 */
using System;

internal static class ThemeVersions
{
	internal const string Net45Version = @"4.5";
	internal const string Base10Version = "1.0";
	internal const string Net45BuildVersion = "4.5.20133.12";
	internal const string Base10AndNet45Version = @"1.0 4.5.20133.12";
	internal const string Base11Version = "1.1";
	internal const string Net45Build2014Version = "4.5.20141.20";
	internal const string Base11AndNet45Version = "1.1 4.5.20141.20";
	internal const string Base111Version = @"1.1.1";
	internal const string Net45Build2014_30Version = "4.5.20141.30";
	internal const string Base111AndNet45Version = "1.1.1 4.5.20141.30";
	internal const string Base1111Version = @"1.1.1.1";
	internal const string Net45Build2025Version = "4.5.20251.708";
	internal const string Base1111AndNet45Version = "1.1.1.1 4.5.20251.708";
	internal const string Base1111ReleaseVersion = @"1.1.1.1";
	internal const string Net45Build2025ReleaseVersion = "4.5.20251.708";
	internal const string Base1111AndNet45ReleaseVersion = "1.1.1.1 4.5.20251.708";
	internal const string Base113Version = @"1.1.3";
	internal const string Net45Build2020Version = "4.5.20202.429";
	internal const string Base113AndNet45Version = "1.1.3 4.5.20202.429";
	internal const string Base114Version = @"1.1.4";
	internal const string Net45Build2024Version = "4.5.20242.681";
	internal const string Base114AndNet45Version = "1.1.4 4.5.20242.681";
	internal const string Base115Version = @"1.1.5";
	internal const string Net45Build2025bVersion = "4.5.20251.708";
	internal const string Base115AndNet45Version = "1.1.5 4.5.20251.708";

	internal static readonly Version Version10 = new Version(@"1.0");
	internal static readonly Version Version11 = new Version(@"1.1");
	internal static readonly Version Version111 = new Version(@"1.1.1");
	internal static readonly Version Version1111 = new Version(@"1.1.1.1");
	internal static readonly Version Version1111Alt = new Version(@"1.1.1.1");
	internal static readonly Version Version113 = new Version(@"1.1.3");
	internal static readonly Version Version114 = new Version(@"1.1.4");
	internal static readonly Version Version115 = new Version(@"1.1.5");
}
