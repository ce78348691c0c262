/*
 * Writes diagnostics to the Trace listeners, each line prefixed with "ZennoRo: ".
 */
using System;
using System.Diagnostics;

namespace ZennoRo
{
    /// <summary>
    /// 日志
    /// </summary>
    static class LogHelper
    {
        public static void Log(string format, params object[] args)
        {
            // Without args the text is written unformatted, so braces in it don't make
            // string.Format throw.
            Trace.WriteLine("ZennoRo: " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
        }

        public static void Log(Exception ex)
        {
            Trace.WriteLine("ZennoRo: " + ex);
        }
    }
}
