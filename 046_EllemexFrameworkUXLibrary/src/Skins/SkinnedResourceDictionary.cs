/*
 * A named resource dictionary whose content follows an active skin. Activating a new skin fires a
 * cancellable changing event and then builds a fresh helper. The helper's dictionary is installed
 * through ResourcesHelper, and then a changed event fires. Every access is checked against the
 * owning thread ID, and a null skin is rejected.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

using Ellemex.Framework.UXLibrary.Helper;
using Toolkit = Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Skins {
	/// <summary>
	/// ResourceDictionary for wide spread skinning
	/// </summary>
    public class SkinnedResourceDictionary : NamedResourceDictionary {

		#region Constructors

		/// <summary>
		/// Stays null until the first activation, and while it is null, Skin returns null.
		/// </summary>
		private SkinnedResourceDictionaryHelper mySkinnedRd;
		private Dispatcher dispatcher;

		/// <summary>
		/// Creates new initial instance of SkinnedResourceDictionary
		/// </summary>
		/// <param name="name">initial instance name</param> 
		/// <param name="skin">Initial skin</param> 
        internal SkinnedResourceDictionary(string name, ISkinInfo skin) : base(name) {
			dispatcher = Dispatcher.CurrentDispatcher;
			// Because no helper exists yet, the constructor's activation reports Skinning.NullSkin
			// as the old skin.
			ActivateSkin (skin);
		}
		
		#endregion

		#region ISkinned Members

		/// <summary>
		/// Gets the current skin
		/// </summary>
        public ISkinInfo Skin {
			get {
				VerifyAccess ();
				ISkinInfo val = mySkinnedRd == null ? null : GetCurrentSkin ();
				return val;
			}
			internal set {
				VerifyAccess ();
				ActivateSkin (value);
			}
		}
		
		private ISkinInfo GetCurrentSkin () {
			return mySkinnedRd.GetCurrentSkin ();
		}

		private void ActivateSkin (ISkinInfo newSkin) {
			Toolkit.Logger.Debug (newSkin);
			
			if (newSkin == null) {
				throw new ArgumentNullException ("newSkin");
			}

			ISkinInfo oldSkin;
			lock (this) {
				oldSkin = this.Skin;
				// A skin equal to the current one returns early, and no events fire.
				if (oldSkin != null && newSkin.Equals (oldSkin)) {
					return;
				}

				var initialOldSkin = oldSkin == null ? Skinning.NullSkin : oldSkin;

				// If a changing handler cancels, nothing is replaced and no changed event fires.
				if (FireSkinChangingEvent (initialOldSkin, newSkin)) {
					mySkinnedRd = new SkinnedResourceDictionaryHelper (newSkin);
					VerifyAccess ();
					ResourcesHelper.SetAsMergedDictionaryZero (this, mySkinnedRd.GetRd ());
					FireSkinChangedEvent (initialOldSkin, newSkin);
				}
			}
		}

		private bool FireSkinChangingEvent(ISkinInfo oldSKin, ISkinInfo newSkin) {
			SkinChangingEventArgs args = new SkinChangingEventArgs(oldSKin, newSkin, this);
			Skinning.FireSkinChangingEvent(args);
			// The Cancel setter ignores false, so once any handler cancels, the change stays
			// cancelled.
			return !args.Cancel;
		}

		private void FireSkinChangedEvent(ISkinInfo oldSkin, ISkinInfo newSkin) {
			SkinChangedEventArgs args = new SkinChangedEventArgs(oldSkin, newSkin, this);
			Skinning.FireSkinChangedEvent(args);
		}

		private void VerifyAccess () {
			if (!CheckAccess ()) {
				throw new HardSkinException ("CheckAccess");
			}
		}
		
		private bool CheckAccess() {
			// ThreadId comes from the base type. A call from any other managed thread makes
			// VerifyAccess throw HardSkinException.
			bool result = (ThreadId == Thread.CurrentThread.ManagedThreadId);
			return result;
		}

		#endregion
    }
}
