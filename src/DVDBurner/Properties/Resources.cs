using System.Drawing;

namespace DVDBurner.Properties
{
    /// <summary>
    /// The program's pictures. The art is not shipped: each one is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The registration dialog's purchase button picture: a blank, transparent 16x16 image.
        /// </summary>
        internal static Bitmap GetBitmap1()
        {
            return new Bitmap(16, 16);
        }
    }
}
