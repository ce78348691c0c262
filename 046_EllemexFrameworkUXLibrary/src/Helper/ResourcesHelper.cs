/*
 * Helpers over ResourceDictionary trees, where each dictionary holds entries plus a list of merged
 * dictionaries. They cover a debug dump of the tree, inserting or replacing merged dictionary
 * zero, finding a dictionary by file name, looking up or testing keys while reporting the
 * containing dictionary, and freezing Freezable values. The recursive members walk
 * MergedDictionaries depth-first. Lookups check a dictionary's own keys first, then its merged
 * dictionaries from last to first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary.Skins;

namespace Ellemex.Framework.UXLibrary.Helper
{
	public static class ResourcesHelper
	{
		public static string ToLogString(ResourceDictionary rd)
		{
			var sb = new StringBuilder();
			AppendString(rd, sb, 0);
			string res = sb.ToString();
			return res;
		}

		/// <summary>
		/// Returns false only when the Source string starts with "Resources\Styles" but not with
		/// the Button, CheckBox or SeparatorStyle subpaths. A dictionary without a Source is always
		/// logged.
		/// </summary>
		static bool ShallLog(ResourceDictionary rd)
		{
			if (rd.Source == null)
			{
				return true; // probably a Merged Dictionary
			}

			// filter skin resources for debug output
			if ((rd.Source.ToString().StartsWith("Resources\\Styles"))
				&& (
						!(rd.Source.ToString().StartsWith("Resources\\Styles\\Button"))
					&&	!(rd.Source.ToString().StartsWith("Resources\\Styles\\CheckBox"))
					&&	!(rd.Source.ToString().StartsWith("Resources\\Styles\\SeparatorStyle"))
				   )
				)
			{
				return false;
			}

			return true;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		internal static void AppendString(ResourceDictionary rd, StringBuilder sb, int level)
		{
			// before loop over dictionaries to miss merged ones

			if (!ShallLog(rd))
			{
				return;
			}

			// Each level is indented by two spaces. A root named R with one merged child named C,
			// and nothing deeper, produces "\n(0R\n  (1C1)\n0)".
			string ws = new string(' ', 2 * level);

			sb.Append("\n");
			sb.Append(ws);
			sb.Append('(');
			sb.Append(level);


			var nnrd = rd as NamedResourceDictionary;
			// Label precedence is a non-empty NamedResourceDictionary name, then the last segment
			// of an absolute Source, then the relative Source text, else "no uri".
			if ((nnrd != null) && (!string.IsNullOrEmpty(nnrd.Name)))
			{
				sb.Append(nnrd.Name);
			}
			else if ((rd.Source != null) && (rd.Source.IsAbsoluteUri))
			{
				sb.Append(rd.Source.Segments[rd.Source.Segments.Length - 1]);
			}
			else if (rd.Source != null)
			{
				sb.Append(rd.Source.ToString());
			}
			else
			{
				sb.Append("no uri");
			}

			if ((nnrd != null) && (string.IsNullOrEmpty(nnrd.Name)))
			{
				sb.Append(nnrd.Name);
			}

			// Level is incremented before recursing, so the closing marker writes level - 1, the
			// same number that follows the opening parenthesis.
			level++;
			foreach (ResourceDictionary sub in rd.MergedDictionaries)
			{
				AppendString(sub, sb, level);
			}

			// The closing marker goes on its own indented line only when the dictionary has merged
			// dictionaries; otherwise it follows the label directly.
			if (rd.MergedDictionaries.Count > 0)
			{
				sb.Append("\n");
				sb.Append(ws);
			}

			sb.Append(level - 1);
			sb.Append(')');
		}

		/// <summary>
		/// Puts the added dictionary first and shifts the others up. In WPF merged lookup later
		/// dictionaries win, so index zero has the lowest precedence.
		/// </summary>
		public static void InsertAsMergedDictionaryZero(this ResourceDictionary rdBig, ResourceDictionary rdWhichIsAdded)
		{
			if (rdBig.MergedDictionaries.Count == 0)
			{
				rdBig.MergedDictionaries.Add(rdWhichIsAdded);
			}
			else
			{
				rdBig.MergedDictionaries.Insert(0, rdWhichIsAdded);
			}
		}

		/// <summary>
		/// Unlike InsertAsMergedDictionaryZero, this replaces the existing first merged dictionary
		/// instead of shifting it.
		/// </summary>
		public static void SetAsMergedDictionaryZero(this ResourceDictionary rdBig, ResourceDictionary rdWhichIsAdded)
		{
			if (rdBig.MergedDictionaries.Count == 0)
			{
				rdBig.MergedDictionaries.Add(rdWhichIsAdded);
			}
			else
			{
				rdBig.MergedDictionaries[0] = rdWhichIsAdded;
			}
		}

		/// <summary>
		/// Compares only the file name of Source, exactly and case-sensitively, so fileName
		/// "Colors.xaml" matches a Source of "Themes/Colors.xaml". It checks the dictionary itself
		/// first, then its merged dictionaries depth-first, and returns the first match or null.
		/// </summary>
		public static ResourceDictionary TryFindDictionary(string fileName, ResourceDictionary rd)
		{
			if (rd.Source != null)
			{
				string p = rd.Source.IsAbsoluteUri ? rd.Source.AbsolutePath : rd.Source.OriginalString;
				string filename = System.IO.Path.GetFileName(p);

				bool isMatch = (filename == fileName);
				if (isMatch)
				{
					return rd;
				}
			}

			ResourceDictionary found = null;

			foreach (ResourceDictionary subrd in rd.MergedDictionaries)
			{
				found = TryFindDictionary(fileName, subrd);

				if (found != null)
				{
					break;
				}
			}

			return found;
		}


		// ------------------------------------

		public static object TryFindResourceDirectly(this ResourceDictionary rd, object key)
		{
			// String keys match by value, while all other keys match only by reference, so an
			// equal but separate boxed value does not match. In a non-empty dictionary key must
			// not be null, because key.GetType() is called for each entry. A key stored with a
			// null value returns null, the same as not found.
			object ret = null;

			foreach (object o in rd.Keys)
			{
				// ReSharper disable PossibleUnintendedReferenceComparison
				if ((key.GetType() == typeof(string)) && (o.GetType() == typeof(string)) && ((string)key == (string)o))
				{
					ret = rd[key];
					break;
				}
				else
				{
					if (key == o)
					{
						ret = rd[key];
						break;
					}
				}
				// ReSharper restore PossibleUnintendedReferenceComparison
			}

			return ret;
		}

		public static object TryFindResource(this ResourceDictionary rd, object key, out ResourceDictionary containingRD)
		{
			containingRD = null;

			if (rd == null)
			{
				return null;
			}

			object res = TryFindResourceDirectly(rd, key);

			if (res != null)
			{
				containingRD = rd;
			}
			else
			{
				if (rd.MergedDictionaries != null)
				{
					// Walking from the last merged dictionary to the first follows WPF precedence,
					// where later merged dictionaries override earlier ones. containingRD ends up
					// as the dictionary that actually holds the key.
					for (int revi = rd.MergedDictionaries.Count - 1; revi >= 0; revi--)
					{
						if (rd.MergedDictionaries[revi] != null)
						{
							res = TryFindResource(rd.MergedDictionaries[revi], key, out containingRD);

							if (res != null)
							{
								break;
							}
						}
					}
				}
			}


			return res;
		}

		// ------------------------------------

		public static bool ContainsResourceDirectly(this ResourceDictionary rd, object key)
		{
			// Uses the same key matching as TryFindResourceDirectly but reports presence, so here
			// a key whose value is null counts as found.
			bool isok = false;

			foreach (object o in rd.Keys)
			{
				// ReSharper disable PossibleUnintendedReferenceComparison
				if ((key.GetType() == typeof(string)) && (o.GetType() == typeof(string)) && ((string)key == (string)o))
				{
					isok = true;
					break;
				}
				else
				{
					if (key == o)
					{
						isok = true;
						break;
					}
				}
				// ReSharper restore PossibleUnintendedReferenceComparison
			}

			return isok;
		}

		public static bool ContainsResource(this ResourceDictionary rd, object key, out ResourceDictionary containingRD)
		{
			containingRD = null;

			if (rd == null)
			{
				return false;
			}

			bool isok = ContainsResourceDirectly(rd, key);

			if (isok)
			{
				containingRD = rd;
			}
			else
			{
				if (rd.MergedDictionaries != null)
				{
					for (int revi = rd.MergedDictionaries.Count - 1; revi >= 0; revi--)
					{
						if (rd.MergedDictionaries[revi] != null)
						{
							isok = ContainsResource(rd.MergedDictionaries[revi], key, out containingRD);

							if (isok)
							{
								break;
							}
						}
					}
				}
			}


			return isok;
		}

		// ------------------------------------

		public static void FreezeDirectly(this ResourceDictionary rd)
		{
			// Non-Freezable values are skipped. A Freezable that cannot be frozen is left as it is
			// and its key is logged.
			foreach (System.Collections.DictionaryEntry de in rd)
			{
				Freezable f = de.Value as Freezable;
				if (f != null)
				{
					if (f.CanFreeze)
					{
						f.Freeze();
					}
					else
					{
						Logger.Debug("CAN'T FREEZE", de.Key);
					}
				}
			}
		}

		// recursive Version of FreezeDirectly
		public static void Freeze(this ResourceDictionary rd)
		{
			// Freezes this dictionary's own values before descending into each merged dictionary,
			// so the whole tree is processed.
			FreezeDirectly(rd);

			foreach (ResourceDictionary subrd in rd.MergedDictionaries)
			{
				Freeze(subrd);
			}
		}

	}
}
