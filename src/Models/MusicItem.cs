namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A tile of a music library; some music ships with the program and may not be deleted.
    /// </summary>
    public class MusicItem : LibraryItem
    {
        public MusicItem(LibraryName libraryType, string name, bool isRemovable)
            : base(libraryType, name)
        {
            IsRemovable = isRemovable;
        }

        /// <summary>
        /// False for music that the trash button must refuse.
        /// </summary>
        public bool IsRemovable { get; private set; }
    }
}
