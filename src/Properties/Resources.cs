// Stands where Visual Studio's generated Resources.Designer.cs would: the art is missing, so every
// image is the one blank placeholder in Resources\blank.png, and timer_sound is a short silent WAV.
using System.Drawing;
using System.IO;
using System.Resources;

namespace privavik.Properties
{
    /// <summary>
    /// Gives the rest of the program named access to the embedded images and the timer sound. Each
    /// image name resolves through the private blank getter, so any caller gets the same picture
    /// whichever name it reads, and adding a name needs only a new getter, not a new resource
    /// entry.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Created on first use and then kept for the life of the process; the one manager is
        /// shared by every property below.
        /// </summary>
        static ResourceManager resourceMan;

        /// <summary>
        /// Builds the manager lazily for the base name privavik.Properties.Resources in this
        /// assembly. That name has to match the embedded .resources name, or the GetObject and
        /// GetStream calls below fail with MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("privavik.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Private, so callers reach this image only through the named properties below. If the
        /// "blank" entry is missing, GetObject gives null and the cast lets it through. If the
        /// entry is not a Bitmap, the cast throws InvalidCastException at the first read.
        /// </summary>
        static Bitmap blank { get { return (Bitmap)ResourceManager.GetObject("blank"); } }

        /// <summary>
        /// Unlike the images, this hands back a stream rather than a Bitmap. GetStream returns null
        /// when there is no timer_sound entry, so the failure shows up in the caller that plays it,
        /// not here.
        /// </summary>
        internal static UnmanagedMemoryStream timer_sound { get { return ResourceManager.GetStream("timer_sound"); } }

        /// <summary>
        /// From here to the end, every image property returns blank, which makes the values of
        /// these properties indistinguishable from one another. The names stay as the calling code
        /// spells them.
        /// </summary>
        internal static Bitmap Dendy { get { return blank; } }
        internal static Bitmap Hudson { get { return blank; } }
        internal static Bitmap Konami { get { return blank; } }
        internal static Bitmap LucasArts { get { return blank; } }
        internal static Bitmap Nancy { get { return blank; } }
        internal static Bitmap PepeHands { get { return blank; } }
        internal static Bitmap Rare_ltd { get { return blank; } }
        internal static Bitmap Steam { get { return blank; } }
        internal static Bitmap Th04Elly { get { return blank; } }
        /// <summary>
        /// Starts with an underscore because a C# identifier can't begin with a digit.
        /// </summary>
        internal static Bitmap _2007 { get { return blank; } }
        internal static Bitmap amg { get { return blank; } }
        internal static Bitmap ayaya { get { return blank; } }
        internal static Bitmap brow_saturn_60px { get { return blank; } }
        internal static Bitmap c64 { get { return blank; } }
        internal static Bitmap calc { get { return blank; } }
        internal static Bitmap capcom { get { return blank; } }
        internal static Bitmap castlevania { get { return blank; } }
        internal static Bitmap cat { get { return blank; } }
        internal static Bitmap clone { get { return blank; } }
        internal static Bitmap comics { get { return blank; } }
        internal static Bitmap copyright_link { get { return blank; } }
        internal static Bitmap dc { get { return blank; } }
        internal static Bitmap disney_castle { get { return blank; } }
        internal static Bitmap dos { get { return blank; } }
        internal static Bitmap ds { get { return blank; } }
        internal static Bitmap emupara_icon { get { return blank; } }
        internal static Bitmap emupara_icon_dark { get { return blank; } }
        internal static Bitmap gba { get { return blank; } }
        internal static Bitmap gbc { get { return blank; } }
        internal static Bitmap gc { get { return blank; } }
        internal static Bitmap gg { get { return blank; } }
        internal static Bitmap golden_cart { get { return blank; } }
        internal static Bitmap goty { get { return blank; } }
        internal static Bitmap hltb_icon { get { return blank; } }
        internal static Bitmap hltb_icon_dark { get { return blank; } }
        internal static Bitmap java { get { return blank; } }
        internal static Bitmap mario { get { return blank; } }
        internal static Bitmap megaman { get { return blank; } }
        internal static Bitmap metalslug_soldier { get { return blank; } }
        internal static Bitmap movies { get { return blank; } }
        internal static Bitmap msx { get { return blank; } }
        internal static Bitmap n3ds { get { return blank; } }
        internal static Bitmap n64 { get { return blank; } }
        internal static Bitmap namco { get { return blank; } }
        internal static Bitmap nes { get { return blank; } }
        internal static Bitmap ngo { get { return blank; } }
        internal static Bitmap ngp { get { return blank; } }
        internal static Bitmap nintendo { get { return blank; } }
        internal static Bitmap norrifen_bg { get { return blank; } }
        internal static Bitmap norrifen_bg_line { get { return blank; } }
        internal static Bitmap nvb { get { return blank; } }
        internal static Bitmap open_specbuttons { get { return blank; } }
        internal static Bitmap pc { get { return blank; } }
        internal static Bitmap peka { get { return blank; } }
        internal static Bitmap ps { get { return blank; } }
        internal static Bitmap ps2 { get { return blank; } }
        internal static Bitmap psp { get { return blank; } }
        internal static Bitmap psx { get { return blank; } }
        internal static Bitmap rggland { get { return blank; } }
        internal static Bitmap settings { get { return blank; } }
        internal static Bitmap smd { get { return blank; } }
        internal static Bitmap sms { get { return blank; } }
        internal static Bitmap sms_gg { get { return blank; } }
        internal static Bitmap snes { get { return blank; } }
        internal static Bitmap sonic { get { return blank; } }
        internal static Bitmap sound { get { return blank; } }
        internal static Bitmap ss { get { return blank; } }
        internal static Bitmap taiko { get { return blank; } }
        internal static Bitmap tg16 { get { return blank; } }
        internal static Bitmap top_icon { get { return blank; } }
        internal static Bitmap trgg_drop { get { return blank; } }
        internal static Bitmap wheel { get { return blank; } }
        internal static Bitmap wii { get { return blank; } }
        internal static Bitmap ws { get { return blank; } }
        internal static Bitmap x { get { return blank; } }
        internal static Bitmap xbox_orig { get { return blank; } }
        internal static Bitmap yt_icon { get { return blank; } }
        internal static Bitmap yt_icon_dark { get { return blank; } }
        internal static Bitmap zombie { get { return blank; } }
        internal static Bitmap zx { get { return blank; } }
    }
}
