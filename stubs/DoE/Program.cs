// Stand-in for the game client DoE.exe, a host program that is not part of this project: it only
// shows that the launcher started it and what it was handed, then ends.
using System;
using System.IO;

internal static class Program
{
    private static void Main()
    {
        string dir = Environment.CurrentDirectory;
        Console.WriteLine("DoE.exe (stand-in) started in " + dir);
        string path = Path.Combine(dir, "Config.bin");
        if (!File.Exists(path)) { Console.WriteLine("Config.bin: none"); return; }
        byte[] b = File.ReadAllBytes(path);
        var words = new string[b.Length / 2];
        for (int i = 0; i < words.Length; i++) words[i] = (b[i * 2] | b[i * 2 + 1] << 8).ToString();
        Console.WriteLine("Config.bin: " + string.Join(" ", words));
    }
}
