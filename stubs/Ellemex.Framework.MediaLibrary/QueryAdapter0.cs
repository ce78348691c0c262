// Stand-in for the suite's media library, absent from the first commit: a compiled query without
// parameters; here the query function itself, run directly over the in-memory sets.
namespace Ellemex.Framework.MediaLibrary
{
    public delegate TResult QueryAdapter0<TEntities, TResult>(TEntities entities);
}
