// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.SmartLabelController, the data a report is printed with).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;
using RepoItemsDataType = SmartFramework.Core.Enums.Enums.RepoItemsDataType;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class SmartLabelController
    {
        private readonly ISmartApp _smartApp;

        public SmartLabelController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public string GetGeneralJSONDataForReport()
        {
            return General().ToString();
        }

        public Tuple<string, string> GenerateJSONForReport(RepoItemsDataType repoType, string layoutName, string layoutPath, List<ListLabelItemQuery> items, bool onlyActive)
        {
            JObject report = General();
            report["Layout"] = new JObject { ["Name"] = layoutName, ["Path"] = layoutPath };
            if (repoType == RepoItemsDataType.DebitAuthorization)
            {
                JArray customers = new JArray();
                foreach (ListLabelItemQuery item in items ?? new List<ListLabelItemQuery>())
                {
                    JObject party = Row("SELECT * FROM Party WHERE PartyID = @PartyID", item.PartyID);
                    if (party == null)
                    {
                        continue;
                    }
                    party["Customer"] = Row("SELECT * FROM Customer WHERE PartyID = @PartyID", item.PartyID);
                    party["BankAccounts"] = new JArray(_smartApp.DTO.Query<dynamic>("SELECT A.*, M.SepaMandateReference, M.SepaMandateDateOfSignature FROM PartyBankAccount A LEFT JOIN GUsrAccountSepaMandate M ON M.PartyID = A.PartyID AND M.AccountID = A.BankAccountID AND M.SepaMandateIsActive = 1 WHERE A.PartyID = @PartyID" + (onlyActive ? " AND IFNULL(A.IsInactive, 0) = 0" : string.Empty), new { item.PartyID })
                        .Select(r => BankAccount((IDictionary<string, object>)r)));
                    customers.Add(party);
                }
                if (customers.Count == 0)
                {
                    return Tuple.Create((string)null, "Não foram encontrados dados para o relatório " + layoutName + ".");
                }
                report["Customers"] = customers;
            }
            return Tuple.Create(report.ToString(), string.Empty);
        }

        private JObject Row(string sql, string partyID)
        {
            IDictionary<string, object> row = _smartApp.DTO.QueryFirstOrDefault<dynamic>(sql, new { PartyID = partyID });
            return row == null ? null : JObject.FromObject(row);
        }

        private static JObject BankAccount(IDictionary<string, object> row)
        {
            JObject account = JObject.FromObject(row);
            if (row["SepaMandateReference"] != null)
            {
                account["MandateReference"] = account["SepaMandateReference"];
                account["MandateSignDate"] = account["SepaMandateDateOfSignature"];
            }
            return account;
        }

        private JObject General()
        {
            S50cSys22.SystemSettings settings = _smartApp.Engine.SystemSettings;
            return new JObject
            {
                ["General"] = new JObject
                {
                    ["CompanyName"] = settings.Company?.Name,
                    ["UserName"] = settings.User?.Name,
                    ["WorkstationID"] = settings.WorkstationInfo?.WorkstationID,
                    ["AppName"] = _smartApp._appName,
                    ["Date"] = DateTime.Now
                }
            };
        }
    }
}
