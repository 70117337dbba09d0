/*
 * StringBuilder extensions that wrap a builder's existing text in BBCode tags. Each one changes
 * the builder in place and returns it, so calls can chain.
 */
using System.Text;

namespace PMCubeExplorer.Commons
{
    public static class BBCodeFormatter
    {
        public static readonly string RGB_GREEN = "#00E600";
        public static readonly string RGB_RED = "#FF0000";

        public static StringBuilder Prepend(this StringBuilder stringBuilder, string text)
        {
            return stringBuilder.Insert(0, text);
        }

        public static StringBuilder SurroundBy(this StringBuilder stringBuilder, string leftText, string rightText)
        {
            return stringBuilder.Prepend(leftText).Append(rightText);
        }

        public static StringBuilder BBCodeBold(this StringBuilder stringBuilder)
        {
            return stringBuilder.SurroundBy("[b]", "[/b]");
        }

        public static StringBuilder BBCodeColor(this StringBuilder stringBuilder, string rgbColor)
        {
            // Prepend inserts at index 0, so the pieces are added in reverse order: "x" with
            // RGB_RED becomes "[color=#FF0000]x[/color]".
            return stringBuilder.Prepend("]").Prepend(rgbColor).Prepend("[color=").Append("[/color]");
        }
    }
}
