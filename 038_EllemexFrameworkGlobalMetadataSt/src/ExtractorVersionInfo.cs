/*
 * Holds an extractor version number and a map from string names to sets of property keys. The map
 * starts empty for each instance and is changed in place through FixedContent.
 */
using System;
using System.Collections.Generic;

using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class ExtractorVersionInfo
    {
        public ExtractorVersionInfo(){}

        public int Version { get; set; }

        private Dictionary<string, HashSet<IPropertyKey>> fixedContent = new Dictionary<string, HashSet<IPropertyKey>>();
        public Dictionary<string, HashSet<IPropertyKey>> FixedContent { get { return this.fixedContent; } }
    }
}
