/*
 * Converts a GDI+ Bitmap into a WPF ImageBrush through an intermediate HBITMAP handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;

namespace PMCubeExplorer.Commons
{
    public static class ImageUtil
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);
        public static ImageBrush ImageAsImageBrush(Bitmap bitmap)
        {
            // GetHbitmap allocates a GDI object that the garbage collector does not track, so the
            // finally block frees it with DeleteObject even if the conversion throws.
            IntPtr hBitmap = bitmap.GetHbitmap();
            BitmapSource bs;
            try
            {
                bs = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, new IntPtr(), new Int32Rect(),
                                                           BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
            // The bitmap passed in is disposed here, so the caller must not use it afterward.
            bitmap.Dispose();
            return new ImageBrush(bs);
        }
    }
}
