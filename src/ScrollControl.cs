/*
 * Adds to a slider a numeric LocationValue and a string SliderMode, both dependency properties
 * that templates and bindings can use. It also adds drag-started and drag-completed events whose
 * handlers run before the base slider's own thumb handling.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media.Effects;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class ScrollControl : Slider
    {
        #region Behavior define
        public static readonly DependencyProperty LocationValueProperty =
             DependencyProperty.Register("LocationValue", typeof(double), typeof(ScrollControl),
             new PropertyMetadata((double)0));

        /// <summary>
        /// SliderMode reads "Default" until something sets it.
        /// </summary>
        public static readonly DependencyProperty SliderModeProperty =
             DependencyProperty.Register("SliderMode", typeof(string), typeof(ScrollControl),
             new PropertyMetadata("Default"));
        #endregion

        #region Events
        public delegate void ScrollDragStartEventHandler(DragStartedEventArgs e);
        public event ScrollDragStartEventHandler ScrollDragStart;
        public delegate void ScrollDragCompletedEventHandler(DragCompletedEventArgs e);
        public event ScrollDragCompletedEventHandler ScrollDragCompleted;
        #endregion

        #region Properties
        /// <summary>
        /// A plain wrapper over the registered property; bindings go through the property itself,
        /// not this accessor.
        /// </summary>
        public double LocationValue
        {
            get { return (double)GetValue(LocationValueProperty); }
            set { SetValue(LocationValueProperty, value); }
        }

        public string SliderMode
        {
            get { return (string)GetValue(SliderModeProperty); }
            set { SetValue(SliderModeProperty, value); }
        } 
        #endregion

        #region Functions
        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            // Subscribers run first, before the base slider processes the drag start.
            if (ScrollDragStart != null)
            {
                ScrollDragStart(e);
            }

            base.OnThumbDragStarted(e);

        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            // As with the start event, subscribers run before the base handling of the finished
            // drag.
            if (ScrollDragCompleted != null)
            {
                ScrollDragCompleted(e);
            }

            base.OnThumbDragCompleted(e);
        }
        #endregion
    }
}
