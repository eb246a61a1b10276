/*
 * Shows video frames in an Image by copying each frame into an anonymous shared memory section
 * that backs an InteropBitmap. UpdateVideoStream handles a frame at once on the UI thread, or
 * posts it through the dispatcher from any other thread. UpdateImage then builds the section, view
 * and bitmap through CreateImage when needed, copies the bytes and invalidates the bitmap. Dispose
 * releases the view and section. It is also called before the bitmap is rebuilt for a new frame
 * size.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Calvirel.BrabeLor.Models;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class PreviewControl : System.Windows.Controls.Image, IDisposable
    {
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = false)]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr UnmapViewOfFile(IntPtr hBaseAddress);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Section handle that the bitmap reads its pixels from.
        /// </summary>
        IntPtr m_section = IntPtr.Zero;
        /// <summary>
        /// Writable view of the section; each frame's bytes are copied here.
        /// </summary>
        IntPtr m_map = IntPtr.Zero;
        InteropBitmap m_videoStream;

        /// <summary>
        /// Current frame size in pixels. It stays 320 by 240 when the first frame brings no
        /// positive size.
        /// </summary>
        private int m_width = 320;
        private int m_height = 240;

        private delegate void UpdateImageHandler(IntPtr buffer, long bufferSize, int width, int height);

        /// <summary>
        /// When true, UpdateImage returns at once, so incoming frames are dropped and the last
        /// image stays shown.
        /// </summary>
        private bool m_shouldStopUpdate = false;

        public PreviewControl()
            : base()
        {
            this.RenderTransformOrigin = new Point(.5, .5);
            // Scaling Y by -1 around the centre mirrors the picture vertically.
            this.RenderTransform = new ScaleTransform(1, -1);
        }

        public void UpdateVideoStream(VideoStreamUpdatedEventArgs args)
        {
            // Off the UI thread, only the buffer pointer is queued at Input priority, so the
            // memory it points to must stay valid until the queued call runs.
            if (this.CheckAccess())
            {
                UpdateImage(args.Buffer, args.BufferSize, args.Width, args.Height);
            }
            else
            {
                UpdateImageHandler handler = new UpdateImageHandler(UpdateImage);
                this.Dispatcher.BeginInvoke(handler, DispatcherPriority.Input, args.Buffer, args.BufferSize, args.Width, args.Height);
            }
        }
        #region member
        private void UpdateImage(IntPtr buffer, long bufferSize, int width, int height)
        {
            try
            {
                if (m_shouldStopUpdate)
                    return;
                // The bitmap is created from the first frame's size, and made again, with the old
                // view and section released, when a mapped frame comes with another valid size.
                if (this.m_videoStream == null || (m_map != IntPtr.Zero && width > 0 && height > 0 && (width != m_width || height != m_height)))
                {
                    // Drops the old view and section; the old bitmap stays until CreateImage
                    // replaces Source.
                    this.Dispose();
                    this.CreateImage(buffer, bufferSize, width, height);
                }
                if (m_map != IntPtr.Zero)
                {
                    // Copies bufferSize bytes into a view sized for this frame's width and height.
                    CopyMemory(m_map, buffer, Convert.ToInt32(bufferSize));
                    // Makes the bitmap reread the section, so the copied frame is drawn.
                    m_videoStream.Invalidate();
                }
            }
            catch (Exception)
            { }
        }

        private void CreateImage(IntPtr buffer, long bufferSize, int width, int height)
        {

            if (width > 0 && height > 0)
            {
                m_width = width;
                m_height = height;
            }
            // Bgr32 uses four bytes per pixel, so 320 by 240 gives 307,200 bytes.
            uint size = (uint)(m_width * m_height * PixelFormats.Bgr32.BitsPerPixel / 8);
            // A file handle of -1 makes the section backed by the paging file rather than a file
            // on disk.
            m_section = CreateFileMapping(new IntPtr(-1), IntPtr.Zero, 4, 0, size, null);
            m_map = MapViewOfFile(m_section, 983071, 0, 0, size);

            // The stride is width times four bytes. The bitmap shares the section's memory, so
            // writes through m_map appear after Invalidate without a new bitmap.
            this.m_videoStream = Imaging.CreateBitmapSourceFromMemorySection(m_section, m_width, m_height, PixelFormats.Bgr32, m_width * PixelFormats.Bgr32.BitsPerPixel / 8, 0) as InteropBitmap;
            this.Source = this.m_videoStream;
        }

        #endregion

        /// <summary>
        /// Frames already queued on the dispatcher also check this flag when they run.
        /// </summary>
        public bool ShouldStopUpdate
        {
            get { return m_shouldStopUpdate; }
            set { m_shouldStopUpdate = value; }
        }

        #region Dispose
        /// <summary>
        /// Releases the view and section and resets the handles to zero, so frames still queued
        /// copy nothing and a second call releases nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_map != IntPtr.Zero)
            {
                UnmapViewOfFile(m_map);
                m_map = IntPtr.Zero;
            }
            if (m_section != IntPtr.Zero)
            {
                CloseHandle(m_section);
                m_section = IntPtr.Zero;
            }
        }
        #endregion
    }
}
