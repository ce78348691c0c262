/*
 * Names output frame sizes; each preset packs its dimensions as width times 10000 plus height,
 * matching its description text.
 */
using System.ComponentModel;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum Resolution
    {
        [LocalizableDescription("idsUnknown")]
        Unknown = -1,

        /// <summary>
        /// KeepOriginal (0) and Custom (1) sit below every packed size, and Unknown is -1.
        /// </summary>
        [LocalizableDescription("idsKeepOriginal")]
        KeepOriginal = 0,

        [LocalizableDescription("idsCustom")]
        Custom,

        /// <summary>
        /// Example: 176 x 144 packs to 176 * 10000 + 144 = 1760144; integer division by 10000
        /// recovers the width, and the remainder recovers the height.
        /// </summary>
        [Description("176 x 144")]
        Res_176x144 = 1760144,

        [Description("320 x 240")]
        QVGA = 3200240,

        [Description("379 x 240")]
        Res_379x240 = 3790240,

        [Description("480 x 272")]
        Res_480x272 = 4800272,

        [Description("480 x 320")]
        HVGA = 4800320,

        [Description("640 x 480")]
        VGA = 6400480,

        [Description("720 x 480 (NTSC)")]
        Res_720x480 = 7200480,

        [Description("720 x 576 (PAL)")]
        PAL = 7200576,

        [Description("800 x 480")]
        WVGA = 8000480,

        [Description("960 x 544")]
        Res_960x544 = 9600544,

        [Description("960 x 640")]
        Res_960x640 = 9600640,

        [Description("1024 x 600")]
        Res_1024x600 = 10240600,

        [Description("1024 x 768")]
        XGA = 10240768,

        [Description("1280 x 720")]
        HD_720p = 12800720,

        [Description("1280 x 768")]
        WXGA = 12800768,

        [Description("1280 x 800")]
        Res_1280x800 = 12800800,

        [Description("1152 x 864")]
        XGAPlus = 11520864,

        /// <summary>
        /// 1440 x 1080 packs to 14401080; a four-digit height still fits the four low decimal
        /// digits.
        /// </summary>
        [Description("1440 x 1080")]
        Res_1440x1080 = 14401080,

        [Description("1920 x 1080")]
        HDTV = 19201080,
    }
}
