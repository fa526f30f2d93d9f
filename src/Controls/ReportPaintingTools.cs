using System;
using System.Collections.Generic;
using System.Drawing;

namespace Gartetix.GartetixX.Controls
{
    /// <summary>
    /// Fonts and brushes of old template entries, remembered under the entry's LEih_ID.
    /// </summary>
    public static class ReportPaintingTools
    {
        public static Dictionary<string, Font> gTemplateFonts = new Dictionary<string, Font>();
        public static Dictionary<string, Tuple<SolidBrush, SolidBrush>> gTemplateColors = new Dictionary<string, Tuple<SolidBrush, SolidBrush>>();

        public static void ClearAllRememberedFontsAndBrushes()
        {
            gTemplateFonts.Clear();
            gTemplateColors.Clear();
        }
    }
}
