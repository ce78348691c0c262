namespace Ellemex.Framework.UXLibrary.Skins {

    /// <summary>
    /// Describes a skin; Name identifies it, while UserFriendlyName is for display.
    /// </summary>
    public interface ISkinInfo {
		/// <summary>
		/// Gets the name of the skin.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; }

		/// <summary>
		/// Gets the user friendly name of the skin.
		/// </summary>
		string UserFriendlyName { get; }

		/// <summary>
		/// Determines whether this skin info equals the other skin info.
		/// </summary>
		/// <param name="other">The other skin info.</param>
		bool Equals (ISkinInfo other);

		/// <summary>
		/// Gets a value indicating whether this instance is high contrast.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is high contrast; otherwise, <c>false</c>.
		/// </value>
		bool IsHighContrast { get; }
	}
}
