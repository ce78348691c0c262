using System;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Assembly attribute. Designed to let application specify
    /// a global dictionary and application-level initializer for DLL.
    /// Multiple copies of this attribute may appear in application.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class EllemexWpfAssemblyHook : Attribute
    {
        /// <summary>
        /// The types are not checked here; the comments only state the interfaces expected.
        /// </summary>
        public Type OnAppStart { get; set; }     // will implement IEllemexWpfInitializer
        public Type OnAppExit { get; set; }      // will implement IEllemexWpfInitializer
        public Type GlobalDictionary { get; set; }      // will implement IGlobalDictionarySource
    }
}
