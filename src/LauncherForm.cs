/*
 * Borderless main window that paints its own art, title, status line and three image buttons, and
 * sends mouse input to those buttons by hit testing. Mouse down records the pressed button or, in
 * the top strip, starts a window drag. Mouse move drags the window and updates hover. Mouse up
 * runs the pressed button's action only when the mouse comes up over that same button. JOGAR
 * starts DoE.exe from the launcher's folder and closes the window, CONFIGURAÇÕES shows
 * ConfigDialog modally with the configuration read from that folder, and SAIR closes the window.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;

namespace DoELauncher
{
    /// <summary>Janela principal - inicia o jogo (DoE.exe) e abre as Configurações.</summary>
    internal sealed class LauncherForm : Form
    {
        /// <summary>
        /// The launcher's folder: DoE.exe and the files ConfigDialog writes live here.
        /// </summary>
        private readonly string _dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Rebuilt on each access from _dir, so the path never depends on the process's current
        /// directory.
        /// </summary>
        private string Game { get { return Path.Combine(_dir, "DoE.exe"); } }
        private readonly Bitmap _bg = Res.Img("DoELauncher.bg.png");
        private readonly ArtButton _play;
        private readonly ArtButton[] _buttons;
        /// <summary>
        /// The button that took the last left mouse down; mouse up reads it and clears it.
        /// </summary>
        private ArtButton _down;

        /// <summary>
        /// Client point where the drag began; because the window follows the mouse, the cursor
        /// keeps this offset for the whole drag.
        /// </summary>
        private Point _dragFrom;
        private bool _dragging;

        public LauncherForm()
        {
            // Program finds an open launcher by this exact title.
            Text = "DoE Launcher";
            // With no border there is no title bar, so moving the window is handled by the mouse
            // overrides below.
            FormBorderStyle = FormBorderStyle.None;
            // Keeps the layout in raw pixels, so the button rectangles match the fixed points that
            // mouse events and the tests use.
            AutoScaleMode = AutoScaleMode.None;
            StartPosition = FormStartPosition.CenterScreen;
            // Larger than ConfigDialog's 640 x 452, so the dialog centred on it lies inside it.
            Size = new Size(800, 520);
            // Double buffering avoids flicker from the full repaint that each hover or press
            // change triggers.
            BackColor = Theme.Ink;
            DoubleBuffered = true;

            Bitmap art = Res.Img("DoELauncher.button.png");
            // Without DoE.exe beside the launcher JOGAR is dimmed and never reports a hit.
            _play = new ArtButton { Text = "JOGAR", Img = art, Bounds = new Rectangle(290, 280, 220, 46), OnClick = Play, Enabled = File.Exists(Game) };
            // Buttons are spaced 56 pixels apart with a height of 46, which leaves 10-pixel gaps;
            // JOGAR's centre is (290 + 110, 280 + 23) = (400, 303).
            _buttons = new[]
            {
                _play,
                new ArtButton { Text = "CONFIGURAÇÕES", Img = art, Bounds = new Rectangle(290, 336, 220, 46), OnClick = ShowConfig },
                new ArtButton { Text = "SAIR", Img = art, Bounds = new Rectangle(290, 392, 220, 46), OnClick = Close }
            };
        }

        private void Play()
        {
            // The working directory is set to the launcher folder, so the game starts there even
            // when the launcher was started from somewhere else.
            Process.Start(new ProcessStartInfo(Game) { WorkingDirectory = _dir, UseShellExecute = false });
            Close();
        }

        private void ShowConfig()
        {
            // The configuration is loaded again on each open, so the dialog reflects the files as
            // they are now; passing this makes the launcher its owner.
            using (var dlg = new ConfigDialog(GameConfig.Load(_dir))) dlg.ShowDialog(this);
        }

        private ArtButton At(Point p)
        {
            // Returns the first button in array order whose Hit accepts the point, or null when
            // none does.
            foreach (ArtButton b in _buttons) if (b.Hit(p)) return b;
            return null;
        }

        #region Drawing / movement
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            g.DrawImage(_bg, ClientRectangle);
            // The 2-pixel pen is centred on the path, so an inset of 1 with Width - 3 keeps the
            // whole stroke inside the window.
            using (var pen = new Pen(Theme.Bronze, 2f)) g.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
            using (StringFormat sf = Theme.Center)
            using (var gold = new SolidBrush(Theme.GoldBright))
            using (var sub = new SolidBrush(Theme.Gold))
            {
                Theme.TextShadow(g, "DoE", Theme.Serif, gold, new RectangleF(0, 110, Width, 50), sf);
                Theme.TextShadow(g, "Launcher", Theme.SerifSm, sub, new RectangleF(0, 160, Width, 24), sf);
            }
            using (StringFormat sf = Theme.Left)
            using (var status = new SolidBrush(_play.Enabled ? Theme.Emerald : Color.FromArgb(140, Theme.Paper)))
                g.DrawString(_play.Enabled ? "Pronto para jogar" : "DoE.exe não encontrado", Theme.SansSm, status, new RectangleF(12, Height - 26, Width - 24, 18), sf);
            // Buttons are drawn last so they sit on top of the background and text.
            foreach (ArtButton b in _buttons) b.Draw(g);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _down = At(e.Location);
                // A press on a button never starts a drag, even inside the top strip.
                if (_down != null) { _down.Press = true; Invalidate(); }
                // Dragging starts only in the top 30-pixel strip, as in ConfigDialog.
                else if (e.Y < 30) { _dragging = true; _dragFrom = e.Location; }
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The offset between the cursor and _dragFrom is the movement; for example, a down at
            // (100, 10) then a move to (130, 25) shifts the window by (30, 15).
            if (_dragging) Location = new Point(Location.X + e.X - _dragFrom.X, Location.Y + e.Y - _dragFrom.Y);
            foreach (ArtButton b in _buttons)
            {
                bool hover = b.Hit(e.Location);
                // Repaints only when a hover state actually changes, not on every move.
                if (hover != b.Hover) { b.Hover = hover; Invalidate(); }
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            _dragging = false;
            // Pressed state is cleared before OnClick runs, because Play and SAIR close the form
            // and ShowConfig blocks in a modal loop.
            ArtButton down = _down;
            _down = null;
            if (down != null)
            {
                down.Press = false;
                Invalidate();
                // A click counts only when the button comes up over the button it went down on.
                if (At(e.Location) == down) down.OnClick();
            }
            base.OnMouseUp(e);
        }
        #endregion
    }
}
