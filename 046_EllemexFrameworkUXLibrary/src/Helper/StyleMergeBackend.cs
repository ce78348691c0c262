using System;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Backend functionality to merge styles.
	/// </summary>
    public static class StyleMergeBackend {
		/// <summary>
		/// Merges two styles.
		/// </summary>
		/// <param name="baseStyle">The style to use as base (lower precedence)</param>
		/// <param name="mergedStyle">The style to merge with base style (higher precedence)</param>
		/// <returns>The merged style</returns>
		public static Style MergeStyles(Style baseStyle, Style mergedStyle) {
			// If either style is null the other is returned unchanged, with no copy made; both
			// null gives null.
			if (mergedStyle == null) return baseStyle;
			if (baseStyle == null) return mergedStyle;

			// The result is based on baseStyle, so baseStyle itself is never modified.
			Style result = new Style (baseStyle.TargetType, baseStyle);

			MergeTo (result, mergedStyle);

			return result;
		}

		/// <summary>
		/// Merges (recursive) two styles
		/// </summary>
		/// <param name="target">The target to get all information from merged style and the extends
		/// of the based-on style of the merged style</param>
		/// <param name="addition">The additional informations</param>
		private static void MergeTo(Style target, Style addition) {
			// The based-on chain is merged first, so that entries from the more derived style are
			// added later and take precedence.
			if (addition.BasedOn != null) {
				MergeTo(target, addition.BasedOn);
			}

			// Resources with the same key are overwritten by the addition.
			foreach (Object key in addition.Resources.Keys) {
				target.Resources [key] = addition.Resources [key];
			}

			// Setter and trigger objects are shared with the source style, not copied.
			foreach (SetterBase setter in addition.Setters) {
				target.Setters.Add (setter);
			}
			
			foreach (TriggerBase trigger in addition.Triggers) {
				target.Triggers.Add (trigger);
			}
		}
	}
}
