/*
 * xUnit tests that drive LauncherForm with synthetic mouse events at its button centres and check
 * what each button does, along with the program entry point and the top-strip drag shared with
 * ConfigDialog. Files in the output folder are removed before and after each test. The JOGAR test
 * writes a shell script as DoE.exe and marks it executable with chmod, so it needs a host with sh
 * and chmod.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DoELauncher.Tests
{
    public class LauncherTests : IDisposable
    {
        // Centres of JOGAR, CONFIGURAÇÕES and SAIR.
        private static readonly Point Play = new Point(400, 303), Config = new Point(400, 359), Quit = new Point(400, 415);

        public LauncherTests() { Ui.Clean(); }
        public void Dispose() { Ui.Clean(); }

        [Fact]
        public void MainOpensTheLauncherAndASecondStartOnlyRaisesIt()
        {
            // Lets the X server destroy the windows that earlier tests closed.
            Application.DoEvents();
            // The launcher assembly's entry point, called by reflection as if the program had been
            // started.
            MethodInfo main = typeof(LauncherForm).Assembly.EntryPoint;
            string[] titles = null;
            bool secondWindow = false;
            Ui.OnOpen(f => f is LauncherForm, f =>
            {
                // Recorded while the first launcher's message loop is running, before the second
                // start.
                titles = Application.OpenForms.Cast<Form>().Select(o => o.Text).ToArray();
                // Ends a second window, should the second start open one, so the test cannot hang.
                using (Ui.OnOpen(g => g is LauncherForm && g != f, g => { secondWindow = true; g.Close(); }))
                    main.Invoke(null, null);
                // Closing the first launcher lets the outer Main call return.
                f.Close();
            });
            main.Invoke(null, null);
            Assert.Equal(new[] { "DoE Launcher" }, titles);
            Assert.False(secondWindow);
        }

        [Fact]
        public void JogarStartsDoEInTheLauncherFolderAndCloses()
        {
            // The script writes its working directory to ran.tmp and then renames it, so ran.txt
            // only ever appears complete.
            File.WriteAllText(Ui.PathOf("DoE.exe"), "#!/bin/sh\npwd > ran.tmp && mv ran.tmp ran.txt\n");
            Process.Start("chmod", "+x \"" + Ui.PathOf("DoE.exe") + "\"").WaitForExit();
            var form = new LauncherForm();
            form.Show();
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath(); // DoE.exe must not inherit the caller's folder
            try { Ui.Click(form, Play.X, Play.Y); }
            finally { Environment.CurrentDirectory = cwd; }
            Assert.True(form.IsDisposed);
            // The process runs on its own, so the test polls for up to 200 × 50 ms = 10 seconds.
            for (int i = 0; i < 200 && !File.Exists(Ui.PathOf("ran.txt")); i++) Thread.Sleep(50);
            // BaseDirectory ends with a separator and pwd output does not, hence the trim.
            Assert.Equal(Ui.Dir.TrimEnd('/'), File.ReadAllText(Ui.PathOf("ran.txt")).Trim());
        }

        [Fact]
        public void JogarIsInertWithoutDoE()
        {
            // Ui.Clean has removed DoE.exe, so JOGAR was disabled when the form was built.
            using (var form = new LauncherForm())
            {
                form.Show();
                Ui.Click(form, Play.X, Play.Y);
                Assert.False(form.IsDisposed);
            }
        }

        [Fact]
        public void ConfiguracoesOpensTheDialogInsideTheLauncherWithTheFolderFiles()
        {
            var b = new byte[30];
            b[2] = 8; // resolution word 8: "1024 x 768 (32)"
            File.WriteAllBytes(Ui.PathOf("Config.bin"), b);
            File.WriteAllText(Ui.PathOf("Music.txt"), "Tema            tema.ogg\n");
            using (var form = new LauncherForm())
            {
                form.Show();
                bool inside = false, res = false;
                Form owner = null;
                string[] music = null;
                Ui.OnOpen(f => f is ConfigDialog, d =>
                {
                    owner = d.Owner;
                    // Checks that the dialog's whole rectangle lies inside the launcher's.
                    inside = form.Bounds.Contains(d.Bounds);
                    res = Ui.Find<RadioButton>(d, "1024 x 768 (32)").Checked;
                    music = Ui.All<ListBox>(d).First().Items.Cast<string>().ToArray();
                    d.Close();
                });
                Ui.Click(form, Config.X, Config.Y);
                Assert.Same(form, owner);
                Assert.True(inside);
                Assert.True(res);
                Assert.Equal(new[] { "Tema|tema.ogg" }, music);
            }
        }

        [Fact]
        public void SairClosesTheLauncher()
        {
            var form = new LauncherForm();
            form.Show();
            Ui.Click(form, Quit.X, Quit.Y);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void BothWindowsDragByTheirTopStripOnly()
        {
            foreach (Form f in new Form[] { new LauncherForm(), new ConfigDialog(new GameConfig()) })
                using (f)
                {
                    f.Show();
                    Point moved = f.Location + new Size(30, 15);
                    // A down at y = 10 is inside the strip, and the move of (30, 15) moves the
                    // window by that much.
                    Ui.Mouse(f, "OnMouseDown", 100, 10); Ui.Mouse(f, "OnMouseMove", 130, 25); Ui.Mouse(f, "OnMouseUp", 130, 25);
                    Assert.Equal(moved, f.Location);
                    // A down at y = 40 is below the strip, so the window stays where it was.
                    Ui.Mouse(f, "OnMouseDown", 100, 40); Ui.Mouse(f, "OnMouseMove", 150, 80); Ui.Mouse(f, "OnMouseUp", 150, 80);
                    Assert.Equal(moved, f.Location);
                }
        }
    }
}
