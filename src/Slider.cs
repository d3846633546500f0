/*
 * Owner-drawn horizontal slider: a mouse press or drag maps the pointer's x to Value between 0 and
 * Maximum and repaints, with double buffering to avoid flicker.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DoELauncher
{
    internal sealed class Slider : Control
    {
        public int Maximum = 100;
        /// <summary>
        /// Plain field with no change event; a value assigned from code shows only on the next
        /// repaint.
        /// </summary>
        public int Value;
        private bool _drag;

        public Slider()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Theme.FieldBg;
            Height = 22;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The track is inset 8 pixels on each side, the same margin PosToVal uses, so the
            // thumb lands under the pointer.
            Rectangle track = new Rectangle(8, Height / 2 - 2, Width - 16, 4);
            using (Brush bb = new SolidBrush(Color.FromArgb(120, Theme.Bronze))) g.FillRectangle(bb, track);
            // A zero Maximum draws an empty track instead of dividing by zero.
            float frac = Maximum == 0 ? 0f : (float)Value / Maximum;
            Rectangle fill = new Rectangle(track.X, track.Y, (int)(track.Width * frac), track.Height);
            using (Brush fb = new SolidBrush(Theme.Gold)) g.FillRectangle(fb, fill);
            int cx = track.X + (int)(track.Width * frac);
            using (Brush thumb = new SolidBrush(_drag ? Theme.GoldBright : Theme.Gold))
                g.FillEllipse(thumb, cx - 6, Height / 2 - 6, 12, 12);
            using (Pen p = new Pen(Color.FromArgb(200, 0, 0, 0))) g.DrawEllipse(p, cx - 6, Height / 2 - 6, 12, 12);
        }

        private int PosToVal(int x)
        {
            // Clamps x into the track, then scales: with Width 216 and Maximum 100, x = 108 gives
            // w = 100 and Value 50, and any x below 8 gives 0.
            int w = Math.Max(8, Math.Min(Width - 8, x)) - 8;
            return (int)Math.Round((double)w * Maximum / (Width - 16));
        }

        protected override void OnMouseDown(MouseEventArgs e) { _drag = true; Value = PosToVal(e.X); Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseMove(MouseEventArgs e) { if (_drag) { Value = PosToVal(e.X); Invalidate(); } base.OnMouseMove(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _drag = false; Invalidate(); base.OnMouseUp(e); }
    }
}
