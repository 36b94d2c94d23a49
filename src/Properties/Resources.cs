using System.Drawing;

namespace VisualEditor.Properties
{
    /// <summary>
    /// The toolbar and palette images, embedded in the assembly. The art is missing: each one is a
    /// blank placeholder, a 16x16 transparent PNG.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap DeleteHS
        {
            get { return new Bitmap(typeof(Resources), "DeleteHS.png"); }
        }

        internal static Bitmap PointerHS
        {
            get { return new Bitmap(typeof(Resources), "PointerHS.png"); }
        }

        internal static Bitmap StopHS
        {
            get { return new Bitmap(typeof(Resources), "StopHS.png"); }
        }

        internal static Bitmap Web
        {
            get { return new Bitmap(typeof(Resources), "Web.png"); }
        }

        internal static Bitmap DocumentHS
        {
            get { return new Bitmap(typeof(Resources), "DocumentHS.png"); }
        }
    }
}
