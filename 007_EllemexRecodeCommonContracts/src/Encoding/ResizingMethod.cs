/*
 * Lists image scaling methods, each tagged with a localizable description key, with Unknown as the
 * zero default.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum ResizingMethod
    {
        [LocalizableDescription("idsUnknown")]
        Unknown = 0,

        /// <summary>
        /// Later members take implicit values counting up from zero, so Bilinear is 1 and
        /// Superresolution is 7; inserting a member shifts every later value.
        /// </summary>
        [LocalizableDescription("idsBilinear")]
        Bilinear,

        [LocalizableDescription("idsBicubic")]
        Bicubic,

        [LocalizableDescription("idsLanczos")]
        Lanczos,

        [LocalizableDescription("idsSimpleBilinear")]
        SimpleBilinear,

        [LocalizableDescription("idsSimpleBicubic")]
        SimpleBicubic,

        [LocalizableDescription("idsSimpleLanczos")]
        SimpleLanczos,

        [LocalizableDescription("idsSuperresolution")]
        Superresolution,
    }
}
