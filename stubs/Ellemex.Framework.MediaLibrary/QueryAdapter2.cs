// Stand-in for the suite's media library, absent from the first commit: a compiled query with two
// parameters; here the query function itself, run directly over the in-memory sets.
namespace Ellemex.Framework.MediaLibrary
{
    public delegate TResult QueryAdapter2<TEntities, T1, T2, TResult>(TEntities entities, T1 parameter1, T2 parameter2);
}
