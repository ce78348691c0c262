/*
 * Wraps one transcoder configuration item as a tree node. It fills its name, id, duration and size
 * from the item's meta-information dictionary and keeps the given index as a plain property.
 */
using System;
using System.Text;
using Ellemex.Recode.Helper;
using NMTTranscoderLib;

namespace Ellemex.Recode.Encoding
{
    class PttBdItem : PttItem
    {
        #region Constructors
        public PttBdItem(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex)
            : base(_configurator, parent, previous)
        {
            //get the meta info via the configurator
            InternalIndex = internalIndex;
            // The base constructor has already linked this node into the tree and set
            // PttConfigurator, so the configurator is usable here. When no meta-information comes
            // back, Name, UniqueId, Duration and Size keep their defaults.
            NMCoFoundationLib.INMCFConstStringVariantDictionary meta = PttConfigurator.GetItemMetaInformation();
            if (meta != null)
            {
                this.Name = meta.GetValue("BdItem.MetaData.Name").ToString();
                this.UniqueId = meta.GetValue("BdItem.MetaData.Id").ToString();
                this.Duration = Convert.ToInt64(meta.GetValue("BdItem.MetaData.Duration"));
                this.Size = Convert.ToInt64(meta.GetValue("BdItem.MetaData.Size"));
            }
        }
        #endregion
        #region Properties

        public int InternalIndex
        {
            get;
            set;
        }
        #endregion
    }
}
