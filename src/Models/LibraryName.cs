/*
 * Names each tile library and each timeline lane in one enum, so an item's LibraryType tells where
 * it lives. Tiles of different libraries can map to the same lane.
 */
namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The libraries of tiles and the timeline lanes that an item belongs to.
    /// </summary>
    public enum LibraryName
    {
        Accessory,
        Dolls,
        Scenery,
        Image,
        Music,
        Sounds,
        Voices,
        Story,
        CustomDraw,
        CustomDrawItem,
        CustomScan,
        CustomScanItem,
        SmallDevice,
        Big_Device,
        MusicLibrary,
        UserMusicLibrary,
        VideoLibrary,
        ClipLibrary,
        PhotoLibrary,
        EffectLibrary,
        EffectCaptureVideoLibrary,
        FavouriteOverlay,
        FavouriteBorder,
        FavouriteFrame,
        FavouriteSticker,
        FavouriteText,
        FavouriteEffect,
        /// <summary>
        /// The last six members are the lanes; the first three of them hold their clips end to end.
        /// </summary>
        AnimationTimeLine,
        StoryTimeLine,
        SceneryTimeLine,
        MusicTimeLine,
        SoundsTimeLine,
        VoicesTimeLine
    }
}
