using System;
using System.Collections;
using System.Globalization;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	/// <summary>
	/// A function call made by the Flash module through ExternalInterface, as decoded by
	/// <see cref="ExternalInterfaceSerializer.DecodeInvoke"/>.
	/// </summary>
	internal class ExternalInterfaceCall
	{
		private readonly string _functionName;
		private readonly ArrayList _arguments;

		public string FunctionName
		{
			get { return _functionName; }
		}

		internal ExternalInterfaceCall(string functionName, ArrayList arguments)
		{
			_functionName = functionName;
			_arguments = arguments;
		}

		/// <summary>
		/// Returns the argument at the index converted to T; a missing, null or undefined
		/// argument gives default(T), so optional arguments may be left out by the module.
		/// </summary>
		public T GetArgument<T>(int index)
		{
			object value = index < _arguments.Count ? _arguments[index] : null;

			if (value == null)
			{
				return default(T);
			}

			if (value is T)
			{
				return (T)value;
			}

			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns the binary argument at the index; ExternalInterface has no binary type, so the
		/// module sends it as a Base64 string. A missing or null argument gives null.
		/// </summary>
		public byte[] GetBinaryArgument(int index)
		{
			string value = GetArgument<string>(index);

			return value == null ? null : Convert.FromBase64String(value);
		}
	}
}
