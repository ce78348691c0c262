namespace Elnolin.Plugins.Sync.ViewModels
{
    /// <summary>
    /// Type of the wizard view
    /// </summary>    
    public enum SetupView
    {
        /// <summary>
        /// Sign in
        /// </summary>
        UserLogOn,

        /// <summary>
        /// Update basic information of existing user
        /// </summary>
        UserBasicInfo,

        /// <summary>
        /// Create new user
        /// </summary>
        UserRegister,

        /// <summary>
        /// Sign in (after sign up or sign in)
        /// </summary>
        LogOn
    }
}
