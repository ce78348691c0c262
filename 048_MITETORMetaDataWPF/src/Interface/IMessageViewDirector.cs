using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.Interface
{
	/// <summary>
	/// Runs a message dialog; with Yes/No buttons, read YesButtonClicked after it closes.
	/// </summary>
	public interface IMessageViewDirector : IViewDirector
	{
		/// <summary>
		/// Composes the view.
		/// </summary>
		/// <param name="showModal">if set to <c>true</c> [show modal].</param>
		/// <param name="owner">The owner.</param>
		/// <param name="useYesNoButtons">if set to <c>true</c> Yes/No questions will be used instead of an OK only message.</param>
		/// <param name="message">The message.</param>
		/// <param name="title">The title.</param>
		void ComposeView(bool showModal, System.Windows.Window owner, bool useYesNoButtons, string message, string title);

		/// <summary>
		/// Shows the progress bar.
		/// </summary>
		void ShowProgressBar();

		/// <summary>
		/// Hides the progress bar.
		/// </summary>
		void HideProgressBar();

		/// <summary>
		/// Gets a value indicating whether [yes button clicked].
		/// </summary>
		/// <value><c>true</c> if [yes button clicked]; otherwise, <c>false</c>.</value>
		bool YesButtonClicked { get; }
	}
}
