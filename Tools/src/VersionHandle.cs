/*
 * Wraps System.Version.TryParse; Parse gives null instead of throwing when the text is not a
 * version.
 */
using System;
using System.Runtime.CompilerServices;

namespace Tools
{
    public static class VersionHandle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Version Parse(string strVersion)
        {
            Version vVersion;
            // The result is ignored: on failure vVersion is left null, so "1.2" yields 1.2 and
            // "abc" yields null.
            System.Version.TryParse(strVersion, out vVersion);
            return vVersion;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryParse(string strVersion, out Version ver)
        {
            return System.Version.TryParse(strVersion, out ver);
        }
    }
}
