/*
 * Declares two event argument types that each carry a list of scroll bar annotations; the one
 * built on CancelEventArgs also lets a handler cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Themes.Shared;
using C1.Win.FlexGrid;
using System.Timers;

namespace C1.Win.FlexGrid
{
	public class ScrollBarAnnotationsUpdatedArgs : EventArgs
	{
		public List<ScrollBarAnnotation> Annotations { get; internal set; }
	}
	public class ScrollBarAnnotationsUpdatingArgs : CancelEventArgs
	{
		public List<ScrollBarAnnotation> Annotations { get; internal set; }
	}
}
