using System.Configuration;
using Model.Enums;

namespace Utility
{
    /// <summary>
    /// 打印机工厂
    /// </summary>
    public class PrinterFactory
    {
        /// <summary>
        /// A receipt printer on the named printer for the paper width; fontName defaults to PublicUtil.DefaultFontName.
        /// When App.config names a ReceiptFolder, receipts go to PNG files there instead of a printer.
        /// </summary>
        public IPrinter GetPrinter(string printerName, PaperWidth paperWidth, string fontName = null)
        {
            return new ReceiptPrinter(printerName, paperWidth, string.IsNullOrEmpty(fontName) ? PublicUtil.DefaultFontName : fontName, ConfigurationManager.AppSettings["ReceiptFolder"]);
        }
    }
}
