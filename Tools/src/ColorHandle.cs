/*
 * Maps avatar colors to and from their position in a fixed table of twelve RGB colors, filled in
 * the static constructor. Lookups in either direction fall back to index 0, so the first color
 * doubles as the default.
 */
using System;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace Tools
{
    public class ColorHandle
    {
        #region Private Member Variables

        static Color[] m_clColors;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetAvatarInt(Color clColor)
        {
            // A linear search returns the first matching index; a color not in the table gives 0,
            // the same as the first color.
            for (int i = 0; i < ColorHandle.m_clColors.Length; i++)
            {
                if (ColorHandle.m_clColors[i].Equals(clColor))
                {
                    return i;
                }
            }

            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color GetAvatarColor(int inIndex)
        {
            // Negative or too-large indices, such as 12, return the first color instead of
            // throwing.
            if (inIndex >= 0 && inIndex < ColorHandle.m_clColors.Length)
            {
                return ColorHandle.m_clColors[inIndex];
            }

            return ColorHandle.m_clColors[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ColorHandle()
        {
            #region Color

            ColorHandle.m_clColors = new Color[] {
                Color.FromRgb(0X5E, 0X97, 0XF7),
                Color.FromRgb(0X5E, 0XC9, 0XF7),
                Color.FromRgb(0X40, 0XCF, 0XC1),
                Color.FromRgb(0X7C, 0XDB, 0X70),
                Color.FromRgb(0X52, 0X6A, 0XC1),
                Color.FromRgb(0XA0, 0XB5, 0XCF),
                Color.FromRgb(0XF7, 0X5E, 0X8D),
                Color.FromRgb(0XBD, 0X85, 0XCD),
                Color.FromRgb(0XFF, 0X95, 0X3E),
                Color.FromRgb(0XFF, 0XD3, 0X54),
                Color.FromRgb(0XFF, 0X5C, 0X5C),
                Color.FromRgb(0XFF, 0X8F, 0X6A)
            };

            #endregion
        }
    }
}
