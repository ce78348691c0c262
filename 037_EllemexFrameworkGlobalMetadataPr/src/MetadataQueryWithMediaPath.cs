/*
 * Adds a media path to MetadataQuery, settable through a chainable method.
 */
namespace Ellemex.Framework.GlobalMetadataProvider
{
  using Ellemex.Framework.SmmContracts;

  internal class MetadataQueryWithMediaPath : MetadataQuery
  {
    /// <summary>
    /// Returns this instance, not a copy, so calls can be chained.
    /// </summary>
    public MetadataQueryWithMediaPath SetMediaPath(IMediaPath m)
    {
      MediaPath = m;
      return this;
    }

    public IMediaPath MediaPath { get; set; }
  }
}
