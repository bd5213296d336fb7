/*
 * Classifies a scanned payment code as a PayType from its length and first two characters, testing
 * the rules in order; null, empty, one-character or unmatched codes give Unknown.
 */
using Model;
using Model.Enums;

namespace BLL
{
    public class CodeTranslator
    {
        public static PayType To(string code)
        {
            if (string.IsNullOrEmpty(code) || code.Length < 2)
                return PayType.Unknown;
            string First2 = code.Substring(0, 2);
            if (code.Length == 18)
            {
                if (First2 == "10" || First2 == "11" || First2 == "12"
                 || First2 == "13" || First2 == "14" || First2 == "15")
                    return PayType.WxPay;
            }
            // An 18-character code starting 10 to 15 has already returned WxPay, so a 20-character
            // code starting 28, for example, gives ZfbPay.
            if (code.Length >= 16 && code.Length <= 24)
            {
                if (First2 == "25" || First2 == "26" || First2 == "27"
                 || First2 == "28" || First2 == "29" || First2 == "30")
                    return PayType.ZfbPay;
            }
            if (code.Length == 18 && First2 == "51")
                return PayType.Jnz;
            if (code.Length == 19 && First2 == "62")
                return PayType.WgPay;
            return PayType.Unknown;
        }
    }
}
