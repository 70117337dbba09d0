using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;

namespace PMCubeExplorer.Commons
{
    public static class ImageUtil
    {
        public static ImageBrush ImageAsImageBrush(Bitmap bitmap)
        {
            // An empty Int32Rect makes the whole bitmap be used.
            BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), new IntPtr(), new Int32Rect(),
                                                                    BitmapSizeOptions.FromEmptyOptions());
            // Disposes the caller's bitmap, so it must not be used after this call.
            bitmap.Dispose();
            return new ImageBrush(bs);
        }
    }
}
