/*
 * Carries the criteria for creating a new dossier: integer ID lists per category, a due-date
 * window, debit and discount dates, a document string and an email flag.
 */
using TelbeLio.Models;
using System;
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class NewDossierFilterModel
    {
        public string DossieName { get; set; }
        public List<int> Group { get; set; }
        public List<int> Salesman { get; set; }
        public List<int> Customer { get; set; }
        public List<int> Zone { get; set; }
        public List<int> Payment { get; set; }

        public List<int> Tender { get; set; }
       
        /// <summary>
        /// These dates are not nullable, so an unset date holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DueDateStart { get; set; }
        public DateTime DueDateEnd { get; set; }
        public DateTime DebitDate { get; set; }
        public DateTime DiscountDate { get; set; }

        public string Document { get; set; }

        public bool SendEmails { get; set; }
    }
}
