/*
 * Provides in-memory replacements for when no transcoder property is available.
 * PttEncodingPropertyFake holds one value, reports itself supported and lists only the current
 * value, so whatever is written becomes the only supported value. PttFakeProfilePropertyContainer
 * reports zero properties and treats every name as unsupported, while its other members throw
 * NotSupportedException. A PttEncoderProperty built on it therefore never calls those members from
 * its setter or restriction cache, although reading its Value does.
 */
using System;
using System.Collections.Generic;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Recode.Encoding.PTT
{
	#region - fake contructs -

	public class PttEncodingPropertyFake<T> : EncoderPropertyBase<T>
	{
		private T _defaultValue;

		public PttEncodingPropertyFake(T defaultValue)
		{
			IsSupported = true;

			_defaultValue = defaultValue;
			Restriction = PropertyRestriction.List;
		}

		public override T Value { get { return _defaultValue; } set { _defaultValue = value; } }
		public override SupportedValueRange<T> SupportedRange { get { return null; } }
		public override IEnumerable<T> SupportedValues { get { yield return _defaultValue; } }
	}


	public class PttFakeProfilePropertyContainer : INMProfilePropertyContainer
	{
		#region INMProfilePropertyContainer

		public int SupportedPropertyCount
		{
			get { return 0; }
		}

		public INMProfilePropertyValues get_CurrentValues(string bstrProperty)
		{
			throw new NotSupportedException();
		}

		public bool get_IsPropertyReadOnly(string bstrProperty)
		{
			throw new NotSupportedException();
		}

		public bool get_IsPropertySupported(string bstrProperty)
		{
			return false;
		}

		public object get_PropertyValue(string bstrProperty)
		{
			throw new NotSupportedException();
		}

		public string get_SupportedPropertyByIndex(int lIndex)
		{
			throw new NotSupportedException();
		}

		public INMProfilePropertyValues get_SupportedValues(string bstrProperty)
		{
			throw new NotSupportedException();
		}

		public string get_ValueType(string bstrProperty)
		{
			throw new NotSupportedException();
		}

		public void set_PropertyValue(string bstrProperty, object pvarValue)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
	#endregion
}
