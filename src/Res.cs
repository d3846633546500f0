/*
 * Loads an embedded image by manifest resource name and returns a copy, so the result stays usable
 * after the resource stream is disposed.
 */
using System.Drawing;
using System.Reflection;

namespace DoELauncher
{
    internal static class Res
    {
        private static readonly Assembly Asm = Assembly.GetExecutingAssembly();

        public static Bitmap Img(string name)
        {
            using (var s = Asm.GetManifestResourceStream(name))
            using (var bmp = new Bitmap(s))
                return new Bitmap(bmp);
        }
    }
}
