using System.Drawing;

namespace Utility
{
    /// <summary>
    /// 小票打印: a receipt is laid out row by row and sent to the printer by Finish. Widths and
    /// offsets are fractions (0-1) of the printable width; sizes are font points.
    /// </summary>
    public interface IPrinter
    {
        /// <summary>
        /// Ends the current row; a row with nothing in it is a blank line.
        /// </summary>
        void NewRow();

        /// <summary>
        /// Text in the cell that starts at offset and is width wide, wrapped inside it.
        /// </summary>
        void PrintText(string text, float size, StringAlignment alignment, float width, float offset, bool bold);

        /// <summary>
        /// 虚线 across the paper, one line of the given size high.
        /// </summary>
        void PrintLine(float size);

        /// <summary>
        /// Image at width x height (1/100 inch), placed by alignment.
        /// </summary>
        void PrintImage(Image image, StringAlignment alignment, int width, int height);

        /// <summary>
        /// Prints the receipt.
        /// </summary>
        void Finish();
    }
}
