namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A tile of a collection library; its name is shown and edited in the tile's text box.
    /// </summary>
    public interface ILibraryItem : IItem
    {
        string Name { get; set; }
    }
}
