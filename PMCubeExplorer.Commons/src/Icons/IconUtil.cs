using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PMCubeExplorer.Commons.Icons
{
    public static class IconUtil
    {
        /// <summary>
        /// Loads the image a resource URI names (e.g. a pack URI into a plug-in's assembly); null
        /// when no name is given.
        /// </summary>
        public static ImageSource GetIcon(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
                return null;
            return new BitmapImage(new Uri(resourceName, UriKind.RelativeOrAbsolute));
        }
    }
}
