#nullable disable
using System;

namespace C1.Win.FlexGrid
{
	#region ** ExpressionException

	/// <summary>
	/// <see cref="Exception">Exception</see> thrown when there is a problem parsing an
	/// expression inside an indexer such as <c>'Grid[row, "quantity * price"]'</c>.
	/// </summary>
	public class ExpressionException : Exception
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="message">Message describing the parser exception, such as
		/// <c>"cannot find a column-index expression in that string."</c>.</param>
		public ExpressionException(string message) : base(message)
		{
		}
	}

	#endregion
}
