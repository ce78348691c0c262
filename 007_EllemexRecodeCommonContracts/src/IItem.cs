using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Common part of any media unit.
    /// </summary>
    public interface IItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Item name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Next item in row.
        /// </summary>
        /// In DVD structure that can be Title, Menu etc...
        IItem Next { get; }

        /// <summary>
        /// Parent item.
        /// </summary>
        /// In DVD structure that [i]can[/i] be DVD source for Title.
        IItem Parent { get; }

        /// <summary>
        /// Prevoious item in row.
        /// </summary>
        IItem Previous { get; }

        /// <summary>
        /// First child item.
        /// </summary>
        IItem FirstChild { get; }

        /// <summary>
        /// Index of the item within its parent.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// Whether single item name can be changed by user.
        /// </summary>
        bool CanSetName { get; }

        /// <summary>
        /// Whether single item is enabled for dump.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Whether single item can be disabled for dump.
        /// </summary>
        bool CanBeDisabled { get; }

        /// <summary>
        /// Enable or disable all units
        /// </summary>
        void EnableAll(bool bEnable);

		/// <summary>
		/// Whether the item is a root item
		/// </summary>
		bool IsRoot { get; }

        #region MSP stuff
		/// <summary>
		/// Unique Identifier
		/// </summary>
		String UniqueId { get; }

		/// <summary>
		/// Children
		/// </summary>
		IEnumerable<IItem> Children { get; }
		#endregion
    }

}
