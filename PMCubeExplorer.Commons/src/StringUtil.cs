using System;
using System.Collections.Generic;
using System.Text;

namespace PMCubeExplorer.Commons
{
    public static class StringUtil
    {
        public static void FormatSet(HashSet<string> items, StringBuilder sb)
        {
            sb.Append("{");
            // The flag means an item has already been written. It puts commas
            // between items only, so { a,b } is written as {a,b}.
            var anyItemWritten = false;
            foreach(var item in items)
            {
                if (anyItemWritten)
                {
                    sb.Append(",");
                }
                else
                {
                    anyItemWritten = true;
                }
                sb.Append(item);
            }
            sb.Append("}");
            
        }

        public static string FormatPercent(double fitness, int decimalPlaces)
        {
            // Every comma, including a thousands separator, is turned into a dot. In cultures
            // whose decimal separator is a comma this yields a dot decimal. Example: 0.1234 with 1
            // place gives 12.3 %.
            return String.Format("{0:P" + decimalPlaces + "}", fitness).Replace(",", ".");
        }

        public static string AverageSymbol { get { return "⌀"; } }
    }
}
