/*
 * Media detector holding a static native notify pointer, initially null.
 */
using Ellemex.Vision.Utilities.ExternalFunction;
using Ellemex.Vision;

internal class CMediaDetector : IMediaDetector
{
    unsafe public static IMediaDetectorNotify * MediaDetectorNotify = null;
    
}
