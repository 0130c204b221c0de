// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.CashDiscountTermsController).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class CashDiscountTermsController
    {
        private readonly ISmartApp _smartApp;

        public CashDiscountTermsController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public SmartResponse Get(string filter)
        {
            try
            {
                List<object> terms = _smartApp.DTO.Query<CashDiscountTerms>("SELECT * FROM CashDiscountTerms" + (string.IsNullOrWhiteSpace(filter) ? string.Empty : " WHERE " + filter)).Cast<object>().ToList();
                return new SmartResponse(terms.Count > 0 ? HttpStatusCode.OK : HttpStatusCode.NotFound, terms);
            }
            catch (Exception ex)
            {
                _smartApp.LogController.RegisterError(ex);
                return new SmartResponse(HttpStatusCode.InternalServerError, new List<object>(), ex.Message);
            }
        }

        public CashDiscountResult CalculateDiscount(double customerID, DateTime paymentDate, double pendingAmount, List<CashDiscountTerms> terms)
        {
            int days = (paymentDate.Date - DateTime.Today).Days;
            foreach (CashDiscountTerms term in terms ?? new List<CashDiscountTerms>())
            {
                if (days < term.DiscountPeriod1 && term.DiscountPercent != 0)
                {
                    return new CashDiscountResult(customerID, term, term.DiscountPeriod1 - days, term.DiscountPercent, pendingAmount);
                }
                if (days < term.DiscountPeriod2 && term.DiscountPercent1 != 0)
                {
                    return new CashDiscountResult(customerID, term, term.DiscountPeriod2 - days, term.DiscountPercent1, pendingAmount);
                }
            }
            return new CashDiscountResult(customerID, null, 0, 0, pendingAmount);
        }

        public class CashDiscountResult
        {
            public CashDiscountResult(double customerID, CashDiscountTerms terms, int daysPastDue, double discountPercent, double pendingAmount)
            {
                CustomerID = customerID;
                CashDiscountTerms = terms;
                DaysPastDue = daysPastDue;
                DiscountPercent = discountPercent;
                DiscountAmount = Math.Round(pendingAmount * discountPercent / 100, 2);
            }

            public double CustomerID { get; }

            public CashDiscountTerms CashDiscountTerms { get; }

            public bool HasDiscount => CashDiscountTerms != null && DiscountAmount > 0;

            public int DaysPastDue { get; }

            public double DiscountPercent { get; }

            public double DiscountAmount { get; }
        }
    }
}
