namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Not COM-visible, unlike the other enums; selection relies on position, so the unused members
    /// must keep their place.
    /// </summary>
    public enum ThumbnailProviderType
    {
        /// <summary>
        /// Dies enum-Eintrag steht für den ALT-THP-Provider, wird aber nicht mehr benutzt.
        /// Mir fällt auf Anhieb kein Grund ein warum VIMPlayer auf Explorer-Lösung geändert werden sollte.
        /// </summary>
        Provider2011,

        /// <summary>
        /// ALT-THP mit neuem SG4E-IStream-Provider. Entspricht 100% alter Funktionalität (von 2011). Innere
        /// Struktur ist aber geändert, um die Entwicklung zu erleichtern.
        /// </summary>
        StreamProvider2011Wrapper,
        
        /// <summary>
        /// Neuer Thumbnail-Provider, schreibt aber ebenso in die komprimierte ALT-THP-Datenbank.
        /// </summary>
        StreamProviderOnProvider2011,

        // die folgenden Provider werden nicht mehr benutzt, sind übrig geblieben von Versuchen
        // STA-Probleme in VIMPlayer zu umgehen.

        ///<summary>
        ///Dummy Thumbnail Provider
        ///</summary>
        DummyThumbnailProvider1,

        /// <summary>
        /// Dummy Thumbnail Provider
        /// </summary>
        DummyThumbnailProvider2,

        /// <summary>
        /// Dummy Thumbnail Provider
        /// </summary>
        DummyThumbnailProvider3,

        /// <summary>
        /// Dummy Thumbnail Provider
        /// </summary>
        DummyThumbnailProvider4,

        /// <summary>
        /// Dummy Thumbnail Provider
        /// </summary>
        DummyThumbnailProvider5,

        /// <summary>
        /// Dummy Thumbnail Provider
        /// </summary>
        DummyThumbnailProvider6,

        /// <summary>
        /// Dummy Thumbnail Provider
        /// </summary>
        StreamProvider1
    }
}
