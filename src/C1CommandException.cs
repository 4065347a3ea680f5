using System;
using System.ComponentModel.Design;

namespace C1.Win.Command
{
	#region CommandException
	/// <summary>
	/// Derives from InvalidOperationException, so handlers that catch that type also catch this
	/// one.
	/// </summary>
	public class C1CommandException : InvalidOperationException
	{
        /// <summary>
        /// Initializes a new instance of the C1CommandException.
        /// </summary>
		public C1CommandException() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the C1CommandException class with the specified message.
        /// </summary>
        /// <param name="description">The description of the exception.</param>
		public C1CommandException(string description) : base(description)
		{

		}
	}
	#endregion
}
