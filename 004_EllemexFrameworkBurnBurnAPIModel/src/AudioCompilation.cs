/*
 * Wraps the burn engine's audio compilation COM object, which is passed to the base class, and
 * allows it to be written only to CD media of any kind.
 */
using System;
using System.Collections.Generic;
using BurnAPILib;
using System.Runtime.InteropServices;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    public class AudioCompilation : AbstractCompilation
    {
        HashSet<MediaType> _supportedMediaTypes = new HashSet<MediaType>(new MediaType[] { MediaType.MT_CD_ANY });

        /// <summary>
        /// Activator throws if no COM class is registered under this CLSID.
        /// </summary>
        internal AudioCompilation()
            : base((BurnAPILib.AudioCompilation)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("7958A33E-1EE9-4D1D-9AAE-0EF51D9954D8")))) { }

        public override HashSet<MediaType> SupportedMediaTypes
        {
            get { return _supportedMediaTypes; }
        }
    }
}
