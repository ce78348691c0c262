/*
 * Title node that can also report an estimated compressed size, read from its configurator's item
 * options.
 */
using System;
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Encoding
{
    internal class PttBdTitle : PttBdStreamContainer 
    {
        public PttBdTitle(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex) : base(_configurator, parent, previous, internalIndex)
        {
        }

        #region Public Members

        public long CompressedSize { get; protected set; }

        #endregion

        /// <summary>
        /// Passing reset as true sets the size to 0. Otherwise the size is read from OptionsHelper,
        /// and any exception there also gives 0. PropertyChanged for CompressedSize is raised on
        /// every call, even when the value is unchanged.
        /// </summary>
        public void UpdateEstimatedSize(bool reset)
        {
            try
            {
                if (reset)
                {
                    CompressedSize = 0;
                }
                else
                {
                    CompressedSize = OptionsHelper.GetEstimatedSize(PttConfigurator.GetItemOptions());
                }
                
            }
            catch (Exception)
            {
                CompressedSize = 0;
            }

            OnPropertyChanged("CompressedSize");
        }
    }
}
