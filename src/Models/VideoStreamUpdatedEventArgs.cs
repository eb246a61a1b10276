using System;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// One camera frame: its pixel buffer, the buffer's size in bytes and the frame's size.
    /// </summary>
    public class VideoStreamUpdatedEventArgs : EventArgs
    {
        public VideoStreamUpdatedEventArgs(IntPtr buffer, long bufferSize, int width, int height)
        {
            Buffer = buffer;
            BufferSize = bufferSize;
            Width = width;
            Height = height;
        }

        public IntPtr Buffer { get; private set; }

        public long BufferSize { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
