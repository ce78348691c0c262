using System;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// A string helper object for the dynamic lang feature.
	/// 
	/// Double dynamics resources are classes for latent readers of a resource.
	/// LocalizedDynamicString defines the dictionary for string lang resources and a
	/// default value which will be given back by this class. When someone requests the
	/// value, the system reads the key and sets the value of the class in addition to the
	/// set ResourceValue of the class. Thereby it is possible to get the string lang resource
	/// which is specified in the style where this class is contained.
	/// </summary>
	public class LocalizedDynamicString : DoubleDynamicResourceBase<String> {}
}
