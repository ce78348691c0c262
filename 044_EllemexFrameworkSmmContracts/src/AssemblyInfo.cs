using System.Runtime.CompilerServices;

// The global metadata store builds Ellemex Connect ids through the internal MediaObjectIdType constructor of MediaObjectId.
[assembly: InternalsVisibleTo("Ellemex.Framework.GlobalMetadataStore")]
