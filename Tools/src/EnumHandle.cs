/*
 * Parses enum names with Enum.Parse and turns any exception into a false result.
 */
using System;
using System.Runtime.CompilerServices;

namespace Tools
{
    public static class EnumHandle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryParse<T>(string strEnum, out T eEnum)
        {
            try
            {
                // Matching is case-sensitive; a null string or a T that is not an enum also lands
                // in the catch and returns false.
                eEnum = (T)Enum.Parse(typeof(T), strEnum);
                return true;
            }
            catch
            {
                eEnum = default(T);
                return false;
            }
        }
    }
}
