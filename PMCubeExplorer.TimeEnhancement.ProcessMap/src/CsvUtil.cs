/*
 * Chainable StringBuilder extensions that append semicolon cell separators, either one or a given
 * count of them.
 */
using System.Linq;
using System.Text;

namespace PMCubeExplorer.TimeEnhancement.ProcessMap
{
    public static class CsvUtil
    {
        public static StringBuilder Sep(this StringBuilder sb)
        {
            return sb.Append(";");
        }

        /// <summary>
        /// A number of zero or less appends nothing.
        /// </summary>
        public static StringBuilder Sep(this StringBuilder sb, int number)
        {
            for (int i = 0; i < number; i++)
            {
                sb.Append(";");
            }
            return sb;
        }
    }
}
