// Stand-in for outside code: the shell's drag-image helper that starts a drag. No registry serves
// it. This one starts a plain WPF drag with the given data; the drag image that the shell would
// draw from the cursor and the scale is not drawn.
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Starts a drag carrying named data.
    /// </summary>
    public static class DragSourceHelper
    {
        /// <summary>
        /// Puts each pair into the drag's data under its name, runs the drag and returns the
        /// effect that the drop target chose.
        /// </summary>
        public static DragDropEffects DoDragDrop(UIElement source, Point cursor, double scale, DragDropEffects allowedEffects, params KeyValuePair<string, object>[] data)
        {
            DataObject dataObject = new DataObject();
            foreach (KeyValuePair<string, object> pair in data)
            {
                dataObject.SetData(pair.Key, pair.Value);
            }
            return DragDrop.DoDragDrop(source, dataObject, allowedEffects);
        }
    }
}
