/*
 * Priority levels whose values rise from 0 to 5 in listed order, so numeric comparison follows
 * that order.
 */
namespace RenviDor
{
    public enum THREAD_PRIORITY : int
    {
        NB_THREAD_PRIORITY_IDLE = 0,
        NB_THREAD_PRIORITY_LOW = 1,
        NB_THREAD_PRIORITY_NORMAL = 2,
        NB_THREAD_PRIORITY_ABOVE_NORMAL = 3,
        NB_THREAD_PRIORITY_HIGH = 4,
        NB_THREAD_PRIORITY_TIME_CRITICAL = 5,
    }
}
