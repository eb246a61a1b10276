/*
 * Turns a slider into a timeline whose Value converts to a time of day. During a drag, it fills
 * the slider's built-in auto tooltip with that time as text. Each drag override lets the base act
 * first, refreshes the tooltip where needed, and then raises this class's event for that phase.
 * IsInvoked is set on every drag delta and is cleared only by callers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Calvirel.BrabeLor.Utils;
using System.Reflection;
using Calvirel.BrabeLor.PresentationHelper;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class TimeLine : Slider
    {
        public event ThumbDragStartedEventHandler ThumbDragStarted;
        public event ThumbDragDeltaEventHandler ThumbDragDelta;
        public event ThumbDragCompletedEventHandler ThumbDragCompleted;

        #region border
        private ToolTip _autoToolTip;
        private string _autoToolTipFormat;
        private bool isInvoked;

        public bool IsInvoked
        {
            get { return isInvoked; }
            set { isInvoked = value; }
        } 
        
        public TimeSpan TimeValue
        {
            // Value is converted by SelfDefineConvert to a date and time, and only the time-of-day
            // part is kept, so whole days are dropped.
            get { return SelfDefineConvert.ConvertDoubleToDateTime(Value).TimeOfDay; }
        }

        public string AutoToolTipFormat
        {
            get { return _autoToolTipFormat; }
            set { _autoToolTipFormat = value; }
        }


        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            base.OnThumbDragStarted(e);
            FormatAutoToolTipContent();
            if (this.ThumbDragStarted != null)
            {
                this.ThumbDragStarted(e);
            }
        }

        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            // Set before the base moves Value, so handlers of value changes raised during the drag
            // already see it.
            isInvoked = true;

            base.OnThumbDragDelta(e);
            FormatAutoToolTipContent();
            if (this.ThumbDragDelta != null)
            {
                this.ThumbDragDelta(e);
            }
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            base.OnThumbDragCompleted(e);

            if (this.ThumbDragCompleted != null)
            {
                this.ThumbDragCompleted(e);
            }
        }

        private void FormatAutoToolTipContent()
        {
            // If conversion or formatting throws, the tooltip is set to the empty string instead.
            string content = string.Empty;
            try
            {
                content = TimeValue.ToString();
                content = SelfDefineConvert.FormatString(content, 3);
            }
            catch (Exception)
            {
            }

            // The base creates its auto tooltip only when AutoToolTipPlacement is set; without it
            // there is no tooltip to fill.
            ToolTip toolTip = this.AutoToolTip;
            if (toolTip != null)
            {
                toolTip.Content = content;
            }
        }

        private ToolTip AutoToolTip
        {
            get
            {
                // The base keeps its tooltip in a private field, read here by reflection. A
                // non-null result is cached; while it is null, each call looks again.
                if (_autoToolTip == null)
                {
                    FieldInfo info = typeof(Slider).GetField("_autoToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
                    _autoToolTip = info.GetValue(this) as ToolTip;
                }
                return _autoToolTip;
            }
        }
        #endregion
    }
}
