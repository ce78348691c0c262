/*
 * Graded comparison result: positive values mean a likely match, negative values mean a mismatch,
 * and None is 0. Undefined sits at -999, apart from that scale.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("7E7F841D-0DD2-40f7-8D5F-D08DA2C08BEE")]
    public enum MatchingScore
    {
        PerfectMatch = 3,
        ProbableMatch = 2,
        MightMatch = 1,
        None = 0,
        ProbableMismatch = -2,
        SureMismatch = -3,
        Undefined = -999,
    }
}
