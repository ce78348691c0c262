// Stand-in for the suite's media library, absent from the first commit: the entity-set operations
// the callers use on the library's sets. Detach stops the context from tracking a row; the
// in-memory store tracks no rows apart from its sets, so there is nothing to let go of. And joins
// two filters of a query into one that needs both.
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Ellemex.Framework.MediaLibrary
{
    public static class QueryableExtensions
    {
        public static void Detach<T>(this IQueryable<T> set, T entity)
        {
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, Expression.Invoke(right, left.Parameters)), left.Parameters);
        }
    }
}
