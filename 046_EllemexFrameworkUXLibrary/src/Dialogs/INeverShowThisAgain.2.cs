using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Dialogs {

    /// <summary>
    /// Lets a dialog be skipped while still returning an answer.
    /// </summary>
    public interface INeverShowThisAgain {
        /// <summary>
        /// Suppress show of this dialog.
        /// </summary>
        bool SuppressShow { get; set; }

        /// <summary>
        /// Describes a 'remembered' answer in case the dialog doesn't
        /// show itself.
        /// </summary>
        PredefinedButtonId? Choice { get; set; }
    }
}
