/*
 * String constants equal to the Description strings on PlayerRenderingMode, one for each member
 * except Undefined, giving the rendering mode in text form.
 */
namespace Ellemex.Recode.Helper
{
    public static class RenderingModeType
    {
        /// <summary>
        /// The constant is named in full, but its key shortens the suffix to FreeAr, as on
        /// PlayerRenderingMode.SourceSizeFlexibleFreeAspectRatio.
        /// </summary>
        public const string SourceSizeFlexibleFreeAspectRatio = "NMPC.RenderingMode.SourceSizeFlexibleFreeAr..{4BDD8DFD-EA33-4320-B3CA-A7045093F887}";
        public const string StretchFree = "NMPC.RenderingMode.StretchFreeAr..{41BE1B72-984D-4082-96F8-B9E5FA0D336A}";
        public const string StretchNonlinear = "NMPC.RenderingMode.StretchNonlinear..{DC9A548B-DBF6-4303-9E63-722951A2DEE2}";
        public const string Free = "NMPC.RenderingMode.Free..{D43F5B11-8F6F-4bd5-B67F-947594732211}";
        public const string SourceSize = "NMPC.RenderingMode.SourceSize..{9687460E-5820-41DB-9251-28205B47D191}";
        public const string SourceSizeFlexible = "NMPC.RenderingMode.SourceSizeFlexible..{484970C7-9736-49B6-95CC-AEEC093D9164}";
        public const string Stretch = "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}";
        public const string StretchAuto = "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}";
    }
}
