/*
 * Exception for malformed or truncated stored data, raised by the property reader on wrong types,
 * missing end marks or premature stream end.
 */
using System;
using System.Runtime.Serialization;

namespace Ellemex.Framework.SmmBasics
{
  [Serializable]
  public class SmmDataCorruptException : SmmException
  {
    public SmmDataCorruptException()
    {
    }

    public SmmDataCorruptException(string message)
        : base(message)
    {
    }

    public SmmDataCorruptException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor, needed so the exception can be rebuilt after crossing a
    /// serialization boundary.
    /// </summary>
    protected SmmDataCorruptException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
  }
}
