using System;
using System.Reflection;
using System.Runtime.InteropServices;

// Information about this assembly is defined by the following attributes.
[assembly: AssemblyTitle("NetworkFileTransferLibrary")]
[assembly: AssemblyProduct("NetworkFileTransferLibrary")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("Cydatix CO.,LTD")]
[assembly: AssemblyCopyright("Copyright (C) Cydatix CO.,LTD 2008 All rights reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("3372e35f-c7fb-471c-a33c-7cc14aa04d1a")]

// This sets the default COM visibility of types in the assembly to invisible.
// If you need to expose a type to COM, use [ComVisible(true)] on that type.
[assembly: ComVisible(false)]
#if(DEBUG)
[assembly: AssemblyConfiguration("Debug")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif

[assembly: AssemblyVersion("1.18.80.100")]
[assembly: AssemblyFileVersion("1.17.67.1039")]
