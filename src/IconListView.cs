/*
 * Extends a list view of library items so that Left and Right arrows nudge the selected timeline
 * element, and a key release commits the move. On key down, an arrow press records the key and the
 * element's start time, then asks TimelineLibraryManager to move the item one step. On key up, the
 * change in start time is passed to UpdateItemLeftCompleted. The fields key, startTime and isUp
 * are shared between the two handlers. The other methods only raise this view's events.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Calvirel.BrabeLor.BLL;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.PresentationHelper;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class IconListView : ListView
    {
        /// <summary>
        /// Arrow held for the current move. It is Key.None, the enum default, when no move is in
        /// progress.
        /// </summary>
        private Key key;
        /// <summary>
        /// Start time of the selected element before the current move began, kept for the total
        /// shift on release.
        /// </summary>
        private TimeSpan startTime;
        /// <summary>
        /// True when no arrow is held. Together with key, it lets repeats of the held arrow through
        /// and blocks the other arrow until release.
        /// </summary>
        private bool isUp = true;

        public event SelectChangedEventHandler SelectChangedEvent;
        public event CreateNewItemEventHandler CreateNewItemEvent;
        public event SingleClickEventHandler SingleClickEvent;
        public event CustomizedErrorHandler CustomizedError;

        #region constructor
        public IconListView()
        {
            Margin = new System.Windows.Thickness(0);
            Padding = new System.Windows.Thickness(0);
            BorderThickness = new System.Windows.Thickness(0);
        }
        #endregion

        #region function
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Raised only when something was selected, so a change that only removes items stays
            // silent.
            if (e.AddedItems != null && e.AddedItems.Count > 0 && SelectChangedEvent != null)
            {
                this.SelectChangedEvent(this, this.SelectedItem);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                if (isUp || e.Key == key)
                {
                    // One step per press or auto-repeat: Right gives 2 and Left gives -2, before
                    // conversion by SelfDefineConvert.
                    double i = e.Key == Key.Right ? 2 : -2;
                    #region preview effect or transition
                    IMovieElement movieElement = this.SelectedItem as IMovieElement;
                    // Only the first press of a move records the state; repeats of the same key
                    // skip this, so startTime keeps the pre-move value.
                    if (movieElement != null && e.Key != key)
                    {
                        isUp = false;
                        key = e.Key;
                        startTime = movieElement.ReferenceStartTime;
                    }
                    if (movieElement != null)
                    {
                        TimelineLibraryManager.GetInstance().MoveItem(movieElement.UniqueID, movieElement.LibraryType, SelfDefineConvert.ConvertDoubleToTimeSpan(i));
                        // Marking the key handled keeps the list from also acting on the arrow.
                        e.Handled = true;
                    }
                    #endregion
                }
            }
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Any key release ends the move, even keys other than the arrows; only a move begun by
            // an arrow press since the last release is committed.
            bool moving = key != Key.None;
            isUp = true;
            key = Key.None;
            IMovieElement movieElement = this.SelectedItem as IMovieElement;
            if (moving && movieElement != null && startTime != movieElement.ReferenceStartTime)
            {
                // Passes the start minus the current time. For example, an element moved from 10 s
                // to 14 s gives -4 s.
                TimelineLibraryManager.GetInstance().UpdateItemLeftCompleted(movieElement, startTime - movieElement.ReferenceStartTime);
            }
        }
        #endregion

        /// <summary>
        /// Each of these raisers does nothing when no handler is attached.
        /// </summary>
        public void OnCreateNewItem()
        {
            if (this.CreateNewItemEvent != null)
            {
                CreateNewItemEvent();
            }
        }

        public void OnSingleClicked(ILibraryItem item)
        {
            if (this.SingleClickEvent != null)
            {
                this.SingleClickEvent(item);
            }
        }

        public void OnError(Exception ex)
        {
            if (this.CustomizedError != null)
            {
                this.CustomizedError(ex);
            }
        }
    }
}
