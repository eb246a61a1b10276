/*
 * Builds a demo window over the shared singleton stores. It fills the Dolls library, puts clips
 * made from two of its tiles on the animation lane, and binds two icon lists to those same
 * collections, so later changes show in the lists. A slider, a trash button that sets the drag
 * effect and a status line for the library list's events are stacked below.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Calvirel.BrabeLor.BLL;
using Calvirel.BrabeLor.CustomerControls;
using Calvirel.BrabeLor.Libraries;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.PresentationHelper;

namespace Calvirel.BrabeLor.Example
{
    /// <summary>
    /// A window that hosts the controls: a library of dolls, the animation lane of the timeline,
    /// a time slider, a trash button and a status line.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application application = new Application();

            // The program fills the stores that the lists are bound to.
            ObservableCollection<ILibraryItem> dolls = CollectionLibraryManager.GetInstance().GetLibrary(LibraryName.Dolls);
            // The Draw tile stays in the library only: InsertItem looks up the lane by library
            // type, and the lane table has no CustomDraw entry.
            dolls.Add(new LibraryItem(LibraryName.CustomDraw, "Draw"));
            dolls.Add(new LibraryItem(LibraryName.Dolls, "Anna"));
            dolls.Add(new LibraryItem(LibraryName.Dolls, "Ben"));
            TimelineLibraryManager timeline = TimelineLibraryManager.GetInstance();
            // Guid.Empty matches no clip, so each clip goes at the lane's end: Anna runs from 0 to
            // 5 s and Ben from 5 to 10 s.
            timeline.InsertItem(dolls[1], Guid.Empty);
            timeline.InsertItem(dolls[2], Guid.Empty);

            TextBlock status = new TextBlock();
            IconListView library = new IconListView { View = new IconView(), ItemsSource = dolls, Height = 240 };
            library.SingleClickEvent += item => status.Text = "Clicked " + item.Name;
            library.CreateNewItemEvent += () => status.Text = "New drawing";
            library.CustomizedError += ex => status.Text = ex.Message;

            IconListView lane = new IconListView
            {
                View = new MoviesView { ThumbNailWidth = 16, ThumbNailHeight = 16 },
                ItemsSource = timeline.GetTimeline(LibraryName.AnimationTimeLine),
                Height = 40,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // The lane must be registered before the width is set, because SetTimeLineWidth does
            // nothing while no element is set.
            TimeLineControlManager.GetInstance().TimeLineControl = lane;
            // With clips ending at 10 s this is 100 units, so the lane is 100 pixels wide.
            TimeLineControlManager.GetInstance().SetTimeLineWidth(timeline.GetMaxValue());

            TimeLine slider = new TimeLine { Maximum = 600, AutoToolTipPlacement = AutoToolTipPlacement.TopLeft };

            TrashButton trash = new TrashButton { Content = "Trash", AllowDrop = true, HorizontalAlignment = HorizontalAlignment.Left };
            trash.DragOver += (sender, e) =>
            {
                e.Effects = trash.GetEffectForDeleteItem(e);
                // Marking the event handled stops later handlers on its route from changing the
                // effect.
                e.Handled = true;
            };

            StackPanel panel = new StackPanel();
            panel.Children.Add(library);
            panel.Children.Add(lane);
            panel.Children.Add(slider);
            panel.Children.Add(trash);
            panel.Children.Add(status);
            application.Run(new Window { Title = "Customer controls", Width = 640, Height = 480, Content = panel });
        }
    }
}
