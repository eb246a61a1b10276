using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Calvirel.BrabeLor.Models;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// Holds the tiles of each collection library, in the order they are shown, and reorders,
    /// renames and looks them up.
    /// </summary>
    public class CollectionLibraryManager
    {
        private static CollectionLibraryManager instance;

        /// <summary>
        /// The library types whose tiles can be dragged, the same as Generic.SelectDragObject.
        /// </summary>
        private static readonly LibraryName[] DragObjects = new LibraryName[]
        {
            LibraryName.Accessory, LibraryName.Dolls, LibraryName.Scenery, LibraryName.Image,
            LibraryName.Music, LibraryName.Sounds, LibraryName.Voices, LibraryName.CustomDrawItem,
            LibraryName.CustomScanItem, LibraryName.SmallDevice, LibraryName.Big_Device
        };

        private readonly Dictionary<LibraryName, ObservableCollection<ILibraryItem>> libraries = new Dictionary<LibraryName, ObservableCollection<ILibraryItem>>();

        private CollectionLibraryManager()
        {
        }

        public static CollectionLibraryManager GetInstance()
        {
            if (instance == null)
            {
                instance = new CollectionLibraryManager();
            }
            return instance;
        }

        /// <summary>
        /// The tiles of one library, empty at first; the program fills it and binds a list to it.
        /// </summary>
        public ObservableCollection<ILibraryItem> GetLibrary(LibraryName library)
        {
            ObservableCollection<ILibraryItem> items;
            if (!libraries.TryGetValue(library, out items))
            {
                items = new ObservableCollection<ILibraryItem>();
                libraries.Add(library, items);
            }
            return items;
        }

        /// <summary>
        /// The tile of that library with that id, or null.
        /// </summary>
        public ILibraryItem GetLibraryItem(LibraryName library, Guid uniqueID)
        {
            return GetLibrary(library).FirstOrDefault(item => item.UniqueID == uniqueID);
        }

        /// <summary>
        /// Move where a tile of the source library can be dragged and the drag allows moving;
        /// otherwise None.
        /// </summary>
        public DragDropEffects GetDragDropEffects(LibraryName source, DragDropEffects allowedEffects)
        {
            if (DragObjects.Contains(source) && (allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                return DragDropEffects.Move;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Puts the source tile at the target tile's place, where both are tiles of one library.
        /// </summary>
        public void AdjustItemOrder(Guid targetID, Guid sourceID, LibraryName targetType, LibraryName sourceType)
        {
            if (targetType != sourceType)
            {
                return;
            }
            ObservableCollection<ILibraryItem> items = GetLibrary(targetType);
            ILibraryItem target = GetLibraryItem(targetType, targetID);
            ILibraryItem source = GetLibraryItem(sourceType, sourceID);
            if (target != null && source != null)
            {
                items.Move(items.IndexOf(source), items.IndexOf(target));
            }
        }

        /// <summary>
        /// Renames a tile. Names become file names, so a name that another tile of the library has,
        /// in any case, is refused, as is an unknown tile.
        /// </summary>
        public bool RenameLibraryItem(Guid uniqueID, LibraryName library, string name)
        {
            ILibraryItem item = GetLibraryItem(library, uniqueID);
            if (item == null || GetLibrary(library).Any(other => other != item && string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            item.Name = name;
            return true;
        }
    }
}
