// Stands in for Ifthenpay's ifmb library: the Multibanco reference of an entity, sub-entity, order number and amount.
using System;
using System.Globalization;
using System.Linq;

namespace ifmb
{
    public static class Ifmb
    {
        public static string GetPaymentRef(string entity, string subEntity, int number, string value)
        {
            if (entity == null || entity.Length != 5 || !entity.All(char.IsDigit))
            {
                throw new ArgumentException("entity");
            }

            if (subEntity == null || subEntity.Length < 1 || subEntity.Length > 3 || !subEntity.All(char.IsDigit))
            {
                throw new ArgumentException("subEntity");
            }

            var amount = decimal.Parse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
            var cents = (long)Math.Round(amount * 100m, MidpointRounding.AwayFromZero);
            if (cents <= 0 || cents >= 100000000)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            var orderDigits = 7 - subEntity.Length;
            var order = Math.Abs((long)number).ToString("D" + orderDigits, CultureInfo.InvariantCulture);
            order = order.Substring(order.Length - orderDigits);

            var digits = entity + subEntity + order + cents.ToString("D8", CultureInfo.InvariantCulture);
            var remainder = 0;
            foreach (var c in digits)
            {
                remainder = (remainder * 10 + (c - '0')) % 97;
            }

            remainder = remainder * 100 % 97;
            return subEntity + order + (98 - remainder).ToString("D2", CultureInfo.InvariantCulture);
        }
    }
}
