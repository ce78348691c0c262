/*
 * Merges subtitle streams that share a language and extension into one item, named after the first
 * stream in the group.
 */
using System;
using System.Collections.Generic;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.MediaInfo
{
  public class SubtitleStreamGroup : MediaItemGroup, ISubtitleStream
  {
    public SubtitleStreamGroup(IEnumerable<ISubtitleStream> streams) : base(streams)
    {
      // Reads index 0, so at least one stream is required; groups produced by GroupBy always
      // contain one or more.
      Name = _items[0].Name;
    }

    public override string Name
    {
      get;
      set;
    }

    #region ISubtitleStream Members

    public string Language
    {
      get { throw new NotImplementedException(); }
    }

    public string TwoLetterLC
    {
      get { throw new NotImplementedException(); }
    }

    public SubtitleExtension Extension
    {
      get { throw new NotImplementedException(); }
    }

    #endregion
  }
}
