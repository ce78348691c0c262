/*
 * Test-facing metadata contract that maps an IMediaPath to a MediaObjectId and returns
 * IObjectMetadata for a set of property keys, each call also taking the file's last change time.
 * Variants are named for extracting, for not extracting, and for also returning a GmdpCourse
 * through an out parameter. WriteToGmds writes one key's value, and both methods with a GmdsUpdate
 * mode default it to Immediate. CreateFace takes a rectangle as left, top, width and height.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts
{
    public interface ITestGlobalMetadataProvider
    {
        void Cleanup();
        MediaObjectId GetObjectId(IMediaPath path);
        IObjectMetadata ExtractMetadata(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime);
        IObjectMetadata GetMetadataDoNotExtract(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime);
        IObjectMetadata GetMetadataWithCourseInfo(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime, out GmdpCourse course, GmdsUpdate mode = GmdsUpdate.Immediate);
        void WriteToGmds(IMediaPath mediaPath, IPropertyKey key, object data, DateTime lastChangeTime, GmdsUpdate mode = GmdsUpdate.Immediate);
        MediaObjectId CreateFace(IMediaPath mediaPath, int left, int top, int width, int height);
    }
}
