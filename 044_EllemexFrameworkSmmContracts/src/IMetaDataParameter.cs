/*
 * A read-only COM-visible bundle of a media path, its file change time, an owner object and the
 * matching object id.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
  [Guid("6956252E-D065-42A7-9F4C-0993E202E136")]
  [ComVisible(true)]
  public interface IMetadataParameter
  {
    IMediaPath MediaPath { get; }
    DateTime FileChangeTime { get; }

    object OwnerId { get; }
    MediaObjectId MediaObjectId { get; }
  };
}
