/*
 * Image transcoder profile holding a target width and height read from a device-database lookup,
 * and serialized as text for the transcoder. Instances come only from Create, which releases the
 * COM value objects it reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NeDevDBLib;
using Ellemex.Framework.Toolkit;
using EvdaZa.Diagnostics;
using NMTTranscoderLib;

namespace Ellemex.DeviceManagerLibrary
{
    /*
   ImageProfile 
       TargetWidth: Int
       TargetHeight: Int
    */

    public class ImageProfile : INMTranscoderProfile
    {
        /// <summary>
        /// Returned by GetProfileType; this differs from the shorter type string written by
        /// Serialize.
        /// </summary>
        public const string TypeName = "transcoderprofile.image";

        #region Properties
        /// <summary>
        /// The requested target width.
        /// </summary>
        public int TargetWidth { get; set; }
        
        /// <summary>
        /// The requested target height.
        /// </summary>
        public int TargetHeight { get; set; }

        #endregion
        
        #region INMTranscoderProfile implementation

        /// <summary>
        /// Cloning and extension-id lookup throw. Callers are expected to rely on
        /// GetProfileExtensionCount returning 0 and never ask for an extension.
        /// </summary>
        public INMTranscoderProfile CloneProfile()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No extensions exist, so every id lookup throws KeyNotFoundException.
        /// </summary>
        public object GetProfileExtension(string bstrExtensionId)
        {
            throw new System.Collections.Generic.KeyNotFoundException();
        }

        public int GetProfileExtensionCount()
        {
            return 0;
        }

        public string GetProfileExtensionId(int lIndex)
        {
            throw new NotImplementedException();
        }

        public string GetProfileType()
        {
            return ImageProfile.TypeName;
        }

        /// <summary>
        /// Example: width 320 and height 240 serialize as "width 320 height 240"; the invariant
        /// culture keeps the digits unlocalized.
        /// </summary>
        public void Serialize(out string pbstrProfileType, out string pbstrProfile)
        {
            pbstrProfileType = "image";
            pbstrProfile = string.Format(CultureInfo.InvariantCulture, "width {0} height {1}", TargetWidth, TargetHeight);
        }

        #endregion

        /// <summary>
        /// Private, so Create is the only way to build a profile.
        /// </summary>
        private ImageProfile() { }

        /// <summary>
        /// Reads the target picture width and height values, converts each to an int through
        /// DeviceDBAdapter.GetInt, and releases both COM objects in finally, whether or not the
        /// conversion succeeded.
        /// </summary>
        public static ImageProfile Create(INeDevDBValuesLookup lookup)
        {
            if (lookup == null) throw new ArgumentNullException("lookup");

            INeDevDBValues widthValues = null;
            INeDevDBValues heightValues = null;

            try
            {
                widthValues = lookup.GetValues(NeDevDBValuesType.TargetPictureWidth);
                heightValues = lookup.GetValues(NeDevDBValuesType.TargetPictureHeight);

                return new ImageProfile
                           {
                               TargetWidth = DeviceDBAdapter.GetInt(widthValues),
                               TargetHeight = DeviceDBAdapter.GetInt(heightValues)
                           };
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(widthValues);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(heightValues);
            }
        }
    }

}
