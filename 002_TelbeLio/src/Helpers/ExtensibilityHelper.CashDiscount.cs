/*
 * Applies cash discount terms to grid document rows. One request loads every referenced terms
 * record. Each row is then matched to its terms by ID. Based on the days elapsed since its
 * document date, a row gets the first-tier or second-tier percent, an added discount amount, the
 * remaining days and a discounted due amount. Rows are changed in place.
 */
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.EF;
using TelbeLio.Models.Grid;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using SmartFramework.Core.Models;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        /// <summary>
        /// Get both Max Discount Amount and Date for each documents
        /// </summary>
        /// <param name="listGridObjDetail"></param>
        /// <param name="listCashDiscountTermsIDs"></param>
        public void GetCashDiscountTerms(List<GridObjDetail> listGridObjDetail, List<Tuple<double, string>> listCashDiscountTermsIDs, DateTime discountDate)
        {
            // Make a request to retrieve all the required IDs simultaneously
            SmartResponse smartResponseTerms = SmartApp.SageControllers.CashDiscountTerms.Get("CashDiscountTermsID In(" + string.Join(",", listCashDiscountTermsIDs.Select(x => x.Item2).ToArray()) + ")");

            // Any non-OK status leaves every row unchanged.
            if (smartResponseTerms.Status == HttpStatusCode.OK)
            {
                // Map the data obtained from SmartResponse by creating an object that is semantically equivalent using SmartFramework.Core.Models.CashDiscountTerms
                List<CashDiscountTerms> sdCashDiscountTermsList = ((List<object>)(dynamic)smartResponseTerms.Data).ConvertAll(o => (CashDiscountTerms)o);

                // Choose between DiscountPeriod1 and DiscountPeriod2
                listGridObjDetail.ForEach(x =>
                {
                    // Rows whose terms ID is not among the loaded records are skipped entirely,
                    // including their discounted due amount.
                    var discountCashDiscountTerms = sdCashDiscountTermsList.Find(y => y.CashDiscountTermsID == Convert.ToDouble(x.CashDiscountTermID));

                    if (discountCashDiscountTerms != null)
                    {
                        bool insideDiscountPercentPeriod = false;

                        // The cast truncates toward zero, so 10.9 elapsed days counts as 10.
                        int DaysPastDue = (int)discountDate.Subtract(Convert.ToDateTime(x.DocumentDate)).TotalDays;

                        // Example: 10 days elapsed with DiscountPeriod1 of 15 and 2% on 1000 due
                        // adds 20 and leaves 5 days.
                        if (DaysPastDue < discountCashDiscountTerms.DiscountPeriod1 && discountCashDiscountTerms.DiscountPercent != 0)
                        {
                            x.DiscountPercent = discountCashDiscountTerms.DiscountPercent;
                            // The += adds to whatever DiscountAmount already holds rather than
                            // replacing it.
                            x.DiscountAmount += (double)x.DocumentDueAmmount * (discountCashDiscountTerms.DiscountPercent / 100);
                            x.DiscountDaysPastDue = discountCashDiscountTerms.DiscountPeriod1 - DaysPastDue;
                            insideDiscountPercentPeriod = true;
                        }

                        // The second tier is reached only when the first tier did not apply.
                        if(!insideDiscountPercentPeriod && DaysPastDue < discountCashDiscountTerms.DiscountPeriod2 && discountCashDiscountTerms.DiscountPercent1 != 0 && discountCashDiscountTerms.DiscountPercent1 != 0)
                        {
                            x.DiscountPercent = discountCashDiscountTerms.DiscountPercent1;
                            x.DiscountAmount += (double)x.DocumentDueAmmount * (discountCashDiscountTerms.DiscountPercent1 / 100);
                            // Convert.ToInt32 rounds instead of truncating, so this elapsed-day
                            // count can be one more than DaysPastDue.
                            x.DiscountDaysPastDue = discountCashDiscountTerms.DiscountPeriod2 - Convert.ToInt32(discountDate.Subtract(Convert.ToDateTime(x.DocumentDate)).TotalDays);
                        }
                        
                        // This is set for every matched row, even when neither tier applied. In
                        // that case it equals the due amount minus any earlier DiscountAmount.
                        x.DocumentDueAmmountWithDiscount = x.DocumentDueAmmount - x.DiscountAmount;
                    }
                });
            }
        }
    }
}
