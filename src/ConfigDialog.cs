/*
 * Builds a borderless, draggable settings window over a shared GameConfig object. Each option
 * group is an array of radio buttons, and the index of the checked button is the value stored in
 * the config. Three sliders and two list boxes of "menu|file" entries hold the other settings. The
 * constructor runs Build and then LoadToUi, which copies config values into the controls. Save
 * copies them back into the same GameConfig instance and writes it to the application's base
 * directory. The three mouse overrides share _dragging and _dragFrom to move the window.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;

namespace DoELauncher
{
    /// <summary>Janela Configurações - grava o estado das opções através de GameConfig.</summary>
    internal sealed class ConfigDialog : Form
    {
        /// <summary>
        /// The same instance is read by LoadToUi, overwritten by Save and reset by the INICIALIZAR
        /// button, so changes stay visible to whoever passed it in.
        /// </summary>
        private readonly GameConfig _cfg;

        public ConfigDialog(GameConfig cfg)
        {
            _cfg = cfg;
            Text = "Configuration";
            FormBorderStyle = FormBorderStyle.None;
            AutoScaleMode = AutoScaleMode.None;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(640, 452);
            BackColor = Theme.PanelBg;
            ShowInTaskbar = false;

            // Build must run first, because LoadToUi indexes the radio arrays and Build is what
            // fills them; in the other order Set would dereference null elements.
            Build();
            LoadToUi();
        }

        // ================= Construção da interface =================

        private readonly string _dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Cursor position inside the form when a drag started, in client coordinates; used
        /// together with _dragging by the mouse overrides.
        /// </summary>
        private Point _dragFrom;
        private bool _dragging;

        // estado dos grupos de opção (índice do array == valor gravado)
        private readonly RadioButton[] _res = new RadioButton[10];
        /// <summary>
        /// Each two-element array is one option group: element 0 is the first option shown and
        /// element 1 the second, matching the values 0 and 1 in the config.
        /// </summary>
        private readonly RadioButton[] _effect = new RadioButton[2];
        private readonly RadioButton[] _cursor = new RadioButton[2];
        private readonly RadioButton[] _demo = new RadioButton[2];
        private readonly RadioButton[] _mode = new RadioButton[2];
        private readonly RadioButton[] _rotate = new RadioButton[2];
        private readonly RadioButton[] _texture = new RadioButton[2];
        private readonly RadioButton[] _key = new RadioButton[2];

        private readonly Slider _volMus = new Slider();
        private readonly Slider _volSnd = new Slider();
        private readonly Slider _bright = new Slider();
        private readonly ListBox _lstMusic = new ListBox();
        private readonly ListBox _lstSound = new ListBox();

        /// <summary>
        /// The panel is added straight to the form, and its title is painted at (8,4) on every
        /// repaint, so callers place child controls at y of about 18 or more to keep it visible.
        /// </summary>
        private Panel Group(string title, int x, int y, int w, int h)
        {
            var p = new Panel { Bounds = new Rectangle(x, y, w, h), BackColor = Theme.FieldBg };
            p.Paint += (s, e) =>
            {
                var c = (Control)s;
                using (var pen = new Pen(Color.FromArgb(140, Theme.Bronze), 1f))
                    e.Graphics.DrawRectangle(pen, 0, 0, c.Width - 1, c.Height - 1);
                using (var b = new SolidBrush(Theme.Gold))
                    e.Graphics.DrawString(title, Theme.SansSm, b, 8, 4);
            };
            Controls.Add(p);
            return p;
        }

        private RadioButton Radio(Control parent, string text, int x, int y)
        {
            var rb = new RadioButton { Text = text, ForeColor = Theme.Paper, BackColor = Theme.FieldBg, Font = Theme.Sans, AutoSize = true, Location = new Point(x, y) };
            parent.Controls.Add(rb);
            return rb;
        }

        /// <summary>
        /// WinForms treats radio buttons in the same container as one exclusive group, so each pair
        /// is put in its own row panel to keep the groups independent. The ten resolution buttons
        /// share the group panel and form a single group.
        /// </summary>
        private Panel Row(Control parent, int x, int y)
        {
            var p = new Panel { Bounds = new Rectangle(x, y, 270, 20), BackColor = parent.BackColor };
            parent.Controls.Add(p);
            return p;
        }

        private Label Lab(Control parent, string text, int x, int y)
        {
            var l = new Label { Text = text, ForeColor = Theme.Paper, BackColor = Theme.FieldBg, Font = Theme.Sans, AutoSize = true, Location = new Point(x, y) };
            parent.Controls.Add(l);
            return l;
        }

        private Button Btn(string text, int x, int y, int w, Color bg)
        {
            var b = new Button { Text = text, Bounds = new Rectangle(x, y, w, 30), FlatStyle = FlatStyle.Flat, BackColor = bg, ForeColor = Theme.Paper, Font = Theme.SansBold };
            b.FlatAppearance.BorderColor = Theme.Bronze;
            Controls.Add(b);
            return b;
        }

        private void Build()
        {
            // ---------- Coluna esquerda: gráficos ----------
            var g = Group("GRÁFICOS", 12, 12, 296, 398);
            // 2 colunas x 5 linhas
            Lab(g, "RESOLUÇÃO", 10, 20);
            string[] names = GameConfig.ResolutionNames;
            // i / 5 picks the column and i % 5 the row. For example, i = 7 lands in column 1 at x
            // = 153 and row 2 at y = 84. ResolutionNames needs at least ten entries.
            for (int i = 0; i < 10; i++)
                _res[i] = Radio(g, names[i], 10 + (i / 5) * 143, 40 + (i % 5) * 22);
            Lab(g, "TEXTURA", 10, 158);
            Panel p = Row(g, 10, 176); _texture[0] = Radio(p, "Comprimida", 0, 0); _texture[1] = Radio(p, "Descomprimida", 120, 0);
            Lab(g, "EFEITO", 10, 204);
            p = Row(g, 10, 222); _effect[0] = Radio(p, "Mínimo", 0, 0); _effect[1] = Radio(p, "Máximo", 120, 0);
            Lab(g, "MODO", 10, 250);
            p = Row(g, 10, 268); _mode[0] = Radio(p, "Tela cheia", 0, 0); _mode[1] = Radio(p, "Janela", 120, 0);
            Lab(g, "DEMO", 10, 296);
            p = Row(g, 10, 314); _demo[0] = Radio(p, "Desligado", 0, 0); _demo[1] = Radio(p, "Ligado", 120, 0);
            Lab(g, "BRILHO", 10, 342);
            _bright.Bounds = new Rectangle(10, 362, 270, 22);
            g.Controls.Add(_bright);

            // ---------- Coluna direita: som / interface ----------
            var s = Group("SOM", 316, 12, 312, 250);
            Lab(s, "VOLUME DA MÚSICA", 10, 20);
            _volMus.Bounds = new Rectangle(10, 40, 290, 22);
            s.Controls.Add(_volMus);
            Lab(s, "VOLUME DOS EFEITOS", 10, 66);
            _volSnd.Bounds = new Rectangle(10, 86, 290, 22);
            s.Controls.Add(_volSnd);

            Lab(s, "TRILHAS (Music.txt)", 10, 116);
            _lstMusic.Bounds = new Rectangle(10, 136, 200, 60); StyleList(_lstMusic); s.Controls.Add(_lstMusic);
            var bm = SmallBtn(s, "Procurar...", 216, 136);
            bm.Click += (a, b) => Browse(_lstMusic);
            var rm = SmallBtn(s, "Remover", 216, 172);
            rm.Click += (a, b) => RemoveSel(_lstMusic);

            Lab(s, "EFEITOS (sound.txt)", 10, 200);
            _lstSound.Bounds = new Rectangle(10, 216, 200, 26); StyleList(_lstSound); s.Controls.Add(_lstSound);
            var bs = SmallBtn(s, "Procurar...", 216, 216);
            bs.Click += (a, b) => Browse(_lstSound);
            var rs = SmallBtn(s, "Remover", 216, 242);
            rs.Click += (a, b) => RemoveSel(_lstSound);

            var u = Group("INTERFACE", 316, 270, 312, 140);
            Lab(u, "CURSOR", 10, 18);
            p = Row(u, 10, 36); _cursor[0] = Radio(p, "Imagem", 0, 0); _cursor[1] = Radio(p, "Sistema", 100, 0);
            Lab(u, "ROTAÇÃO", 10, 58);
            p = Row(u, 10, 76); _rotate[0] = Radio(p, "Normal", 0, 0); _rotate[1] = Radio(p, "Invertida", 100, 0);
            Lab(u, "TECLAS", 10, 98);
            p = Row(u, 10, 116); _key[0] = Radio(p, "Ação", 0, 0); _key[1] = Radio(p, "Chat", 100, 0);

            // ---------- Botões ----------
            var init = Btn("INICIALIZAR", 12, 418, 150, Theme.Bronze);
            // Reset rewrites the config to its defaults and then refreshes every control from it;
            // nothing is written to disk until SALVAR.
            init.Click += (a, b) => { _cfg.Defaults(); LoadToUi(); };
            var save = Btn("SALVAR", 388, 418, 120, Color.FromArgb(141, 55, 32));
            // Save runs before Close; because Save catches write errors and only shows a warning,
            // the dialog closes even if the file could not be written.
            save.Click += (a, b) => { Save(); Close(); };
            var cancel = Btn("FECHAR", 516, 418, 112, Color.FromArgb(50, 40, 30));
            cancel.Click += (a, b) => Close();

            // botão fechar
            var x = new Label { Text = "x", ForeColor = Theme.Gold, Bounds = new Rectangle(614, 4, 20, 20), Font = new Font("Arial", 10f, FontStyle.Bold), BackColor = Theme.PanelBg, TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
            // The form has no border or title bar, so this label is the only close box in the
            // corner.
            x.Click += (a, b) => Close();
            Controls.Add(x);
        }

        private Button SmallBtn(Control p, string t, int x, int y)
        {
            var b = new Button { Text = t, Bounds = new Rectangle(x, y, 86, 28), FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(60, 45, 30), ForeColor = Theme.Paper, Font = Theme.SansSm };
            b.FlatAppearance.BorderColor = Theme.Bronze;
            p.Controls.Add(b);
            return b;
        }

        private void StyleList(ListBox l)
        {
            l.BackColor = Theme.FieldBg; l.ForeColor = Theme.Paper; l.Font = Theme.Sans; l.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Only the file name is kept, without its folder. The menu label is the name without
        /// extension, cut to 16 characters. For example, "BattleThemeExtended.mp3" becomes the item
        /// "BattleThemeExten|BattleThemeExtended.mp3". The same file can be added more than once.
        /// </summary>
        private void Browse(ListBox lb)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Áudio (*.wav;*.mp3;*.ogg)|*.wav;*.mp3;*.ogg|Todos (*.*)|*.*";
                dlg.InitialDirectory = _dir;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string file = Path.GetFileName(dlg.FileName);
                    string menu = Path.GetFileNameWithoutExtension(dlg.FileName);
                    if (menu.Length > 16) menu = menu.Substring(0, 16);
                    lb.Items.Add(menu + "|" + file);
                }
            }
        }

        private void RemoveSel(ListBox lb)
        {
            // With no selection, SelectedIndex is -1 and nothing is removed.
            if (lb.SelectedIndex >= 0) lb.Items.RemoveAt(lb.SelectedIndex);
        }

        private void Set(RadioButton[] arr, int idx)
        {
            // A stored value outside the array's range is ignored, so the group keeps whatever it
            // showed before; on the first load that means no button is checked.
            if (idx >= 0 && idx < arr.Length) arr[idx].Checked = true;
        }
        private int Get(RadioButton[] arr)
        {
            // Returns the first checked index, or 0 when none is checked, so a stored value that
            // Set had ignored is saved back as 0.
            for (int i = 0; i < arr.Length; i++) if (arr[i].Checked) return i;
            return 0;
        }

        private void LoadToUi()
        {
            Set(_res, _cfg.ResIndex);
            Set(_effect, _cfg.Effect);
            Set(_cursor, _cfg.CursorImg);
            Set(_demo, _cfg.Demo);
            Set(_mode, _cfg.Windowed);
            Set(_rotate, _cfg.Rotate);
            Set(_texture, _cfg.Texture);
            Set(_key, _cfg.KeyChat);
            // Values above 100 are capped before they reach the slider, e.g. a stored 150 shows as
            // 100.
            _volMus.Value = Math.Min(100, _cfg.VolMusic);
            _volSnd.Value = Math.Min(100, _cfg.VolSound);
            _bright.Value = Math.Min(100, _cfg.Bright);
            _lstMusic.Items.Clear(); _lstSound.Items.Clear();
            // Each entry is a two-element array joined as "menu|file", the same text format Browse
            // adds and Save splits again.
            foreach (var e in _cfg.Music) _lstMusic.Items.Add(e[0] + "|" + e[1]);
            foreach (var e in _cfg.Sound) _lstSound.Items.Add(e[0] + "|" + e[1]);
        }

        private void Save()
        {
            _cfg.ResIndex = Get(_res);
            _cfg.Effect = Get(_effect);
            _cfg.CursorImg = Get(_cursor);
            _cfg.Demo = Get(_demo);
            _cfg.Windowed = Get(_mode);
            _cfg.Rotate = Get(_rotate);
            _cfg.Texture = Get(_texture);
            _cfg.KeyChat = Get(_key);
            _cfg.VolMusic = _volMus.Value;
            _cfg.VolSound = _volSnd.Value;
            _cfg.Bright = _bright.Value;
            // Both lists are rebuilt from scratch, so entries removed in the dialog disappear from
            // the config.
            _cfg.Music.Clear(); _cfg.Sound.Clear();
            foreach (object o in _lstMusic.Items)
            {
                // An item without '|' yields one part, which is then used as both the menu label
                // and the file name.
                string[] parts = o.ToString().Split('|');
                _cfg.Music.Add(new[] { parts[0], parts.Length > 1 ? parts[1] : parts[0] });
            }
            foreach (object o in _lstSound.Items)
            {
                string[] parts = o.ToString().Split('|');
                _cfg.Sound.Add(new[] { parts[0], parts.Length > 1 ? parts[1] : parts[0] });
            }
            // By this point the in-memory config already holds the new values even if writing the
            // file fails; the error is shown as a warning and not rethrown.
            try { _cfg.Save(_dir); }
            catch (Exception ex) { MessageBox.Show(this, "Não foi possível gravar Config.bin: " + ex.Message, "DoE Launcher", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        #region Drawing / movement
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            // The 2-pixel pen is inset by one pixel so the whole border stays inside the client
            // area.
            using (var pen = new Pen(Theme.Bronze, 2f)) e.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
            using (var br = new SolidBrush(Theme.GoldBright))
            {
                StringFormat sf = Theme.Center;
                e.Graphics.DrawString("C O N F I G U R A Ç Õ E S", Theme.SansSm, br, new RectangleF(0, 6, Width, 14), sf);
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only a left-click in the top 30 pixels starts a drag. Clicks on child controls go to
            // those controls, not to the form.
            if (e.Button == MouseButtons.Left && e.Y < 30) { _dragging = true; _dragFrom = e.Location; }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The window moves by the distance between the cursor and the grab point, e.g. a
            // cursor 5 pixels right of _dragFrom moves the form 5 pixels right. After the move the
            // cursor is back over the grab point.
            if (_dragging) Location = new Point(Location.X + e.X - _dragFrom.X, Location.Y + e.Y - _dragFrom.Y);
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e) { _dragging = false; base.OnMouseUp(e); }
        #endregion
    }
}
