using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Ellemex.Framework.UXLibrary.Helper
{
	/// <summary>
	/// Converter to add few of thicknesses to each other. Like [1,1,0,0] + [0,1,1,0] = [1,2,1,0]
	/// Parameter is a sequence of: 'l', 't', 'r', 'b' or '$' to add that side (or all sides) of the value
	/// multiplied by the current sign; '+' or '-' to set the sign; a digit 1-9 to add it to all sides;
	/// 'i' followed by an optional number and a side (or '$') to add that number to the side.
	/// </summary>
	public class PartialThicknessConverter : IValueConverter
	{
		/// <summary>
		/// Builds a thickness from parts of the input. For example, with value [2,3,4,5] and
		/// parameter "l-t1" the result is [3,-2,1,1]: l adds 2 to Left, -t subtracts 3 from Top,
		/// and 1 adds 1 to every side. A null parameter returns the input unchanged.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) { return null; }

			Thickness origin = (Thickness)value;
			Thickness tmp = origin;
			string p = (string)parameter ?? "$";
			Thickness r = new Thickness(0, 0, 0, 0);
			int mul = 1;
			bool octopus = false;
			int count = -1;

			foreach (char s in p)
			{
				if (!octopus)
				{
					switch (char.ToLowerInvariant(s))
					{
						case 'l':		r.Left		+= tmp.Left		* mul; break;
						case 't':		r.Top		+= tmp.Top		* mul; break;
						case 'r':		r.Right		+= tmp.Right	* mul; break;
						case 'b':		r.Bottom	+= tmp.Bottom	* mul; break;
						case '$':
							r.Left		+= tmp.Left		* mul;
							r.Top		+= tmp.Top		* mul;
							r.Right		+= tmp.Right	* mul;
							r.Bottom	+= tmp.Bottom	* mul;
							break;
						case '+':	mul = 1; break;
						case '-':	mul = -1; break;
						// After 'i', digits build a number. The next non-digit must be a side or
						// '$', and gets that number times the current sign. With no digits the
						// number is 1.
						case 'i':	octopus = true; count = -1; break;
						case '1':	case '2': case '3':	case '4':
						case '5': case '6': case '7': case '8': case '9':
							// A digit outside an 'i' adds its value to all four sides. It is not
							// the start of a multi-digit number.
							r.Left		+= (s - '0');
							r.Top		+= (s - '0');
							r.Right		+= (s - '0');
							r.Bottom	+= (s - '0');
							break;
						default:
							throw new ArgumentException("unrecognized character in parameter: " + s, "parameter");
					}
				}
				else
				{
					if (s >= '0' && s <= '9')
					{
						if (count == -1) count = 0;
						count *= 10;
						count += s - '0';
					}
					else
					{
						if (count == -1) { count = 1; }
						count *= mul;
						octopus = false;
						switch (char.ToLowerInvariant(s))
						{
							case 'l':	r.Left		+= count; break;
							case 't':	r.Top		+= count; break;
							case 'r':	r.Right		+= count; break;
							case 'b':	r.Bottom	+= count; break;
							case '$':
								r.Left		+= count;
								r.Top		+= count;
								r.Right		+= count;
								r.Bottom	+= count;
								break;
							default:
								throw new ArgumentException("unrecognized argument for `i' in parameter: " + s, "parameter");
						}
					}
				}
			}
			// A parameter that ends while an 'i' is still waiting for its side is rejected.
			if (octopus)
			{
				throw new ArgumentException("no argument for `i' in parameter", "parameter");
			}

			return r;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
