/*
 * Holds the video and general property containers of a PTT profile, substituting a fake container
 * for either one when the profile throws on access, so both properties are set after construction.
 * CurrentCache is a plain holder for a restriction kind, a range and a list of supported values.
 */
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using System;
using System.Collections.Generic;
using System.Text;

namespace Ellemex.Recode.Encoding.PTT
{
    public class CurrentCache<T>
    {
        public PropertyRestriction Restriction { get; set; }
        public SupportedValueRange<T> SupportedRange { get; set; }
        public List<T> SupportedValues { get; set; }
        /// <summary>
        /// Default restriction = PropertyRestriction.List
        /// </summary>
        public CurrentCache()
        {
            // Range and value list are left null; only the restriction gets a starting value.
            Restriction = PropertyRestriction.List;
        }
    }
    public class PttProfilePropertyWrapper
    {
        public PttProfilePropertyWrapper(INMTranscoderProfileGeneric profile, int index = 0)
        {
            NMTTranscoderLib.INMProfilePropertyContainer videoPropertyContainer;
            NMTTranscoderLib.INMProfilePropertyContainer generalPropertyContainer;

            try
            {
                // Each container is fetched in its own try, so a failure on the video side does
                // not stop the general container from loading.
                videoPropertyContainer = profile.get_VideoPropertyContainer(index);

            }
            catch (System.Exception)
            {
                videoPropertyContainer = new PttFakeProfilePropertyContainer();
            }

            try
            {
                generalPropertyContainer = profile.PropertyContainer;

            }
            catch (System.Exception)
            {
                generalPropertyContainer = new PttFakeProfilePropertyContainer();

            }

            VideoPropertyContainer = videoPropertyContainer;
            GeneralPropertyContainer = generalPropertyContainer;

        }

        public NMTTranscoderLib.INMProfilePropertyContainer VideoPropertyContainer
        {
            get;
            private set;
        }


        public NMTTranscoderLib.INMProfilePropertyContainer GeneralPropertyContainer
        {
            get;
            private set;
        }
    }
}
