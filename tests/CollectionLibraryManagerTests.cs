/*
 * Checks the collection library manager's reordering and renaming against the collections it hands
 * out. Each test takes the shared singleton and empties a library through Fill. It then refills
 * the library with fresh named tiles, so tiles left by earlier tests do not carry over. Assertions
 * then read the same collection objects that the manager has just changed.
 */
using System.Collections.ObjectModel;
using Calvirel.BrabeLor.Libraries;
using Calvirel.BrabeLor.Models;
using Xunit;

namespace Calvirel.BrabeLor.CustomerControls.Tests
{
    public class CollectionLibraryManagerTests
    {
        private readonly CollectionLibraryManager manager = CollectionLibraryManager.GetInstance();

        /// <summary>
        /// The tests rely on this being the manager's live collection: they clear and fill it here,
        /// and later read the manager's own changes back from it.
        /// </summary>
        private ObservableCollection<ILibraryItem> Fill(LibraryName library, params string[] names)
        {
            ObservableCollection<ILibraryItem> items = manager.GetLibrary(library);
            items.Clear();
            foreach (string name in names)
            {
                items.Add(new LibraryItem(library, name));
            }
            return items;
        }

        [Fact]
        public void AdjustItemOrderPutsTheSourceAtTheTargetsPlace()
        {
            ObservableCollection<ILibraryItem> dolls = Fill(LibraryName.Dolls, "a", "b", "c");
            ILibraryItem a = dolls[0], c = dolls[2];

            // Dropping the first tile onto the third gives c, a, b, so the target's tile comes
            // first and the other two keep their order.
            manager.AdjustItemOrder(a.UniqueID, c.UniqueID, LibraryName.Dolls, LibraryName.Dolls);

            Assert.Equal(new[] { "c", "a", "b" }, new[] { dolls[0].Name, dolls[1].Name, dolls[2].Name });
        }

        [Fact]
        public void AdjustItemOrderLeavesTilesOfTwoLibrariesAlone()
        {
            ObservableCollection<ILibraryItem> dolls = Fill(LibraryName.Dolls, "a", "b");
            ObservableCollection<ILibraryItem> scenery = Fill(LibraryName.Scenery, "s");

            // A drag from a Dolls tile onto a Scenery tile crosses libraries, so neither
            // collection may change in order or in count.
            manager.AdjustItemOrder(dolls[0].UniqueID, scenery[0].UniqueID, LibraryName.Dolls, LibraryName.Scenery);

            Assert.Equal("a", dolls[0].Name);
            Assert.Equal(2, dolls.Count);
            Assert.Single(scenery);
        }

        [Fact]
        public void RenameLibraryItemRenamesUnlessTheNameIsTakenOrTheTileUnknown()
        {
            ObservableCollection<ILibraryItem> dolls = Fill(LibraryName.Dolls, "Anna", "Ben");
            ILibraryItem ben = dolls[1];

            // "ANNA" differs from "Anna" only in case, yet it is refused as taken. The Scenery
            // call fails because Ben's ID is not in that library. Neither attempt may change the
            // name.
            Assert.False(manager.RenameLibraryItem(ben.UniqueID, LibraryName.Dolls, "ANNA"));
            Assert.False(manager.RenameLibraryItem(ben.UniqueID, LibraryName.Scenery, "Carl"));
            Assert.Equal("Ben", ben.Name);

            Assert.True(manager.RenameLibraryItem(ben.UniqueID, LibraryName.Dolls, "Carl"));
            // Reads the tile back through the manager's lookup to show that the rename reached the
            // stored item.
            Assert.Equal("Carl", manager.GetLibraryItem(LibraryName.Dolls, ben.UniqueID).Name);
        }
    }
}
