using System;

namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Event handler for logging.
    /// </summary>
    public delegate void EventHandlerLogging(object sender, EventArgsLogging args);

    /// <summary>
    /// Event handler for progress state change.
    /// </summary>
    public delegate void EventHandlerProgressState(
        object sender,
        EventArgsProgressState args);

    /// <summary>
    /// Event handler for progress change.
    /// </summary>
    public delegate void EventHandlerProgress(
        object sender,
        EventArgsProgress args);

    /// <summary>
    /// Event handler for previews.
    /// </summary>
    public delegate void PreviewDelegate(object sender, PreviewArgs args);

    /// <summary>
    /// Event handler for refreshing page when user mounts/unmounts a DVD/BluRay
    /// </summary>
    public delegate void RefreshPage(object sender, EventArgs args);

    /// <summary>
    /// Event handler for moving focus to save buton when user mounts/unmounts a DVD/BluRay
    /// </summary>
    public delegate void MoveFocusToDefaultButton(object sender, EventArgs args);

    /// <summary>
    /// Event handler for expanding of advanced options. Send by profile manager when user activates the advanced option.
    /// </summary>
    public delegate void ExpandAdvancedQualitySettings(object sender, EventArgs args);
}
