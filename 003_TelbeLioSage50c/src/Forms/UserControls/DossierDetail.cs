using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    public class DossierDetail : UserControl
    {
        private C1FlexGrid _flexGrid;

        public DossierDetail()
        {
            _flexGrid = new C1FlexGrid
            {
                Dock = DockStyle.Fill,
                AllowEditing = false,
                ExtendLastCol = true,
                SelectionMode = SelectionModeEnum.Row
            };
            Controls.Add(_flexGrid);
        }

        public ISmartApp SmartApp { get; set; }

        public List<UX_SD_Pay_Headers> Headers { get; set; } = new List<UX_SD_Pay_Headers>();

        public void LoadData()
        {
            var headerIds = (Headers ?? new List<UX_SD_Pay_Headers>()).Select(header => header.ID).ToList();

            if (headerIds.Count == 0)
            {
                _flexGrid.DataSource = null;
                return;
            }

            _flexGrid.DataSource = SmartApp.DTO.GetDataTable(
                "SELECT D.HeaderID, D.Document, D.PartyID, C.OrganizationName, D.DueAmount, D.Reference, D.Success, D.Active, " +
                "D.UX_SD_Pay_Details_Error_Code_ID_Description FROM UX_SD_Pay_Details D LEFT JOIN Customer C ON C.CustomerID = D.PartyID " +
                $"WHERE D.HeaderID IN ({string.Join(",", headerIds)}) ORDER BY D.HeaderID, D.ID",
                15);
        }
    }
}
