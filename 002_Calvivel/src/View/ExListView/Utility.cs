using System;
using System.Drawing;

namespace Calvivel.View.ExListView
{
    public static class Utility
    {
        /// <summary>
        /// The Windows version as one of the Consts.OS_ ids: 5.0 is 2000, other 5.x XP, 6.0 Vista
        /// and anything later 7. A system that is not Windows NT counts as XP, the controls' default.
        /// </summary>
        public static int GetOS()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return Consts.OS_WINXP;

            Version ver = os.Version;
            if (ver.Major < 5 || (ver.Major == 5 && ver.Minor == 0))
                return Consts.OS_WIN2K;
            if (ver.Major == 5)
                return Consts.OS_WINXP;
            if (ver.Major == 6 && ver.Minor == 0)
                return Consts.OS_WINVISTA;
            return Consts.OS_WIN7;
        }

        /// <summary>
        /// The text as it is when it fits the width of rect in font; else cut from the end, with
        /// "..." added, until it fits ("..." alone when nothing does).
        /// </summary>
        public static string GetEllipsedText(string text, Graphics g, Font font, Rectangle rect)
        {
            if (g.MeasureString(text, font).Width <= rect.Width)
                return text;

            for (int len = text.Length - 1; len > 0; len--)
            {
                string shortText = text.Substring(0, len) + "...";
                if (g.MeasureString(shortText, font).Width <= rect.Width)
                    return shortText;
            }
            return "...";
        }
    }
}
