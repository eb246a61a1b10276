using System;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// Anything shown in a library or on the timeline: its id and the library or lane it is in.
    /// </summary>
    public interface IItem
    {
        Guid UniqueID { get; }

        LibraryName LibraryType { get; }
    }
}
