/*
 * Handles mouse, drag-and-drop, thumb-resize and text-box events for templated elements in this
 * resource dictionary, linking library icon lists and timeline clips to the
 * CollectionLibraryManager and TimelineLibraryManager singletons. A press on a library or timeline
 * Border arms a drag through shared flags. A later mouse move with the left button down starts
 * DragSourceHelper.DoDragDrop, carrying "Guid", "Type" and "Offset" entries. Drop targets read
 * those entries back to choose effects, reorder library items, or insert, move or swap timeline
 * clips. Thumb resizes keep the old stop time and old values in Tag properties from start to
 * completion, edge rectangles run a DispatcherTimer that scrolls a named ScrollViewer while a drag
 * hovers, and name text boxes strip path characters and rename items when focus leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Calvirel.BrabeLor.BLL;
using Calvirel.BrabeLor.Libraries;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.PresentationHelper;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.CustomerControls
{
    /// <summary>
    /// Generic.xaml.cs
    /// </summary>
    public partial class Generic : ResourceDictionary
    {
        /// <summary>
        /// Set on each press of a timeline Border from its left border thickness;
        /// TimeLineItem_MouseMove starts a drag only while it is true, and it keeps the value of
        /// the last press until the next one.
        /// </summary>
        private bool allowInvoke;
        /// <summary>
        /// True after a one-click press on a library item. A double click, a mouse move without an
        /// armed drag, or a drop clears it. LibraryItem_MouseUp acts only while it is set.
        /// </summary>
        private bool isSingleClick;
        /// <summary>
        /// Arms dragging of a library item. It is set only when the pressed item's type passes
        /// SelectDragObject, and it is cleared by a mouse move that does not continue an armed
        /// drag, or by a drop.
        /// </summary>
        private bool IsPressed;
        /// <summary>
        /// Auto-scroll timer, made anew on each accepted Rectangle_DragEnter and disabled when a
        /// drag leaves or drops on an edge rectangle.
        /// </summary>
        private DispatcherTimer TimerClock;
        /// <summary>
        /// Pixels added to or taken from the vertical offset on each tick; with the 0.01-second
        /// interval that is at most 300 pixels a second, fewer if ticks arrive late.
        /// </summary>
        private double dTimerStep = 3;
        /// <summary>
        /// Replaced on each Rectangle_DragEnter by the element named "LibraryScrollviewer"; the
        /// tick handlers cast it to ScrollViewer, and the timer exists only after that lookup.
        /// </summary>
        FrameworkElement libraryScrollViewer = new FrameworkElement();
        /// <summary>
        /// Scales the main window height that DoDragDrop hands to the drag helper.
        /// </summary>
        private WindowScaleConverter m_scaleConverter = new WindowScaleConverter();
        /// <summary>
        /// library item in mouse up event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void LibraryItem_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The sender's DataContext must be an ILibraryItem; anything else ends the event as
            // handled with no action.
            FrameworkElement element = sender as FrameworkElement;
            ILibraryItem item = element.DataContext as ILibraryItem;
            if (null == item)
            {
                e.Handled = true;
                return;
            }
            // Only a press that stayed a single click, with no disarming mouse move in between,
            // reaches the icon list.
            if (isSingleClick)
            {
                // to create the new custom drawing
                DependencyObject obj = VisualTreeHelper.GetParent((ListViewItem)element.TemplatedParent);
                IconListView iconlist = ((Panel)obj).TemplatedParent as IconListView;
                // CustomScan and CustomDraw entries ask the list to create a new item, and every
                // other type reports a single click with the item; both branches return before
                // Handled is set, so the event keeps routing.
                switch (item.LibraryType)
                {
                    case LibraryName.CustomScan:
                    case LibraryName.CustomDraw:
                        iconlist.OnCreateNewItem();
                        return;
                    default:
                        iconlist.OnSingleClicked(item);
                        return;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// library item on mouse move
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">object</param>
        private void LibraryItem_MouseMove(object sender, MouseEventArgs e)
        {
            //double file can handle many items drap one item to another issue
            if ( e.LeftButton == MouseButtonState.Pressed && IsPressed)
            {
                // The press must have passed SelectDragObject in LibraryItem_MouseDown for
                // IsPressed to be set, so only draggable library types get here.
                DoDragDrop(sender, e);
            }
            else
            {
                // Any other move disarms the drag and cancels the pending single click, so a later
                // mouse up on this item does nothing until a new press.
                IsPressed = false;
                isSingleClick = false;
            }
            e.Handled = true;
        }
        /// <summary>
        /// library item on mouse leave
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseEventArgs</param>
        private void LibraryItem_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// library item on mouse down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void LibraryItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 1 marks a fresh press; the second click of a double click clears
            // isSingleClick, so the mouse up that follows does nothing.
            if (e.ClickCount == 1)
            {
                isSingleClick = true;
                // Only Border senders can arm a drag; for other senders isSingleClick stays set,
                // so the mouse up still acts.
                Border element = sender as Border;
                if (null == element)
                { return; }
                IItem item = element.DataContext as IItem;
                // For example, a Music item arms the drag, while a Story item returns here and
                // leaves IsPressed false.
                bool isDragObject = SelectDragObject(item.LibraryType);
                if (!isDragObject)
                { return; }
                IsPressed = true;
            }
            else
            {
                isSingleClick = false;
            }
        }

        /// <summary>
        /// Maps a library type to whether its items can be dragged: the eleven listed media and
        /// item types give true, while Story and every unlisted type give false.
        /// Rectangle_DragEnter uses the same test to decide whether to auto-scroll.
        /// </summary>
        private bool SelectDragObject(LibraryName sourceLibraryName)
        {
            bool isDragObject = false;
            switch (sourceLibraryName)
            {
                case LibraryName.Accessory:
                case LibraryName.Dolls:
                case LibraryName.Scenery:
                case LibraryName.Image:
                case LibraryName.Music:
                case LibraryName.Sounds:
                case LibraryName.Voices:
                case LibraryName.CustomDrawItem:
                case LibraryName.CustomScanItem:
                case LibraryName.SmallDevice:
                case LibraryName.Big_Device:
                    isDragObject = true;
                    break;
                case LibraryName.Story:
                    isDragObject = false;
                    break;
                default:
                    break;
            }
            return isDragObject;
        }
        /// <summary>
        /// library item on drag enter
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void LibraryItem_DragEnter(object sender, DragEventArgs e)
        {
            // Non-Border targets refuse the drop.
            Border element = sender as Border;
            if (null == element)
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                // The "Type" entry is the one DoDragDrop put in the data. The manager narrows the
                // allowed effects for that source type, and the helper gets the main window, the
                // data, the position within this element and the chosen effect.
                LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");
                CollectionLibraryManager manager = CollectionLibraryManager.GetInstance();
                e.Effects = manager.GetDragDropEffects(sourceLibraryName, e.AllowedEffects);
                DropTargetHelper.DragEnter(Application.Current.MainWindow, e.Data, e.GetPosition(element), e.Effects);
            }
            e.Handled = true;
        }
        /// <summary>
        /// library item on drag leave
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void LibraryItem_DragLeave(object sender, DragEventArgs e)
        {
            // Ends the helper's feedback for this item without changing any library state.
            DropTargetHelper.DragLeave(e.Data);
            e.Handled = true;
        }

        /// <summary>
        /// library item on drag over
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void LibraryItem_DragOver(object sender, DragEventArgs e)
        {
            Border element = sender as Border;
            if (null == element)
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                // The DataContext is read as IItem so its LibraryType can be tested against
                // CustomDraw.
                IItem elementItem = element.DataContext as IItem;
                //the custom draw library doesn't allow you to drop items in it
                if (elementItem.LibraryType != LibraryName.CustomDraw)
                {
                    
                    LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");
                    CollectionLibraryManager manager = CollectionLibraryManager.GetInstance();
                    e.Effects = manager.GetDragDropEffects(sourceLibraryName, e.AllowedEffects);
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
                // Feedback is updated on every over event, including when the effect is None, so
                // the helper always shows the current answer.
                DropTargetHelper.DragOver(e.GetPosition(element), e.Effects);
            }
            e.Handled = true;
        }

        /// <summary>
        /// librray item on drop
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void LibraryItem_Drop(object sender, DragEventArgs e)
        {
            // Reorders a library: AdjustItemOrder gets the target's id, the dragged item's id from
            // "Guid", the target's type and the dragged type from "Type".
            Border element = sender as Border;
            IItem item = element.DataContext as IItem;
            Guid sourceGuid = new Guid(e.Data.GetData("Guid").ToString());
            LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");

            // The position is taken relative to the target Border, matching the positions given in
            // DragEnter and DragOver.
            Point point = e.GetPosition(element);
            DropTargetHelper.Drop(e.Data, point, e.Effects);
            CollectionLibraryManager manager = CollectionLibraryManager.GetInstance();
            manager.AdjustItemOrder(item.UniqueID, sourceGuid, item.LibraryType, sourceLibraryName);
            // Clears both flags so the next mouse up or move needs a new press.
            IsPressed = false;
            isSingleClick = false;
            e.Handled = true;
        }



        /// <summary>
        ///  TimeLineItem_MouseLeftButtonDown is process user left mouse button down event. It is used to judge 
        /// if the timeline item can be dragged, because if the timeline item is the background, then can not be 
        /// dragged. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeLineItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Non-Border senders leave allowInvoke at its previous value.
            if (sender is Border)
            {
                Border element = sender as Border;
                // A zero left border marks a timeline item that must not be dragged, so no mouse
                // move of this press starts a drag.
                this.allowInvoke = element.BorderThickness.Left == 0 ? false : true;
            }
        }

        /// <summary>
        /// Set by DoDragDrop for music, sound and voice timeline clips to the pointer position
        /// within the clip.
        /// </summary>
        private Point oldpoint;
        /// <summary>
        /// timeline items mouse move in event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseEventArgs</param>
        private void TimeLineItem_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts on any move with the left button down while allowInvoke is true; there
            // is no minimum distance.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (allowInvoke)
                {
                    DoDragDrop(sender, e);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// billline items do drag drop
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseEventArgs</param>
        private void DoDragDrop(object sender, MouseEventArgs e)
        {
            // The sender must be a Border whose DataContext is an IItem.
            Border element = sender as Border;
            IItem item = element.DataContext as IItem;
            //need to supply the old location
            if (item.LibraryType == LibraryName.MusicTimeLine ||
                item.LibraryType == LibraryName.SoundsTimeLine ||
                item.LibraryType == LibraryName.VoicesTimeLine)
            {
                oldpoint = e.GetPosition(element);
            }
            // CustomDraw and CustomScan entries never start a drag; LibraryItem_MouseUp handles
            // them as create-new entries instead.
            if (item.LibraryType == LibraryName.CustomDraw ||
                item.LibraryType == LibraryName.CustomScan)
            {
                //nothing
            }
            else
            {

                // Playback is stopped before any drag begins.
                BLL.PlaybackManager.GetInstance().Stop();
                // The main window's actual height goes through WindowScaleConverter with parameter
                // 1 and is passed to the helper with the press point.
                double scaledHeight = (double)m_scaleConverter.Convert(Application.Current.MainWindow.ActualHeight, typeof(double), 1, System.Globalization.CultureInfo.CurrentUICulture);
                // Copy, Move and Link are all offered, and each target narrows them. "Guid" is the
                // item's UniqueID and "Type" its LibraryType. "Offset" is the pointer X within the
                // dragged element, which MoviesViewItem_Drop subtracts from the drop X.
                System.Windows.DragSourceHelper.DoDragDrop(element, e.GetPosition(element), scaledHeight, System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move | System.Windows.DragDropEffects.Link, new KeyValuePair<String, Object>("Guid", item.UniqueID),
                new KeyValuePair<String, Object>("Type", item.LibraryType), new KeyValuePair<String, Object>("Offset", e.GetPosition(element).X));
            }
        }

        /// <summary>
        /// movie view items on drag enter
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void MoviesViewItem_DragEnter(object sender, DragEventArgs e)
        {
            // The effect depends on the source type and id and on the target clip's type and id,
            // as judged by TimelineLibraryManager.
            Border element = sender as Border;
            IMovieElement elementItem = element.DataContext as IMovieElement;
            Guid sourceGuid = new Guid(e.Data.GetData("Guid").ToString());
            LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");
            TimelineLibraryManager TimelineLibrary = TimelineLibraryManager.GetInstance();
            e.Effects = TimelineLibrary.GetDragDropEffectOnItem(sourceLibraryName, sourceGuid, elementItem.LibraryType, elementItem.UniqueID, e.AllowedEffects);
            // Helper feedback is given only while the pointer is over the dragged clip itself;
            // over other clips, only the effect is set.
            if (elementItem.UniqueID == sourceGuid)
            {
                DropTargetHelper.DragEnter(Application.Current.MainWindow, e.Data, e.GetPosition(element), e.Effects);
            }
            e.Handled = true;
        }
        /// <summary>
        /// move view items on drag leave
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void MoviesViewItem_DragLeave(object sender, DragEventArgs e)
        {
            // Ends the helper's feedback when a drag leaves a timeline clip.
            DropTargetHelper.DragLeave(e.Data);
            e.Handled = true;
        }
        /// <summary>
        /// move view items on drag over
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void MoviesViewItem_DragOver(object sender, DragEventArgs e)
        {
            Border element = sender as Border;
            IMovieElement elementItem = element.DataContext as IMovieElement;
            Guid sourceGuid = new Guid(e.Data.GetData("Guid").ToString());
            LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");
            TimelineLibraryManager TimelineLibrary = TimelineLibraryManager.GetInstance();
            e.Effects = TimelineLibrary.GetDragDropEffectOnItem(sourceLibraryName, sourceGuid, elementItem.LibraryType, elementItem.UniqueID, e.AllowedEffects);
            // Same rule as in DragEnter: the helper gets position updates only while the target is
            // the dragged clip.
            if (elementItem.UniqueID == sourceGuid)
            {
                DropTargetHelper.DragOver(e.GetPosition(element), e.Effects);
            }
            e.Handled = true;
        }
        /// <summary>
        /// move view items on drop
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void MoviesViewItem_Drop(object sender, DragEventArgs e)
        {
            // The hard cast requires a Border sender, unlike the as casts in the other handlers.
            Border element = (Border)sender;
            IMovieElement elementItem = element.DataContext as IMovieElement;
            Guid sourceGuid = new Guid(e.Data.GetData("Guid").ToString());
            LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");
            // "Offset" holds the pointer X within the source element at drag start, boxed as a
            // double.
            double offset = (double)e.Data.GetData("Offset");
            TimelineLibraryManager TimelineManager = TimelineLibraryManager.GetInstance();
            // The effect is worked out again at drop time from the same inputs used in DragOver.
            e.Effects = TimelineManager.GetDragDropEffectOnItem(sourceLibraryName, sourceGuid, elementItem.LibraryType, elementItem.UniqueID, e.AllowedEffects);
            if (elementItem.UniqueID == sourceGuid)
            {
                DropTargetHelper.Drop(e.Data, e.GetPosition(element), e.Effects);
            }

            // Copy means the source came from a library, so the library item is fetched by type
            // and id and inserted relative to the target clip's id. Every branch ends by setting
            // the timeline width to the manager's maximum value.
            if (e.Effects == DragDropEffects.Copy)
            {
                //add the new item
                CollectionLibraryManager Manager = CollectionLibraryManager.GetInstance();
                ILibraryItem item = Manager.GetLibraryItem(sourceLibraryName, sourceGuid);
                TimelineManager.InsertItem(item, elementItem.UniqueID);
            }
            else if (sourceLibraryName == LibraryName.MusicTimeLine ||
                     sourceLibraryName == LibraryName.SoundsTimeLine ||
                     sourceLibraryName == LibraryName.VoicesTimeLine)
            {
                //move the item
                double location = 0;

                // Music, sound and voice timeline clips dropped onto themselves slide
                // horizontally, and dropped onto another clip they swap with it through
                // SwitchItem.
                if (sourceGuid == elementItem.UniqueID)
                {
                    // The clip moves by the pointer position minus the grab offset, both in the
                    // clip's own pixels, for example a drop at 150 after a grab at 30 moves it 120.
                    location = e.GetPosition(element).X - offset;
                
                    // The signed pixel shift is passed as is; a negative value moves the clip
                    // left.
                    TimelineManager.MoveItemLocation(elementItem, location, true);
                }
                else
                {
                    // Swaps the dragged clip with the target clip, found by their ids.
                    TimelineManager.SwitchItem(sourceGuid, sourceLibraryName, elementItem.UniqueID, true);
                }
            }
            else
            {
                //move the item
                TimelineManager.SwitchItem(sourceGuid, sourceLibraryName, elementItem.UniqueID, true);
            }
            //when drop adjust timeline width
            
            TimeLineControlManager.GetInstance().SetTimeLineWidth(TimelineManager.GetMaxValue());
        }

        /// <summary>
        /// time line view item stack panel drop event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DragEventArgs</param>
        private void StackPanel_Drop(object sender, DragEventArgs e)
        {
            // Marks drops on the panel as handled so they route no further; nothing else changes.
            e.Handled = true;
        }


        /// <summary>
        /// Saves the state needed to undo a resize. The manager's old values for the clip's library
        /// type go into the parent Panel's Tag, and the clip's ReferenceStopTime goes into the
        /// thumb's Tag; Thumb_DragCompleted reads both and clears them. The thumb's Parent must be
        /// a Panel.
        /// </summary>
        private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb element = sender as Thumb;
            Panel panel = element.Parent as Panel;
            IMovieElement itemElement = element.DataContext as IMovieElement;
            TimelineLibraryManager timelinemanager = TimelineLibraryManager.GetInstance();

            //in this point should send the org value to the lowest library manager for undo purpose.
            ArrayList oldValues = timelinemanager.GetOldValues(itemElement.LibraryType);
            element.Tag = itemElement.ReferenceStopTime;

            panel.Tag = oldValues;
            e.Handled = true;



        }

        /// <summary>
        /// Each HorizontalChange is passed to UpdateItemWidth for the clip found by id and type.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb element = sender as Thumb;
            IItem item = element.DataContext as IItem;
            TimelineLibraryManager Manager = TimelineLibraryManager.GetInstance();
            ArrayList changedClips = Manager.UpdateItemWidth(item.UniqueID, item.LibraryType, e.HorizontalChange, null);

            // The timeline width is recalculated only when the manager returns a list; a null
            // result leaves the width as it is.
            if (changedClips != null)
            {
                //when drop adjust timeline width
                TimeLineControlManager.GetInstance().SetTimeLineWidth(Manager.GetMaxValue());
            }
            e.Handled = true;
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb element = sender as Thumb;
            Panel panel = element.Parent as Panel;
            IMovieElement itemElement = element.DataContext as IMovieElement;
            // The cast needs the TimeSpan stored by Thumb_DragStarted in the thumb's Tag.
            TimeSpan oldStopTime = (TimeSpan)element.Tag;
            ArrayList lstOldValues = panel.Tag as ArrayList;
            //this if is quite important, it will prevent the until misbehavior. after deleting the items
            {
                // A missing list is replaced by an empty one so the Clear and Add calls below
                // always have a list.
                if (lstOldValues == null) lstOldValues = new ArrayList();
            }
            // Old values are cleared when an animation, story or scenery clip grew, and when a
            // clip of any type shrank; they are kept when another type grew. For example, a music
            // clip going from 10 s to 12 s keeps its list and appends -2 s, while a story clip
            // with the same change ends with only -2 s.
            if (itemElement.ReferenceStopTime > oldStopTime && (itemElement.LibraryType == LibraryName.AnimationTimeLine ||
                    itemElement.LibraryType == LibraryName.StoryTimeLine || itemElement.LibraryType == LibraryName.SceneryTimeLine))
            {
                lstOldValues.Clear();
            }
            else if (itemElement.ReferenceStopTime < oldStopTime) //to fix TPR 3550
            {
                lstOldValues.Clear();
            }
            // Appends old stop time minus new: negative when the clip grew, positive when it
            // shrank, and zero when it did not change.
            lstOldValues.Add(oldStopTime - itemElement.ReferenceStopTime);
            // The manager is called only when the stop time changed; a press and release with no
            // movement only clears the tags.
            if (itemElement.ReferenceStopTime != oldStopTime)
            {
                TimelineLibraryManager.GetInstance().UpdateItemWidthCompleted(itemElement.UniqueID, itemElement.LibraryType, lstOldValues);
            }
            // Both tags are cleared so the next resize starts from fresh values.
            element.Tag = null;
            panel.Tag = null;
            e.Handled = true;
        }
        private void Thumb_MouseMove(object sender, MouseEventArgs e)
        {
            // Marks moves over the thumb handled so MouseMove handlers higher in the route do not
            // receive them unless they ask for handled events.
            e.Handled = true;
        }

        private void Rectangle_DragLeave(object sender, DragEventArgs e)
        {
            // Stops auto-scrolling. The timer is only disabled here, and the next accepted
            // DragEnter replaces it.
            if (TimerClock != null)
            {
                TimerClock.IsEnabled = false;
            }
            // Ends the helper feedback that Rectangle_DragEnter started.
            DropTargetHelper.DragLeave(e.Data);
            e.Handled = true;
        }

        private void Rectangle_Drop(object sender, DragEventArgs e)
        {
            // A drop on an edge rectangle only stops scrolling; no item changes.
            if (TimerClock != null)
            {
                TimerClock.IsEnabled = false;
            }
            e.Handled = true;
        }

        private void Rectangle_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;

        }

        private void Rectangle_DragEnter(object sender, DragEventArgs e)
        {
            LibraryName sourceLibraryName = (LibraryName)e.Data.GetData("Type");
            Rectangle rect = sender as Rectangle;
            // The scroll viewer is searched for again on each enter, through the visual tree of
            // the rectangle's templated parent.
            libraryScrollViewer = GetTemplateChildByName(rect.TemplatedParent, "LibraryScrollviewer");
            
            
            // Only draggable library types start scrolling; other drags are marked handled with
            // the effect left unchanged.
            if (SelectDragObject(sourceLibraryName))
            {
                CollectionLibraryManager manager = CollectionLibraryManager.GetInstance();
                e.Effects = manager.GetDragDropEffects(sourceLibraryName, e.AllowedEffects); 
                DropTargetHelper.DragEnter(Application.Current.MainWindow, e.Data, e.GetPosition(rect), e.Effects);

                // A new timer with a 0.01-second interval is made on each accepted enter.
                TimerClock = new System.Windows.Threading.DispatcherTimer();
                TimerClock.Interval = TimeSpan.FromSeconds(0.01);
                // The rectangle named "retTop" scrolls up, and any other rectangle scrolls down.
                if (rect.Name == "retTop")
                {
                    TimerClock.IsEnabled = true;
                    TimerClock.Tick += new EventHandler(ScrollUpTimedEvent);
                }
                else
                {
                    TimerClock.IsEnabled = true;
                    TimerClock.Tick += new EventHandler(ScrollDownTimedEvent);
                }
            }
            e.Handled = true;
        }

        
        /// <summary>
        /// Searches depth first and returns the first FrameworkElement with the given name, or null
        /// if none is found. A child's subtree is searched before the child's next sibling: under a
        /// panel holding a border that wraps the target, the target is found through the border
        /// before the panel's second child is checked.
        /// </summary>
        private FrameworkElement GetTemplateChildByName(DependencyObject parent, string name)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement && ((FrameworkElement)child).Name == name)
                {
                    return child as FrameworkElement;
                }
                else
                {
                    FrameworkElement obj = GetTemplateChildByName(child, name);
                    if (obj != null)
                        return obj;
                }
            }
            return null;
        }
        
        /// <summary>
        /// ScrollViewer keeps the offset within its scrollable range, so ticks past the bottom
        /// leave it in place.
        /// </summary>
        private void ScrollDownTimedEvent(object sender, EventArgs e)
        {
            ScrollViewer sv=(ScrollViewer)libraryScrollViewer ;
            sv.ScrollToVerticalOffset(sv.VerticalOffset +dTimerStep);
        }
        /// <summary>
        /// Same as ScrollDownTimedEvent, but the step is subtracted; at the top the offset stays at
        /// zero.
        /// </summary>
        private void ScrollUpTimedEvent(object sender, EventArgs e)
        {
            ScrollViewer sv = (ScrollViewer)libraryScrollViewer;
            sv.ScrollToVerticalOffset(sv.VerticalOffset - dTimerStep);
        }

        //for avoiding input some unsafe string
        private void txtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox aux = sender as TextBox;
            // Removes every character listed in invalidNames from the current text.
            string str = checkInvalid(aux.Text);
            // Text is set only when characters were removed; setting it moves the caret back to
            // the start, so it is put at the end again to let typing go on.
            if (str != aux.Text)
            {
                aux.Text = str;
                aux.SelectionStart = aux.Text.Length;
            }
        }

        /// <summary>
        /// The nine characters Windows does not allow in file names; each is removed wherever it
        /// appears.
        /// </summary>
        string[] invalidNames = new String[] { "/", "\\", ":", "*", "?", "<", ">", "|", "\"" };

        /// <summary>
        /// Each listed character is replaced in turn, for example "a:b?c" becomes "abc"; text
        /// without any of them comes back unchanged.
        /// </summary>
        private string checkInvalid(string str)
        {
            foreach (String name in invalidNames)
            {
                if (str.Contains(name))
                {
                    str = str.Replace(name, "");
                }
            }
            return str;
        }

        private void textBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            // Blank or whitespace-only text brings back the name saved when the box got focus.
            if (string.IsNullOrEmpty(box.Text.Trim()))
            {
                box.Text = showTextBoxString;
                return;
            }
            // A rename happens only when the text differs from the saved name, and the trimmed
            // text is sent.
            if (box.Text != showTextBoxString && !string.IsNullOrEmpty(box.Text.Trim()))
            {
                // The item is found through the "imageBorder" Border in the text box's templated
                // parent, whose DataContext is the IItem.
                FrameworkElement fr = GetTemplateChildByName(box.TemplatedParent, "imageBorder");
                Border element = fr as Border;

                IItem item = element.DataContext as IItem;
                CollectionLibraryManager libManager = CollectionLibraryManager.GetInstance();
                try
                {
                    // A false result or an exception brings back the old text. An exception also
                    // goes to the IconListView's OnError when that list is found along the
                    // ListViewItem, Panel and templated parent path used in LibraryItem_MouseUp.
                    if (!libManager.RenameLibraryItem(item.UniqueID, item.LibraryType, box.Text.Trim()))
                    {
                        box.Text = showTextBoxString;
                    }
                }
                catch (Exception exp)
                {
                   
                    box.Text = showTextBoxString;
                   
                    DependencyObject obj = VisualTreeHelper.GetParent((ListViewItem)element.TemplatedParent);
                    IconListView iconlist = ((Panel)obj).TemplatedParent as IconListView;
                    if (iconlist != null)
                    {
                        iconlist.OnError(exp);
                    }
                }
            }
        }

        /// <summary>
        /// The text the box held when it last got focus, used to restore it after blank input or a
        /// failed rename; all boxes that use these handlers share it.
        /// </summary>
        string showTextBoxString;
        private void textBox_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            TimelineLibraryManager manager = TimelineLibraryManager.GetInstance();
            // When the text equals the current movie name, the focus change is marked handled and
            // so cancelled, and the saved text is left alone.
            if (box.Text == manager.CurrentMovieName)
            {
                e.Handled = true;
                return;
            }
            // Empty text never replaces the saved value.
            if (!string.IsNullOrEmpty(box.Text))
            {
                showTextBoxString = box.Text;
            }
        }


    }
} 
