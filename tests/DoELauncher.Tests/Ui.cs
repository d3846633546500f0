/*
 * Test helpers that find the output folder, delete the files tests create, call protected Control
 * handlers through reflection, search control trees, act on modal windows from a WinForms timer,
 * and turn bytes into 16-bit words.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DoELauncher.Tests
{
    /// <summary>Drives the windows as a user would, in the launcher's folder (the test output).</summary>
    internal static class Ui
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        public static string PathOf(string file) { return Path.Combine(Dir, file); }

        public static void Clean()
        {
            foreach (string f in new[] { "Config.bin", "Music.txt", "sound.txt", "DoE.exe", "ran.txt", "BattleThemeExtended.ogg" })
            {
                // Directory.Delete is not recursive, which is enough for the empty directory that
                // AFailedWriteWarnsAndStillCloses creates; File.Delete does nothing when the file
                // is missing.
                if (Directory.Exists(PathOf(f))) Directory.Delete(PathOf(f));
                else File.Delete(PathOf(f));
            }
        }

        public static void Raise(Control c, string handler, EventArgs e)
        {
            // The handler is looked up on Control, but Invoke dispatches virtually, so a form's or
            // slider's override is the code that runs.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        public static void Mouse(Control c, string handler, int x, int y)
        {
            // Always the left button with one click and no wheel movement, matching what the
            // overrides check.
            Raise(c, handler, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Down and up at the same point, which LauncherForm counts as a click.
        /// </summary>
        public static void Click(Control c, int x, int y) { Mouse(c, "OnMouseDown", x, y); Mouse(c, "OnMouseUp", x, y); }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            // Lazy depth-first walk: each control is yielded before its children.
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T k in All<T>(c)) yield return k;
            }
        }

        /// <summary>
        /// First throws when no control has that text.
        /// </summary>
        public static T Find<T>(Control root, string text) where T : Control { return All<T>(root).First(c => c.Text == text); }

        /// <summary>Runs act once a form that pick accepts is open: for modal windows. Dispose stops the wait.</summary>
        public static Timer OnOpen(Func<Form, bool> pick, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, and it also ticks inside the message loop
            // of a modal window, which is what lets act reach it.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(pick);
                if (f == null) return;
                // Disposed before act, so act can open a modal loop without this tick firing
                // again.
                t.Dispose();
                act(f);
            };
            t.Start();
            return t;
        }

        public static ushort[] Words(byte[] b)
        {
            // Low byte first; an odd trailing byte is ignored.
            return Enumerable.Range(0, b.Length / 2).Select(i => (ushort)(b[i * 2] | b[i * 2 + 1] << 8)).ToArray();
        }
    }
}
