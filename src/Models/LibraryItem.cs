using System;
using System.ComponentModel;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A tile that the program puts into a collection library.
    /// </summary>
    public class LibraryItem : ILibraryItem, INotifyPropertyChanged
    {
        private string name;

        public event PropertyChangedEventHandler PropertyChanged;

        public LibraryItem(LibraryName libraryType, string name)
        {
            UniqueID = Guid.NewGuid();
            LibraryType = libraryType;
            this.name = name;
        }

        /// <summary>
        /// A new id for each tile.
        /// </summary>
        public Guid UniqueID { get; private set; }

        /// <summary>
        /// The library the tile is in.
        /// </summary>
        public LibraryName LibraryType { get; private set; }

        /// <summary>
        /// The name shown in the tile; a change is announced so the text box follows it.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                    }
                }
            }
        }
    }
}
