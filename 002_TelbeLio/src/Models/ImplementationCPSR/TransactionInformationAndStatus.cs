/*
 * Holds one transaction's status record: its identifiers, a list of status reason codes, a charges
 * amount and party, and an original transaction reference, mostly exposed through plain get/set
 * properties. The reason-code list drives all the computed members. IsValid and IsLackOfFunds each
 * test whether the list holds exactly one specific code, and IsValidHolder turns IsValid into a
 * fixed status line. StatusReasonInformationHolder renders the whole list as readable text in list
 * order. The constructor creates an empty list, so these computed members can be read before any
 * codes are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelbeLio.Models.ImplementationCPSR
{
    public class TransactionInformationAndStatus
    {
        private string strStatusId;
        private string strOriginalEndToEndId;
        /// <summary>
        /// Backs StatusReasonInformation. The getter returns this same list object, so callers may
        /// add codes to it directly instead of assigning a new list.
        /// </summary>
        private List<string> strStatusReasonInformation;
        private string strAccountServicerReference;
        /// <summary>
        /// Backs ChargesInformationAmount. Being a decimal, it reads 0 until a value is set.
        /// </summary>
        private decimal strChargesInformationAmount;
        private string strChargesInfoPartyBIC;

        public TransactionInformationAndStatus()
        {
            // Starts with an empty list, so IsValid and IsLackOfFunds read false and
            // StatusReasonInformationHolder returns an empty string until codes are added.
            StatusReasonInformation = new List<string>();
        }

        public Boolean IsValid
        {
            get
            {
                // Valid only when the list holds exactly one code and that code is ACCP. For
                // example, ["ACCP"] gives true, while ["ACCP", "AM04"] gives false because the
                // count is two, and an empty list gives false.
                if ((StatusReasonInformation.Count) == 1)
                {
                    return StatusReasonInformation[0] == ("ACCP");
                }
                else
                {
                    return false;
                }
            }
        }


        public Boolean IsLackOfFunds
        {
            get
            {
                // As with IsValid, a match needs a single-entry list. AM04 alongside any other
                // code reads false, so a list such as ["AM04", "AB05"] is not reported as lack of
                // funds.
                if (StatusReasonInformation.Count == 1)
                {
                    if (StatusReasonInformation[0] == "AM04")
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
        }
        public String StatusId
        {
            get
            {
                return this.strStatusId;
            }
            set
            {
                this.strStatusId = value;
            }
        }

        /// <summary>
        /// Text form of IsValid for display. It only says valid or invalid and carries no reason
        /// detail; StatusReasonInformationHolder supplies the detail.
        /// </summary>
        public String IsValidHolder
        {
            get
            {
                if ((this.IsValid))
                {
                    return ("TRANSACTION STATUS: VALID");
                }
                else
                {
                    return ("TRANSACTION STATUS: INVALID");
                }
            }
        }

        public String OriginalEndToEndId
        {
            get
            {
                return this.strOriginalEndToEndId;
            }
            set
            {
                this.strOriginalEndToEndId = value;
            }
        }


        /// <summary>
        /// The setter stores the given list reference without copying it, so later changes to the
        /// caller's list are seen by IsValid, IsLackOfFunds and the text holder.
        /// </summary>
        public List<string> StatusReasonInformation
        {
            get
            {
                return this.strStatusReasonInformation;
            }
            set
            {
                this.strStatusReasonInformation = value;
            }
        }

        public String StatusReasonInformationHolder
        {
            get
            {
                // Builds the text by appending each code's description in list order. An empty
                // list leaves the text empty.
                String strStatusReasonInformation = string.Empty;
                foreach (String strStatusReasonInformationValue in StatusReasonInformation)
                {
                    // Codes are matched by exact, case-sensitive string comparison, so a lowercase
                    // "acpp"-style variant falls to the default branch.
                    switch ((strStatusReasonInformationValue))
                    {
                        case ("AB05"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, timeout, beneficiary agent has not replied";
                            break;
                        case ("ACCP"):
                            strStatusReasonInformation = strStatusReasonInformation + "Accepted, clearing in process";
                            break;
                        case ("AM01"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, amount exceeds agreed limit";
                            break;
                        case ("AM02"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, amount exceeds specific operator limit";
                            break;
                        case ("AM04"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, insufficient funds";
                            break;
                        case ("AM05"):
                            strStatusReasonInformation = strStatusReasonInformation + "Duplication";
                            break;
                        case ("BE01"):
                            strStatusReasonInformation = strStatusReasonInformation + "Ultimate customer identification missing or invalid";
                            break;
                        case ("BE05"):
                            strStatusReasonInformation = strStatusReasonInformation + "Invalid CreditorAgent";
                            break;
                        case ("CNOR"):
                            strStatusReasonInformation = strStatusReasonInformation + "Customer not registered for desired service";
                            break;
                        case ("CUST"):
                            strStatusReasonInformation = strStatusReasonInformation + "Customer Decision";
                            break;
                        case ("CUTA"):
                            strStatusReasonInformation = strStatusReasonInformation + "Customer Initiated Transaction Advice";
                            break;
                        case ("ED05"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, settlement failed";
                            break;
                        case ("FF01"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, invalid file format";
                            break;
                        case ("FF05"):
                            strStatusReasonInformation = strStatusReasonInformation + "Invalid Control Sum";
                            break;
                        case ("MD01"):
                            strStatusReasonInformation = strStatusReasonInformation + "No Mandate";
                            break;
                        case ("MD02"):
                            strStatusReasonInformation = strStatusReasonInformation + "Missing Creditor Name or Identification";
                            break;
                        case ("MD06"):
                            strStatusReasonInformation = strStatusReasonInformation + "Refund Request By End Customer";
                            break;
                        case ("MD07"):
                            strStatusReasonInformation = strStatusReasonInformation + "End customer deceased";
                            break;
                        case ("RC01"):
                            strStatusReasonInformation = strStatusReasonInformation + "Abort, BIC incorrect";
                            break;
                        // Codes with no listed description are appended unchanged, so unknown
                        // codes still appear in the text.
                        default:
                            strStatusReasonInformation = strStatusReasonInformation + strStatusReasonInformationValue;
                            break;
                    }

                    // A comma and space follow each entry whose value differs from the list's last
                    // entry. For ["ACCP", "AM04"], ACCP differs from AM04 and gets a separator,
                    // while AM04 does not. The result is "Accepted, clearing in process, Abort,
                    // insufficient funds".
                    if (!(strStatusReasonInformationValue.Equals(StatusReasonInformation.Last())))
                    {
                        strStatusReasonInformation = strStatusReasonInformation + ", ";
                    }

                }

                return strStatusReasonInformation;
            }
        }

        public String AccountServicerReference
        {
            get
            {
                return this.strAccountServicerReference;
            }
            set
            {
                this.strAccountServicerReference = value;
            }
        }

        /// <summary>
        /// The amount is stored and returned unchanged. No range check is applied, so a negative or
        /// zero amount is kept as given.
        /// </summary>
        public decimal ChargesInformationAmount
        {
            get
            {
                return this.strChargesInformationAmount;
            }
            set
            {
                this.strChargesInformationAmount = value;
            }
        }

        public string ChargesInfoPartyBIC
        {
            get
            {
                return this.strChargesInfoPartyBIC;
            }
            set
            {
                this.strChargesInfoPartyBIC = value;
            }
        }

        /// <summary>
        /// Auto-property with no initializer, so it stays null until a reference is assigned, and
        /// nothing in this class reads it.
        /// </summary>
        public OriginalTransactionReference OriginalTransactionReference
        {
            get;
            set;
        }


    }
}
