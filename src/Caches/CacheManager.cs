/*
 * Hands out System.Drawing fonts from one process-wide dictionary, so calls with equal settings
 * share one Font instance instead of creating a new one each time.
 */
using System.Collections.Generic;
using System.Drawing;
using Gartetix.GartetixX.Data;

namespace Gartetix.GartetixX.Caches
{
    public static class CacheManager
    {
        private static readonly Dictionary<string, Font> gFontCache = new Dictionary<string, Font>();

        /// <summary>
        /// The cached font with these settings, created on the first request. A weight above
        /// <see cref="FontWeightType.Normal"/> makes it bold.
        /// </summary>
        public static Font CheckFontCache(string aName, float aSize, bool aBold, bool aItalic, bool aUnderline, bool aStrikeout, FontWeightType aWeight)
        {
            FontStyle lStyle = FontStyle.Regular;
            if (aBold || aWeight > FontWeightType.Normal) { lStyle |= FontStyle.Bold; }
            if (aItalic) { lStyle |= FontStyle.Italic; }
            if (aUnderline) { lStyle |= FontStyle.Underline; }
            if (aStrikeout) { lStyle |= FontStyle.Strikeout; }
            // Bold, italic, underline, strikeout and weight enter the key only through the
            // combined style, e.g. Arial, 9, bold gives "Arial|9|1". A bold flag and a weight
            // above Normal therefore share one entry.
            string lKey = aName + "|" + aSize + "|" + (int)lStyle;
            Font lFont;
            // Entries are never removed here, so callers must not dispose the returned font.
            if (!gFontCache.TryGetValue(lKey, out lFont))
            {
                lFont = new Font(aName, aSize, lStyle);
                gFontCache.Add(lKey, lFont);
            }
            return lFont;
        }
    }
}
