using System.Drawing;

namespace Gartetix.GartetixX.Tools
{
    public static class ColorTools
    {
        /// <summary>
        /// A colour stored as BGR integer (red in the low byte, blue in the third) as an opaque
        /// <see cref="Color"/>.
        /// </summary>
        public static Color BgrToColor(int aBgr)
        {
            return Color.FromArgb(aBgr & 0xFF, (aBgr >> 8) & 0xFF, (aBgr >> 16) & 0xFF);
        }
    }
}
