/*
 * Draws an image button whose art is brightened on hover and dimmed when pressed or disabled by a
 * colour matrix, then outlines it on hover and overlays a shadowed label; Hit ignores points while
 * disabled.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace DoELauncher {

// An art button: the baked art plus a live label.
internal sealed class ArtButton {
    public Rectangle Bounds;
    public string Text;
    public Bitmap Img;
    public bool Hover, Press;
    public Action OnClick;
    public bool Enabled = true;

    public bool Hit(Point p) { return Enabled && Bounds.Contains(p); }

    public void Draw(Graphics g) {
        Rectangle r = Bounds;
        float scale = Hover ? 1.18f : 1f;
        if (Press) { r.Offset(0, 1); scale = 0.82f; }  // felt press in
        // Checked last, so a disabled button stays at 0.45 even if Hover or Press is set.
        if (!Enabled) scale = 0.45f;

        using (ImageAttributes ia = new ImageAttributes()) {
            // Multiplies red, green and blue by scale and keeps alpha, e.g. a channel of 200
            // becomes 236 on hover.
            ia.SetColorMatrix(new ColorMatrix(new float[][] {
                new float[]{scale,0,0,0,0},
                new float[]{0,scale,0,0,0},
                new float[]{0,0,scale,0,0},
                new float[]{0,0,0,1,0},
                new float[]{0,0,0,0,1} }));
            g.DrawImage(Img, r, 0, 0, Img.Width, Img.Height, GraphicsUnit.Pixel, ia);
        }

        if (Hover && Enabled) {
            using (Pen p = new Pen(Color.FromArgb(170, Theme.GoldBright), 1.4f))
                g.DrawRectangle(p, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
        }
        // Disabled labels draw Paper at alpha 140 instead of opaque.
        using (Brush b = new SolidBrush(Enabled ? Theme.Paper : Color.FromArgb(140, Theme.Paper)))
        using (StringFormat sf = Theme.Center)
            Theme.TextShadow(g, Text, Theme.SansBold, b,
                new RectangleF(r.X, r.Y - 1, r.Width, r.Height), sf);
    }
}
}
