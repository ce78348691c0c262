namespace Ellemex.Framework.SmmBasics
{
   using System;
   using System.Runtime.Serialization;

   /// <summary>
   /// Exception handler for an <see cref="ISmmStoreProvider"/>.
   /// </summary>
   /// <seealso cref="System.Exception" />
   [Serializable]
   public class SmmException : Exception
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SmmException"/> class.
      /// </summary>
      public SmmException()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="SmmException"/> class.
      /// </summary>
      /// <param name="msg">The MSG.</param>
      public SmmException(string msg)
         : base(msg)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="SmmException"/> class.
      /// </summary>
      /// <param name="msg">The MSG.</param>
      /// <param name="ex">The ex.</param>
      public SmmException(string msg, Exception ex)
         : base(msg, ex)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="SmmException"/> class.
      /// </summary>
      /// <param name="info">The info.</param>
      /// <param name="context">The context.</param>
      protected SmmException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }
   }

   /// <summary>
   /// Exception handler for an <see cref="ISmmStoreProvider"/>.
   /// </summary>
   /// <seealso cref="Ellemex.Framework.SmmBasics.SmmException" />
   [Serializable]
   public class ThumbnailProviderException : SmmException
   {
      /// <summary>
      /// Initializes a new instance of the
      ///            <see cref="ThumbnailProviderException" /> class.
      /// </summary>
      public ThumbnailProviderException()
      {
      }

      /// <summary>
      /// Initializes a new instance of the
      ///            <see cref="ThumbnailProviderException" /> class.
      /// </summary>
      /// <param name="message">The message.</param>
      public ThumbnailProviderException(string message)
          : base(message)
      {
      }

      /// <summary>
      /// Initializes a new instance of the
      ///            <see cref="ThumbnailProviderException" /> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="innerException">The inner exception.</param>
      public ThumbnailProviderException(string message, Exception innerException)
          : base(message, innerException)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ThumbnailProviderException"/> class.
      /// </summary>
      /// <param name="info">The info.</param>
      /// <param name="context">The context.</param>
      protected ThumbnailProviderException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }
   }

   /// <summary>
   /// Exception handler for an <see cref="IPathMapper"/>.
   /// </summary>
   /// <seealso cref="Ellemex.Framework.SmmBasics.SmmException" />
   [Serializable]
   public class PathMapperException : SmmException
   {
      /// <summary>
      /// Initializes a new instance of the
      ///            <see cref="PathMapperException" /> class.
      /// </summary>
      public PathMapperException()
      {
      }

      /// <summary>
      /// Initializes a new instance of the
      ///            <see cref="PathMapperException" /> class.
      /// </summary>
      /// <param name="message">The message.</param>
      public PathMapperException(string message)
          : base(message)
      {
      }

      /// <summary>
      /// Initializes a new instance of the
      ///            <see cref="PathMapperException" /> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="innerException">The inner exception.</param>
      public PathMapperException(string message, Exception innerException)
          : base(message, innerException)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="PathMapperException"/> class.
      /// </summary>
      /// <param name="info">The info.</param>
      /// <param name="context">The context.</param>
      protected PathMapperException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }
   }
}
