/*
 * Gives user controls a borderless base with a ListSource slot and a SelectChangedEvent, and
 * declares the click delegates that carry one library item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Calvirel.BrabeLor.PresentationHelper;

namespace Calvirel.BrabeLor.CustomerControls
{
    public delegate void SingleClickEventHandler(Calvirel.BrabeLor.Models.ILibraryItem item);
    public delegate void DoubleClickEventHandler(Calvirel.BrabeLor.Models.ILibraryItem item);
    public class BaseUserControl : UserControl
    {
        public event SelectChangedEventHandler SelectChangedEvent;
        public BaseUserControl()
        {
            Margin = new System.Windows.Thickness(0);
            Padding = new System.Windows.Thickness(0);
            BorderThickness = new System.Windows.Thickness(0);
        }

        public virtual IEnumerable ListSource
        {
            get;
            set;
        }

        /// <summary>
        /// Subclasses call this from their own list's selection handler. The event is raised with
        /// this control as sender, not the inner list, and is skipped when no handler is attached.
        /// </summary>
        protected virtual void List_SelectionChanged(object sender, object selectedItem)
        {
            if (this.SelectChangedEvent != null)
            {
                this.SelectChangedEvent(this, selectedItem);
            }
        }
    }
}
