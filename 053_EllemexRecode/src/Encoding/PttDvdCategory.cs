/*
 * Wraps a DVD item that also carries a category type, fixed at construction and read-only
 * afterwards; item behaviour comes from the base.
 */
using System;
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    class PttDvdCategory : PttDvdItem, IDvdCategory
    {
        public PttDvdCategory(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous,DvdCategoryType type) :
            base(_configurator, parent, previous) 
        {
            Type = type;
        }

        public DvdCategoryType Type { get; private set; }
    }
}
