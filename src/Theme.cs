/*
 * Shared palette, fonts and text helpers for the launcher's owner-drawn controls, held in static
 * fields created once per process.
 */
using System.Drawing;

namespace DoELauncher
{
    internal static class Theme
    {
        public static readonly Color Gold = Color.FromArgb(217, 174, 90);
        public static readonly Color GoldBright = Color.FromArgb(255, 224, 160);
        public static readonly Color Bronze = Color.FromArgb(108, 73, 40);
        public static readonly Color Emerald = Color.FromArgb(22, 180, 138);
        public static readonly Color Ink = Color.FromArgb(16, 12, 8);
        public static readonly Color Paper = Color.FromArgb(239, 226, 196);
        public static readonly Color PanelBg = Color.FromArgb(23, 17, 11);
        public static readonly Color FieldBg = Color.FromArgb(30, 23, 16);

        /// <summary>
        /// These Font objects are shared by every user, so a caller that disposed one would break
        /// drawing everywhere else.
        /// </summary>
        public static readonly Font Serif = new Font("Georgia", 24f);
        public static readonly Font SerifSm = new Font("Georgia", 12f);
        public static readonly Font Sans = new Font("Arial", 9f);
        public static readonly Font SansSm = new Font("Arial", 7.5f);
        public static readonly Font SansBold = new Font("Arial", 8.5f, FontStyle.Bold);

        /// <summary>
        /// Draws a translucent black copy offset down and right first, then the text itself, so the
        /// text sits on top of its shadow.
        /// </summary>
        public static void TextShadow(Graphics g, string text, Font f, Brush b, RectangleF r, StringFormat sf)
        {
            RectangleF sr = r;
            sr.Offset(1.4f, 1.8f);
            using (Brush sh = new SolidBrush(Color.FromArgb(190, 0, 0, 0)))
                g.DrawString(text, f, sh, sr, sf);
            g.DrawString(text, f, b, r, sf);
        }

        /// <summary>
        /// Returns a new StringFormat on each call, so the caller owns it and can dispose it
        /// without affecting anyone else.
        /// </summary>
        public static StringFormat Center
        {
            get { return new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center }; }
        }

        public static StringFormat Left
        {
            get { return new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center }; }
        }
    }
}
