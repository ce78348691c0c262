/*
 * Video renderer choices whose Description attributes repeat the VideoRenderer string constants;
 * Default is value 0 and Undefined, which has no Description, is last at value 8.
 */
using System.ComponentModel;

namespace Ellemex.Recode.Helper
{
    // This order MUST be the same as the order in the Options dialog
    public enum PlayerVideoRenderer
    {
        [Description("NMPC.Settings.Value.Selected.Renderer.Default..{F19081A0-9AE0-482F-ADB3-D2243EE64A66}")]
        Default,
        [Description("NMPC.Settings.Value.Selected.Renderer.Enhanced.Video.Renderer..{84C50BA1-E121-4688-8F54-B0EDCF6893D0}")]
        EnhancedVideo,
        /// <summary>
        /// VMR7, VMR7MixingMode and VMR7NormalMode share one description string, so that text alone
        /// cannot tell the three apart.
        /// </summary>
        [Description("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.7..{C4BD9401-FF75-4592-AEF4-2EC3818FF5EC}")]
        VMR7,
        [Description("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.7..{C4BD9401-FF75-4592-AEF4-2EC3818FF5EC}")]
        VMR7MixingMode,
        [Description("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.7..{C4BD9401-FF75-4592-AEF4-2EC3818FF5EC}")]
        VMR7NormalMode,
        /// <summary>
        /// The three VMR9 members likewise share one description string.
        /// </summary>
        [Description("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.9..{5498CF23-2B1A-4399-A3EF-BA3DE0F112EE}")]
        VMR9,
        [Description("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.9..{5498CF23-2B1A-4399-A3EF-BA3DE0F112EE}")]
        VMR9MixingMode,
        [Description("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.9..{5498CF23-2B1A-4399-A3EF-BA3DE0F112EE}")]
        VMR9NormalMode,

        Undefined
    }
}
