using System;

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// Thrown when the scanner cannot work with the media library (e.g. the library has no entities).
    /// </summary>
    [Serializable]
    public class BasicException : Exception
    {
        public BasicException(string message)
            : base(message)
        {
        }
    }
}
