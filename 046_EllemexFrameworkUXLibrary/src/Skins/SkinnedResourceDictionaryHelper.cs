/*
 * Builds and tracks the resource dictionary behind one skinned dictionary. The constructor creates
 * a named dictionary that merges a default styles XAML and activates the given skin. Activation
 * adds the new ComposedSkin to the dictionary and removes the previous one. Both skins are
 * recorded in static tables keyed by weak references to the dictionary and shared by every helper.
 * Lookups lock the current-skins table and search the dictionary and then its merged dictionaries
 * recursively.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Ellemex.Framework.UXLibrary.Helper;

namespace Ellemex.Framework.UXLibrary.Skins {
	/// <summary>
	/// Helper for SkinnedResourceDictionary
	/// </summary>
	internal class SkinnedResourceDictionaryHelper {

		private ResourceDictionary rd;

		internal SkinnedResourceDictionaryHelper (ISkinInfo skin) {
			rd = CreateResources ();
			if (skin != null) {
				ActivateSkin (skin);
			}
		}
		
		internal ResourceDictionary GetRd () {
			return rd;
		}

		public override string ToString () {
			return ResourcesHelper.ToLogString (rd);
		}

		/// <summary>
		/// When neither the dictionary nor any merged one is recorded, this returns the static
		/// NullSkin instead of null.
		/// </summary>
		internal ISkinInfo GetCurrentSkin () {
			ISkinInfo result = null;
			ResourceDictionary dummy;
			lock (this) {
				result = GetCurrentSkin (rd, out dummy);
			}
			if (result == null) {
				result = NullSkin;
			}
			
			return result;
		}
		
		internal void ActivateSkin (ISkinInfo skinInfo) {
			if (skinInfo == null) {
				throw new ArgumentNullException ("skinInfo");
			}

			lock (this) {
				// The previous skin must also pass CheckKnownSkinInfo, and on first activation
				// that previous skin is the NullSkin returned above.
				ISkinInfo prevSkin = this.GetCurrentSkin ();
				CheckKnownSkinInfo (skinInfo);
				CheckKnownSkinInfo (prevSkin);
				
				ComposedSkin newSkin = skinInfo as ComposedSkin;
				ComposedSkin prevSkinToSet = prevSkin as ComposedSkin;

				newSkin.AddSelf (rd);
				prevSkinToSet.RemoveSelf (rd);

				lock (currentlySetSkins) {
					// Both tables are written under the lock on currentlySetSkins, which the
					// lookup also takes.
					SetWeakDictValue (previouslySetSkins, rd, prevSkinToSet);
					SetWeakDictValue (currentlySetSkins, rd, newSkin); 
				}
			}
		}

		//returned result can be null
		static ISkinInfo GetCurrentSkin (ResourceDictionary rd, out ResourceDictionary skinsRd) {
			// The search is depth-first: the dictionary's own entry wins. Otherwise merged
			// dictionaries are tried in order, and the first hit sets skinsRd to the dictionary
			// that holds it.
			ISkinInfo result = null;
			
			skinsRd = null;
			
			lock (currentlySetSkins) {
				result = TryGetValue (currentlySetSkins, rd);
				if (result == null) {
					foreach (ResourceDictionary mergedRd in rd.MergedDictionaries) {
						result = GetCurrentSkin (mergedRd, out skinsRd);
						if (result != null) {
							break;
						}
					}
				}
				else {
					skinsRd = rd;
				}
			}

			return result;
		}

		static void CheckKnownSkinInfo (ISkinInfo skinInfo) {
			Exception innerException = null;
			
			if (skinInfo == null) {
				innerException = new ArgumentNullException ("skinInfo");
			}
			else if (!(skinInfo is ComposedSkin)) {
				innerException = new ArgumentException ("Unknown ISkinInfo type: '" + skinInfo.Name + "'", "skinInfo");
			}
			
			if (innerException != null) {
				throw new SkinExceptionBase ("skinInfo is not a ComposedSkin", innerException);
			}
		}
		
		/// <summary>
		/// The keys are compared through their live targets by reference. Entries whose
		/// dictionaries were collected have a null target and never match.
		/// </summary>
		static ISkinInfo TryGetValue (Dictionary <WeakReference, ISkinInfo> dict, ResourceDictionary rd) {
			ISkinInfo result = null;

			foreach (WeakReference sourceRef in dict.Keys) {
				ResourceDictionary res = sourceRef.Target as ResourceDictionary;
				if (res == rd) {
					result = dict [sourceRef];
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// The break right after the assignment matters, because continuing to enumerate Keys after
		/// changing the dictionary can throw.
		/// </summary>
		static void SetWeakDictValue (Dictionary <WeakReference, ISkinInfo> dict, ResourceDictionary key, ISkinInfo newVal) {
			bool replaced = false;
			
			foreach (WeakReference sourceRef in dict.Keys) {
				ResourceDictionary res = sourceRef.Target as ResourceDictionary;
				if (res == key) {
					dict [sourceRef] = newVal;
					replaced = true;
					break;
				}
			}
			
			if (!replaced) {
				// WeakReference has no value equality, so every new wrapper is a distinct key.
				// Lookups therefore scan the keys instead of hashing.
				dict [new WeakReference (key)] = newVal;
			}
		}
		
		static ResourceDictionary CreateResources () {
			NamedResourceDictionary rd = new NamedResourceDictionary ("ThreadsResourcesCreated");
			
			AddResourceDictionary (rd, "pack://application:,,,/Nfx.UXLibrary;Component/UXStylesAsDefault.xaml");

			return rd;
		}

		private static void AddResourceDictionary(ResourceDictionary rd, string packUri) {
			Uri u = new Uri (packUri);
			NamedResourceDictionary rdmd = new NamedResourceDictionary (u.Segments [u.Segments.Length - 1]);
			rdmd.Source = u;
			rd.MergedDictionaries.Add (rdmd);
		}

		/// <summary>
		/// Keys hold dictionaries weakly, so these tables do not keep them alive.
		/// </summary>
		static Dictionary<WeakReference, ISkinInfo> currentlySetSkins = new Dictionary<WeakReference, ISkinInfo>();
		static Dictionary<WeakReference, ISkinInfo> previouslySetSkins = new Dictionary<WeakReference, ISkinInfo>();

		internal static ISkinInfo NullSkin = new NullSkin ();
	}
}
