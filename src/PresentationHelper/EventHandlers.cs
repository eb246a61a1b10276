using System;
using System.Windows.Controls.Primitives;

namespace Calvirel.BrabeLor.PresentationHelper
{
    /// <summary>
    /// A list's selection changed to the given item.
    /// </summary>
    public delegate void SelectChangedEventHandler(object sender, object selectedItem);

    /// <summary>
    /// A tile that makes a new item (custom drawing or scan) was clicked.
    /// </summary>
    public delegate void CreateNewItemEventHandler();

    /// <summary>
    /// An error that a control caught and hands to its owner.
    /// </summary>
    public delegate void CustomizedErrorHandler(Exception ex);

    public delegate void ThumbDragStartedEventHandler(DragStartedEventArgs e);

    public delegate void ThumbDragDeltaEventHandler(DragDeltaEventArgs e);

    public delegate void ThumbDragCompletedEventHandler(DragCompletedEventArgs e);
}
