/*
 * Holds launcher settings as fifteen 16-bit words stored in Config.bin in the given directory,
 * plus two name/file lists kept in Music.txt and sound.txt. Load starts from Defaults, overlays
 * the file only when it is exactly 30 bytes, forces Words[10] to 0 or 1, then reads both lists.
 * Save writes all three files back. The typed properties are views over single entries of Words,
 * and several map a stored 1 or 2 to a 0 or 1 UI index.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DoELauncher
{
    /// <summary>Mirrors Config.bin (15 little-endian words) and Music.txt/sound.txt.</summary>
    internal sealed class GameConfig
    {
        /// <summary>
        /// Indexed by position in the file; entries 0 and 10 have no property, and Defaults leaves
        /// Words[0] and Words[10] untouched.
        /// </summary>
        public readonly ushort[] Words = new ushort[15];
        /// <summary>
        /// Each entry is a two-element array holding the display name, then the file name.
        /// </summary>
        public readonly List<string[]> Music = new List<string[]>();
        public readonly List<string[]> Sound = new List<string[]>();

        private static readonly string[] ResNames =
        {
            "640 x 480 (16)", "800 x 600 (16)", "1024 x 768 (16)", "1280 x 1024 (16)", "1600 x 1200 (16)",
            "640 x 480 (32)", "800 x 600 (32)", "1024 x 768 (32)", "1280 x 1024 (32)", "1600 x 1200 (32)"
        };

        // res = w[1]; index values 1..10 used in UI
        public int ResIndex { get { return Clamp(Words[1], 1, 10) - 1; } set { Words[1] = (ushort)(value + 1); } } // 0..9
        /// <summary>
        /// Reads 0 only when the stored word is 1 and 1 for anything else, while the setter stores
        /// value + 1, so the UI values 0 and 1 round-trip as 1 and 2.
        /// </summary>
        public int Effect { get { return Words[2] == 1 ? 0 : 1; } set { Words[2] = (ushort)(value + 1); } }
        public int VolSound { get { return Words[3]; } set { Words[3] = (ushort)value; } }
        public int VolMusic { get { return Words[4]; } set { Words[4] = (ushort)value; } }
        public int Bright { get { return Words[6]; } set { Words[6] = (ushort)value; } }
        /// <summary>
        /// Only a stored 2 reads as 1; a stored 0, 1 or any other word reads as 0.
        /// </summary>
        public int CursorImg { get { return Words[7] == 2 ? 1 : 0; } set { Words[7] = (ushort)(value + 1); } } // 0/1
        public int Demo { get { return Words[8]; } set { Words[8] = (ushort)value; } }
        public int Windowed { get { return Words[9]; } set { Words[9] = (ushort)value; } }
        public int Rotate { get { return Words[11]; } set { Words[11] = (ushort)value; } }
        public int Texture { get { return Words[12]; } set { Words[12] = (ushort)value; } }
        public int KeyChat { get { return Words[13]; } set { Words[13] = (ushort)value; } }

        private static int Clamp(int v, int lo, int hi) { return v < lo ? lo : (v > hi ? hi : v); }

        public static string[] ResolutionNames { get { return ResNames; } }

        public void Defaults()
        {
            Words[1] = 2; // 800x600x16
            Words[2] = 2;
            Words[3] = 20;
            Words[4] = 20;
            Words[5] = 0xFFFF;
            Words[6] = 49; // bright
            Words[7] = 2;
            Words[8] = 1;
            Words[9] = 1; // windowed
            Words[11] = 0;
            Words[12] = 0;
            Words[13] = 1; // key chat on
            Words[14] = 1;
        }

        public static GameConfig Load(string dir)
        {
            var cfg = new GameConfig();
            // Defaults run first so a missing, unreadable or wrongly sized file still leaves a
            // full set of values.
            cfg.Defaults();
            string p = Path.Combine(dir, "Config.bin");
            try
            {
                if (File.Exists(p))
                {
                    byte[] b = File.ReadAllBytes(p);
                    if (b.Length == 30)
                    {
                        // Little-endian: bytes 0x14, 0x00 at offsets 6 and 7 give Words[3] = 20.
                        for (int i = 0; i < 15; i++) cfg.Words[i] = (ushort)(b[i * 2] | b[i * 2 + 1] << 8);
                    }
                }
            }
            catch (IOException) { }
            // Words[10] ends as 0 or 1, and becomes 1 whenever Words[1] selects index 0 or 5 of
            // ResNames, the two 640 x 480 entries.
            if (cfg.Words[10] != 1) cfg.Words[10] = 0;
            if (cfg.Words[1] == 1 || cfg.Words[1] == 6) cfg.Words[10] = 1;

            LoadList(Path.Combine(dir, "Music.txt"), cfg.Music);
            LoadList(Path.Combine(dir, "sound.txt"), cfg.Sound);
            return cfg;
        }

        private static void LoadList(string path, List<string[]> dst)
        {
            try
            {
                if (!File.Exists(path)) return;
                foreach (string line in File.ReadAllLines(path))
                {
                    string l = line.TrimEnd();
                    if (l.Length == 0) continue;
                    // Lines use a 16-character name column: "Battle" padded to 16 characters then
                    // "battle.wav" gives name Battle and file battle.wav, while a line of 16
                    // characters or fewer uses its name as the file too.
                    string name = l.Length > 16 ? l.Substring(0, 16).Trim() : l.Trim();
                    string file = l.Length > 16 ? l.Substring(16).Trim() : "";
                    if (file.Length == 0) file = name;
                    dst.Add(new[] { name, file });
                }
            }
            catch (IOException) { }
        }

        public void Save(string dir)
        {
            byte[] b = new byte[30];
            for (int i = 0; i < 15; i++) { b[i * 2] = (byte)(Words[i] & 0xFF); b[i * 2 + 1] = (byte)(Words[i] >> 8); }
            File.WriteAllBytes(Path.Combine(dir, "Config.bin"), b);
            SaveList(Path.Combine(dir, "Music.txt"), Music);
            SaveList(Path.Combine(dir, "sound.txt"), Sound);
        }

        private static void SaveList(string path, List<string[]> items)
        {
            // Overwrites the file; the -16 pad plus a space places the file name past the
            // 16-character column that LoadList splits on, and LoadList's Trim drops that space.
            using (var w = new StreamWriter(path, false))
                foreach (string[] it in items) w.WriteLine(string.Format("{0,-16} {1}", it[0], it[1]));
        }
    }
}
