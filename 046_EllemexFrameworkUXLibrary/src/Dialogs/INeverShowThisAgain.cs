using System;
using System.Windows.Controls;


namespace Ellemex.Framework.UXLibrary.Dialogs
    {
    /// <summary>
    /// Uses as a dialog parameter to enable persistent storage of
    /// suppression state inside this object.
    /// 'Never show me this again'
    /// </summary>
    public interface INeverShowThisAgain
    {
        /// <summary>
        /// Indicates whether continue without showing checkbox has been checked
        /// </summary>
        bool SuppressShow { get; set; }

        /// <summary>
        /// Indicates last user choice for not showing this agein if possible
        /// </summary>
        PredefinedButtonId? Choice { get; set; }
    }

    namespace NeverShowThisAgainImpl
    {

        /// <summary>
        /// NeverShowThisAgain test implementation
        /// </summary>
        internal class FromCallbacks : INeverShowThisAgain
    {

        /// <summary>
        /// Suppression state lives with the caller; every read and write goes through these
        /// delegates and is never cached.
        /// </summary>
        private Func<bool> GetSuppress;
        private Action<bool> SetSuppress;

        /// <summary>
        /// Both delegates are required; null throws at construction, not on first use.
        /// </summary>
        public FromCallbacks(Func<bool> getSuppress, Action<bool> setSuppress)
        {
            if (getSuppress == null) throw new ArgumentNullException("getSuppress");
            if (setSuppress == null) throw new ArgumentNullException("setSuppress");
            GetSuppress = getSuppress;
            SetSuppress = setSuppress;
        }

        public virtual bool SuppressShow
        {
            get
            {
                return GetSuppress();
            }
            set
            {
                SetSuppress(value);
            }
        }

        /// <summary>
        /// No storage here: reads always return null and writes are discarded. FromCallbacksEx
        /// overrides this.
        /// </summary>
        public virtual PredefinedButtonId? Choice
        {
            get { return null; }
            set { }
        }
    }

    /// <summary>
    /// Test implementation with Choice property support
    /// </summary>
    internal class FromCallbacksEx : FromCallbacks
    {

        private Func<PredefinedButtonId?> GetChoice;
        private Action<PredefinedButtonId?> SetChoice;

        /// <summary>
        /// All four delegates are required; the base checks the first two before this body runs.
        /// </summary>
        public FromCallbacksEx(Func<bool> getAllow, Action<bool> setAllow, Func<PredefinedButtonId?> getChoice, Action<PredefinedButtonId?> setChoice)
            : base(getAllow, setAllow)
        {
            if (getChoice == null) throw new ArgumentNullException("getChoice");
            if (setChoice == null) throw new ArgumentNullException("setChoice");
            GetChoice = getChoice;
            SetChoice = setChoice;
        }

        public override PredefinedButtonId? Choice
        {
            get
            {
                return GetChoice();
            }
            set
            {
                SetChoice(value);
            }
        }
    }


    }
    }
