// Stands in for the Sage 50c sales-document window: new, open, save and delete a document, raising the document events with its ItemTransaction
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using S50cBL22;
using S50cBO22;
using S50cDL22;
using S50cSys22;

namespace SageHost
{
    public class SalesDocumentWindow : EntityWindow
    {
        private readonly DSOItemTransaction _transactions = new DSOItemTransaction();
        private readonly BSOItemTransaction _bso = new BSOItemTransactionClass();
        private readonly TextBox _document;
        private readonly TextBox _serie;
        private readonly TextBox _number;
        private readonly TextBox _customer;
        private readonly DateTimePicker _date;
        private readonly DateTimePicker _due;
        private readonly Label _total;
        private readonly ListBox _extraFields;
        private readonly DataGridView _lines = new DataGridView { Dock = DockStyle.Fill };

        public SalesDocumentWindow(ExtenderEvents events) : base(events, "Documentos de venda")
        {
            _document = AddField("Documento", new TextBox { Text = "FT" });
            _serie = AddField("Série", new TextBox { Text = DateTime.Today.Year.ToString(CultureInfo.InvariantCulture) });
            _number = AddField("Número", new TextBox());
            _customer = AddField("Cliente", new TextBox());
            _date = AddField("Data", new DateTimePicker());
            _due = AddField("Vencimento", new DateTimePicker());
            _total = AddField("Total", new Label());
            _extraFields = AddField("Campos extra", new ListBox { Height = 60 });
            _lines.Columns.Add("Description", "Descrição");
            _lines.Columns.Add("Quantity", "Quantidade");
            _lines.Columns.Add("Price", "Preço");
            var lines = new TabPage("Linhas");
            lines.Controls.Add(_lines);
            Tabs.TabPages.Insert(1, lines);
        }

        protected override ExtendedPropertyList InitializeData()
        {
            return new ExtendedPropertyList { ["m_BSOItemTransaction"] = _bso };
        }

        protected override void NewEntity()
        {
            _bso.Transaction = new ItemTransaction { TransDocument = _document.Text, TransSerial = _serie.Text };
            Display();
            Events.RaiseNew(_bso.Transaction);
            Report("Novo documento");
        }

        protected override void LoadEntity()
        {
            var number = double.Parse(_number.Text, CultureInfo.InvariantCulture);
            Events.RaiseBeforeLoad(new ExtendedPropertyList { ["TransDocument"] = _document.Text, ["TransSerial"] = _serie.Text, ["TransDocNumber"] = number });
            var transaction = _transactions.GetItemTransaction(DocumentTypeEnum.dcTypeSale, _serie.Text, _document.Text, number);
            if (transaction == null)
            {
                Report("O documento " + _document.Text + " " + _serie.Text + "/" + number + " não existe");
                return;
            }
            _bso.Transaction = transaction;
            Display();
            Events.RaiseLoad(transaction);
            Report("Documento " + Name(transaction) + " aberto");
        }

        protected override void SaveEntity()
        {
            var transaction = _bso.Transaction;
            Read(transaction);
            if (transaction.TransDocNumber <= 0)
            {
                transaction.TransDocNumber = _transactions.GetNextNumber(transaction.TransSerial, transaction.TransDocument);
            }
            var data = new ExtendedPropertyList { ["ItemTransaction"] = transaction };
            if (!HostWindow.Accepted(this, Events.RaiseValidating(data)) || !HostWindow.Accepted(this, Events.RaiseSave(data)))
            {
                return;
            }
            _transactions.Save(transaction);
            Display();
            Report("Documento " + Name(transaction) + " gravado");
        }

        protected override void DeleteEntity()
        {
            var transaction = _bso.Transaction;
            if (transaction.TransDocNumber <= 0)
            {
                return;
            }
            Events.RaiseDelete(transaction);
            _transactions.Delete(transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber);
            Report("Documento " + Name(transaction) + " anulado");
            NewEntity();
        }

        private void Read(ItemTransaction transaction)
        {
            transaction.TransDocument = _document.Text;
            transaction.TransSerial = _serie.Text;
            transaction.CreateDate = _date.Value.Date;
            transaction.DeferredPaymentDate = _due.Value.Date;
            transaction.PartyID = double.Parse(_customer.Text, CultureInfo.InvariantCulture);
            var customer = new DSOCustomer().GetCustomer(transaction.PartyID) ?? throw new InvalidOperationException("O cliente " + _customer.Text + " não existe");
            transaction.PartyOrganizationName = customer.OrganizationName;
            transaction.Zone = new Zone { ZoneID = customer.ZoneID, CountryID = customer.CountryID };
            transaction.Details = new ItemTransactionDetailList();
            foreach (var row in _lines.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
            {
                var price = Convert.ToDouble(row.Cells["Price"].Value, CultureInfo.InvariantCulture);
                transaction.Details.Add(new ItemTransactionDetailClass
                {
                    Description = Convert.ToString(row.Cells["Description"].Value),
                    Quantity = Convert.ToDouble(row.Cells["Quantity"].Value ?? 1, CultureInfo.InvariantCulture),
                    UnitPrice = price,
                    TaxIncludedPrice = price
                });
            }
            if (transaction.Details.Count > 0)
            {
                transaction.TotalAmount = Math.Round(transaction.Details.Cast<ItemTransactionDetail>().Sum(d => d.Quantity * (transaction.TransactionTaxIncluded ? d.TaxIncludedPrice : d.UnitPrice)), 2);
            }
        }

        private void Display()
        {
            var transaction = _bso.Transaction;
            _document.Text = transaction.TransDocument;
            _serie.Text = transaction.TransSerial;
            _number.Text = transaction.TransDocNumber > 0 ? transaction.TransDocNumber.ToString(CultureInfo.InvariantCulture) : string.Empty;
            _customer.Text = transaction.PartyID > 0 ? transaction.PartyID.ToString(CultureInfo.InvariantCulture) : string.Empty;
            _date.Value = transaction.CreateDate;
            _due.Value = transaction.DeferredPaymentDate;
            _total.Text = transaction.TotalAmount.ToString("N2", CultureInfo.CurrentCulture);
            _lines.Rows.Clear();
            foreach (ItemTransactionDetail detail in transaction.Details)
            {
                _lines.Rows.Add(detail.Description, detail.Quantity, transaction.TransactionTaxIncluded ? detail.TaxIncludedPrice : detail.UnitPrice);
            }
            _extraFields.Items.Clear();
            foreach (ExtraField extraField in transaction.ExtraFieldList)
            {
                _extraFields.Items.Add(extraField.ExtraFieldID + ": " + extraField.TextAnswer);
            }
        }

        private static string Name(ItemTransaction transaction)
        {
            return transaction.TransDocument + " " + transaction.TransSerial + "/" + transaction.TransDocNumber;
        }
    }
}
