/*
 * xUnit tests that open ConfigDialog on the files in the test output folder and drive its radio
 * buttons, sliders, list and buttons through the Ui helpers. They then check both the dialog's
 * state and what it leaves on disk. Each test starts and ends with Ui.Clean, so files written by
 * one test never reach another. Dialogs are shown non-modally so the test thread keeps control.
 * Any window the dialog opens modally, such as the warning box or the file picker, is handled by a
 * timer set up with Ui.OnOpen before the click that opens it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DoELauncher.Tests
{
    public class ConfigDialogTests : IDisposable
    {
        public ConfigDialogTests() { Ui.Clean(); }
        public void Dispose() { Ui.Clean(); }

        private static ConfigDialog Open()
        {
            // Reads whatever Config.bin and list files the test placed in Ui.Dir beforehand.
            var dlg = new ConfigDialog(GameConfig.Load(Ui.Dir));
            // Show returns at once, unlike ShowDialog, so the test can keep clicking.
            dlg.Show();
            return dlg;
        }

        private static void Choose(Control dlg, params string[] options)
        {
            // Each label must match one radio button's text exactly; otherwise First throws and
            // the test fails.
            foreach (string o in options) Ui.Find<RadioButton>(dlg, o).Checked = true;
        }

        [Fact]
        public void SalvarWritesTheChosenOptionsAndCloses()
        {
            ConfigDialog dlg = Open();
            Choose(dlg, "1024 x 768 (32)", "Descomprimida", "Mínimo", "Tela cheia", "Desligado", "Imagem", "Invertida", "Ação");
            // Ui.All walks the control tree depth first, so these indices follow the order in
            // which the dialog adds its sliders.
            Slider[] sliders = Ui.All<Slider>(dlg).ToArray(); // brilho, música, efeitos
            // Pressing far past the right end and at the left edge sets the first two sliders to
            // the ends of their range.
            Ui.Mouse(sliders[0], "OnMouseDown", 1000, 5);
            Ui.Mouse(sliders[1], "OnMouseDown", 0, 5);
            Ui.Find<Button>(dlg, "SALVAR").PerformClick();
            Assert.True(dlg.IsDisposed);
            // Fifteen words make exactly the 30 bytes that Load accepts; Ui.Words reads each pair
            // with the low byte first.
            Assert.Equal(new ushort[] { 0, 8, 1, 20, 0, 0xFFFF, 100, 1, 0, 0, 0, 1, 1, 0, 1 }, Ui.Words(File.ReadAllBytes(Ui.PathOf("Config.bin"))));
            Assert.True(File.Exists(Ui.PathOf("Music.txt")) && File.Exists(Ui.PathOf("sound.txt")));
        }

        [Fact]
        public void AFailedWriteWarnsAndStillCloses()
        {
            // A directory at the path of Config.bin makes writing that file fail.
            Directory.CreateDirectory(Ui.PathOf("Config.bin"));
            ConfigDialog dlg = Open();
            string caption = null;
            // Set up before the click, because the warning is modal and PerformClick returns only
            // after the timer closes it.
            Ui.OnOpen(f => f != dlg, f => { caption = f.Text; f.Close(); });
            Ui.Find<Button>(dlg, "SALVAR").PerformClick();
            Assert.Equal("DoE Launcher", caption);
            Assert.True(dlg.IsDisposed);
        }

        [Fact]
        public void ProcurarAddsThePickedFileAndRemoverDropsTheSelection()
        {
            // An empty file is enough, since only its name is used.
            File.WriteAllText(Ui.PathOf("BattleThemeExtended.ogg"), "");
            using (ConfigDialog dlg = Open())
            {
                ListBox music = Ui.All<ListBox>(dlg).First();
                Ui.OnOpen(f => f != dlg, f =>
                {
                    // The only combo box that takes typed text gets the full path, and Open
                    // confirms the choice.
                    Ui.All<ComboBox>(f).First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = Ui.PathOf("BattleThemeExtended.ogg");
                    Ui.Find<Button>(f, "Open").PerformClick();
                });
                Ui.Find<Button>(dlg, "Procurar...").PerformClick();
                // The shown title is the file name cut to 16 characters: BattleThemeExtended
                // becomes BattleThemeExten, then a bar and the full file name.
                Assert.Equal(new[] { "BattleThemeExten|BattleThemeExtended.ogg" }, music.Items.Cast<string>());
                // With nothing selected Remover does nothing.
                Ui.Find<Button>(dlg, "Remover").PerformClick();
                Assert.Single(music.Items);
                music.SelectedIndex = 0;
                Ui.Find<Button>(dlg, "Remover").PerformClick();
                Assert.Empty(music.Items);
            }
        }

        [Fact]
        public void InicializarRestoresTheDefaultsWithoutWriting()
        {
            // Non-default bytes, to show that INICIALIZAR changes only the controls.
            var b = new byte[30];
            b[2] = 8;
            b[12] = 90; // brilho
            File.WriteAllBytes(Ui.PathOf("Config.bin"), b);
            using (ConfigDialog dlg = Open())
            {
                Ui.Find<Button>(dlg, "INICIALIZAR").PerformClick();
                Assert.True(Ui.Find<RadioButton>(dlg, "800 x 600 (16)").Checked);
                Assert.False(Ui.Find<RadioButton>(dlg, "1024 x 768 (32)").Checked);
                Assert.Equal(49, Ui.All<Slider>(dlg).First().Value);
            }
            // The file is byte for byte unchanged, so restoring the defaults writes nothing.
            Assert.Equal(b, File.ReadAllBytes(Ui.PathOf("Config.bin")));
        }

        [Fact]
        public void FecharAndTheXCloseWithoutWriting()
        {
            ConfigDialog dlg = Open();
            Choose(dlg, "Tela cheia");
            Ui.Find<Button>(dlg, "FECHAR").PerformClick();
            Assert.True(dlg.IsDisposed);
            dlg = Open();
            // A Label has no PerformClick, so its protected OnClick is called through reflection.
            Ui.Raise(Ui.Find<Label>(dlg, "x"), "OnClick", EventArgs.Empty);
            Assert.True(dlg.IsDisposed);
            // Tela cheia had been chosen, yet neither way of closing wrote the file.
            Assert.False(File.Exists(Ui.PathOf("Config.bin")));
        }

        [Fact]
        public void SliderClampsTheMouseToItsTrack()
        {
            using (var s = new Slider { Width = 216 })
            {
                // The middle of a 216-pixel track gives 50, and a point left of the track clamps
                // to 0.
                Ui.Mouse(s, "OnMouseDown", 108, 5);
                Assert.Equal(50, s.Value);
                Ui.Mouse(s, "OnMouseMove", -40, 5);
                Assert.Equal(0, s.Value);
                Ui.Mouse(s, "OnMouseUp", -40, 5);
                Ui.Mouse(s, "OnMouseMove", 400, 5);
                Assert.Equal(0, s.Value); // no drag after the button comes up
            }
        }
    }
}
