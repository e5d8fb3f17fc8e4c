using System.Linq;

namespace LanteLor.Shared.Utilities
{
    public static class Validators
    {
        /// <summary>
        /// A card code is all digits, with the length of an EAN-8 or an EAN-13.
        /// </summary>
        public static bool CardCodeValid(string cardCode)
        {
            if (string.IsNullOrEmpty(cardCode) || (cardCode.Length != 8 && cardCode.Length != 13))
            {
                return false;
            }
            return cardCode.All(c => c >= '0' && c <= '9');
        }
    }
}
