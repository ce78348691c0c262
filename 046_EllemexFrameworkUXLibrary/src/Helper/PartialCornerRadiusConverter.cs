/*
 * Value converter that builds a CornerRadius by summing selected corners of the bound value,
 * controlled by the letter parameter. Convert passes each parameter character through translate,
 * which joins two adjacent side letters into one corner code and otherwise holds a character back
 * by one step. Each released selection is applied by Modify against the source value, or against
 * uniform radii of 1 or -1 for '+' and '-'. A space appended to the parameter flushes the last
 * held character.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Ellemex.Framework.UXLibrary;

namespace Ellemex.Framework.UXLibrary.Helper
{
	/// <summary>
	/// Converter to build a corner radius from parts of the source corner radius.
	/// Parameter letters 'l', 't', 'r', 'b' select the corners of a side, a pair like "lt" selects one corner,
	/// '$' selects all corners; '+' or '-' adds or subtracts 1 on the last selection; '0' skips the value of the next selection.
	/// </summary>
	public class PartialCornerRadiusConverter : IValueConverter
	{
		/// <summary>
		/// Private corner codes are control characters, so they cannot clash with parameter
		/// letters.
		/// </summary>
		private const char LT = '\x0001';
		private const char RT = '\x0002';
		private const char RB = '\x0003';
		private const char LB = '\x0004';
		private const char empty = '\x0000';

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) { return null; }

			CornerRadius origin = (CornerRadius)value;
			// A null parameter means "$", which copies all four source corners and clamps them at
			// zero.
			string p = (string)parameter ?? "$";
			// Trace of "lt+" with source TopLeft 4: 'l' is held, 't' joins it to LT, which adds 4;
			// '+' adds 1; the space flushes nothing; the result is TopLeft 5 and the other corners
			// 0. A lone "l" works only because this space releases it.
			p += ' '; // to make parsing more simple add this space
			char saved = empty; // saved last character if it is read char
			CornerRadius result = new CornerRadius(0);
			CornerRadius cp_plus = new CornerRadius(1);
			CornerRadius cp_minus = new CornerRadius(-1);
			char lasttranslated = empty;
			bool skip_next = false;
			foreach (char s in p)
			{
				char translated = translate(char.ToLowerInvariant(s), ref saved);
				if (translated == empty)
				{ continue; }
				bool success = true;
				switch (translated)
				{
					// The next selection becomes the target of '+' or '-' without adding any
					// source value. "0t+" adds 1 to both top corners and takes nothing from the
					// source.
					case '0':
						skip_next = true;
						lasttranslated = empty;
						break; // just '0'

					case '+':
						if (lasttranslated == empty)
						{ throw new ArgumentException("no last action found", "parameter"); }
						success = Modify(ref result, lasttranslated, cp_plus);
						break;

					case '-':
						if (lasttranslated == empty)
						{ throw new ArgumentException("no last action found", "parameter"); }
						success = Modify(ref result, lasttranslated, cp_minus);
						break;

					default:
						lasttranslated = translated;
						if (skip_next)
						{ skip_next = false; }
						else
						{ success = Modify(ref result, translated, origin); }
						break;
				}
				// Modify returns false for a character it does not know, and that character is
				// reported here through lasttranslated.
				if (!success)
				{ throw new ArgumentException("unrecognized character in parameter: " + lasttranslated, "parameter"); }
			}
			if (saved != empty)
			{
				throw new  ArgumentException("unpaired compound character in parameter: " + saved, "parameter");
			}

			return result;
		}

		private bool Modify(ref CornerRadius cr, char translated, CornerRadius pattern)
		{
			switch(translated)
			{
				case LT: cr.TopLeft += pattern.TopLeft; break;
				case RT: cr.TopRight += pattern.TopRight; break;
				case RB: cr.BottomRight += pattern.BottomRight; break;
				case LB: cr.BottomLeft += pattern.BottomLeft; break;

				case 'l':
					cr.TopLeft += pattern.TopLeft;
					cr.BottomLeft += pattern.BottomLeft;
					break;

				case 't':
					cr.TopLeft += pattern.TopLeft;
					cr.TopRight += pattern.TopRight;
					break;

				case 'r':
					cr.TopRight += pattern.TopRight;
					cr.BottomRight += pattern.BottomRight;
					break;

				case 'b':
					cr.BottomRight += pattern.BottomRight;
					cr.BottomLeft += pattern.BottomLeft;
					break;

				case '$':
					cr.TopLeft += pattern.TopLeft;
					// Only '$' clamps at zero; a side or single-corner selection followed by '-'
					// can leave a negative radius.
					if (cr.TopLeft < 0) { cr.TopLeft = 0; }
					cr.TopRight += pattern.TopRight;
					if (cr.TopRight < 0) { cr.TopRight = 0; }
					cr.BottomRight += pattern.BottomRight;
					if (cr.BottomRight < 0) { cr.BottomRight = 0; }
					cr.BottomLeft += pattern.BottomLeft;
					if (cr.BottomLeft < 0) { cr.BottomLeft = 0; }
					break;

				default: return false;
			}

			return true;
		}

		private char translate(char c, ref char saved)
		{
			switch (c)
			{
				case ' ':
					c = saved;
					saved = empty;
					return c;

				case 'l':
				case 't':
				case 'r':
				case 'b':
					// A held non-side character is released and the side letter is held instead,
					// so "$l" yields '$' now and 'l' on the next step.
					if (saved != empty && "ltrb".IndexOf(saved) < 0)
					{
						char held = saved;
						saved = c;
						return held;
					}
					// Two side letters in a row are always joined, so "lr" throws. Selecting the
					// left and then the right side needs a space between them, as in "l r".
					if (saved != empty)
					{
						c = translateLTRB(saved, c);
						saved = empty;
					}
					else
					{
						saved = c;
						return empty;
					}
					break;

				// Any other character swaps with the held one, keeping the original order with a
				// one-step delay.
				default:
					if (saved != empty)
					{
						char tmp = c;
						c = saved;
						saved = tmp;
					}
					break;
			}

			return c;
		}

		/// <summary>
		/// Order inside a pair does not matter: "lt" and "tl" both mean the top-left corner.
		/// Opposite sides, or a repeated letter, throw.
		/// </summary>
		private static char translateLTRB(char c1, char c2)
		{
			switch (c1)
			{
				case 'l':
					switch (c2)
					{
						case 'b': return LB;
						case 't': return LT;
					}
					break;

				case 't':
					switch (c2)
					{
						case 'l': return LT;
						case 'r': return RT;
					}
					break;

				case 'r':
					switch (c2)
					{
						case 'b': return RB;
						case 't': return RT;
					}
					break;

				case 'b':
					switch (c2)
					{
						case 'l': return LB;
						case 'r': return RB;
					}
					break;
			}

			throw new ArgumentException("unexpected pair: " + c1 + c2, "parameter");
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
