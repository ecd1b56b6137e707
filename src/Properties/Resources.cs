using System.Drawing;

namespace GeneralSources.Properties
{
    /// <summary>
    /// The images the controls use, each a PNG embedded in the assembly beside this file. The
    /// original art is not part of the sources: the PNGs are plain placeholders (each LED a flat
    /// fill of its colour, grey when off; plus and minus a plain sign).
    /// </summary>
    internal class Resources
    {
        internal static Bitmap ledOff { get { return new Bitmap(typeof(Resources), "ledOff.png"); } }
        internal static Bitmap ledBlue { get { return new Bitmap(typeof(Resources), "ledBlue.png"); } }
        internal static Bitmap ledGreen { get { return new Bitmap(typeof(Resources), "ledGreen.png"); } }
        internal static Bitmap ledRed { get { return new Bitmap(typeof(Resources), "ledRed.png"); } }
        internal static Bitmap ledYellow { get { return new Bitmap(typeof(Resources), "ledYellow.png"); } }
        internal static Bitmap plus { get { return new Bitmap(typeof(Resources), "plus.png"); } }
        internal static Bitmap minus { get { return new Bitmap(typeof(Resources), "minus.png"); } }
    }
}
