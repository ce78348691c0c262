using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Dialogs
{
	/// <summary>
	/// Raised when one of the PredefinedButtonId buttons is clicked.
	/// </summary>
	public delegate void PredefinedButtonClickEventHandler (object sender, PredefinedButtonClickEventArgs e);
	/// <summary>
	/// Ok is pinned to 0; the others follow in order, so reordering members changes their stored
	/// values.
	/// </summary>
	public enum PredefinedButtonId
	{
		/// <summary>
		/// Standard OK button.
		/// </summary>
		Ok = 0,

		/// <summary>
		/// Standard Cancel button.
		/// </summary>
		Cancel,

		/// <summary>
		/// Standard Retry button.
		/// </summary>
		Retry,

		/// <summary>
		/// Standard Yes button.
		/// </summary>
		Yes,

		/// <summary>
		/// Standard No button.
		/// </summary>
		No,

		/// <summary>
		/// Standard Abort button.
		/// </summary>
		Abort,

		/// <summary>
		/// Standard Try again button.
		/// </summary>
		TryAgain,

		/// <summary>
		/// Standard Continue button.
		/// </summary>
		Continue,

		/// <summary>
		/// Standard Close button.
		/// </summary>
		CLOSE
	}
}
