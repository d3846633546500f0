using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DoELauncher
{
    internal static class Program
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindWindow(string cls, string wnd);
        [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr h);
        [DllImport("user32.dll")] private static extern bool SetProcessDPIAware();

        [STAThread]
        private static void Main()
        {
            // Must run before any window is created to take effect for this process.
            SetProcessDPIAware(); // evita que o DWM estique/borre o desenho em monitores com escala acima de 100%
            // Se o launcher já estiver aberto, apenas traz ele para a frente.
            IntPtr existing = FindWindow(null, "DoE Launcher");
            if (existing != IntPtr.Zero) { SetForegroundWindow(existing); return; }

            Application.EnableVisualStyles();
            Application.Run(new LauncherForm());
        }
    }
}
