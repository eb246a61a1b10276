// Stand-in for outside code: the shell's drag-image renderer on the drop side. No registry serves
// it. This plain stand-in draws nothing; the drop targets call it and go on with their own work.
namespace System.Windows
{
    /// <summary>
    /// Would show the shell's drag image over a drop target; draws nothing here.
    /// </summary>
    public static class DropTargetHelper
    {
        public static void DragEnter(Window window, IDataObject data, Point cursor, DragDropEffects effect)
        {
        }

        public static void DragOver(Point cursor, DragDropEffects effect)
        {
        }

        public static void DragLeave(IDataObject data)
        {
        }

        public static void Drop(IDataObject data, Point cursor, DragDropEffects effect)
        {
        }
    }
}
