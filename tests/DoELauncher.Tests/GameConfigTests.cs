/*
 * Tests for how GameConfig reads and writes Config.bin and Music.txt, run in the test output
 * folder and cleaned before and after each test. They fix which files Load accepts, how stored
 * words become settings, and the fixed-column text layout of the lists.
 */
using System;
using System.IO;
using Xunit;

namespace DoELauncher.Tests
{
    public class GameConfigTests : IDisposable
    {
        public GameConfigTests() { Ui.Clean(); }
        public void Dispose() { Ui.Clean(); }

        [Fact]
        public void LoadReadsOnlyA30ByteConfigBin()
        {
            var b = new byte[30];
            b[2] = 6;                 // resolution word 6: 640 x 480 (32)
            b[8] = 0x20; b[9] = 0x03; // música = 800, low byte first
            File.WriteAllBytes(Ui.PathOf("Config.bin"), b);
            GameConfig c = GameConfig.Load(Ui.Dir);
            Assert.Equal(5, c.ResIndex);
            Assert.Equal(800, c.VolMusic);
            Assert.Equal(1, c.Words[10]); // forced on by the 640 x 480 resolution

            b[2] = 3; b[20] = 5;
            File.WriteAllBytes(Ui.PathOf("Config.bin"), b);
            Assert.Equal(0, GameConfig.Load(Ui.Dir).Words[10]); // any value but 1 reads as 0

            // At 29 bytes, one short of 30, the file is ignored and every word keeps its default.
            File.WriteAllBytes(Ui.PathOf("Config.bin"), new byte[29]);
            var defaults = new GameConfig();
            defaults.Defaults();
            Assert.Equal(defaults.Words, GameConfig.Load(Ui.Dir).Words);
        }

        [Fact]
        public void ListsSplitAt16ColumnsAndSaveBackInTheSameForm()
        {
            // The blank line is dropped, and a line with nothing after the name uses the name as
            // the file too.
            File.WriteAllLines(Ui.PathOf("Music.txt"), new[] { "Tema Principal  tema.ogg", "", "curto  " });
            GameConfig c = GameConfig.Load(Ui.Dir);
            Assert.Equal(new[] { new[] { "Tema Principal", "tema.ogg" }, new[] { "curto", "curto" } }, c.Music);
            Assert.Empty(c.Sound);

            c.Save(Ui.Dir);
            // Save pads each name to 16 columns plus one space: the 14-character Tema Principal
            // gets 3 spaces, and curto gets 12.
            Assert.Equal(new[] { "Tema Principal   tema.ogg", "curto            curto" }, File.ReadAllLines(Ui.PathOf("Music.txt")));
            Assert.Equal(c.Music, GameConfig.Load(Ui.Dir).Music);
        }
    }
}
