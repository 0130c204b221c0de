/*
 * Makes sure the Sage 50c document extra field named by ExtraFieldPayByLinkDescription exists, and
 * returns its numeric id. CreateDefaultExtraField looks the field up through
 * ExtraFieldsController. When the lookup answers NotFound, it posts a 255-character text field on
 * the Documents table and reads it back. EnsureRefExtraFieldId puts a cache in
 * App.Settings.PBL.RefEFID in front of that, so the controller is consulted only while no positive
 * id is stored.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using S50cBO22;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Models;
using System;

namespace TelbeLio.Helpers
{
    public class PBLHelper
    {
        public const string ExtraFieldPayByLinkDescription = "LinkPagamento";
        private const string AplyToDocumentTable = "Documents";

        private const int LinkMaxLenght = 255;
        private readonly ISmartApp _smartApp;

        public PBLHelper(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        /// <summary>
        /// Crea il campo extra "LinkPagamento" (255 caratteri, documenti) se non gia esistente.
        /// </summary>
        public Tuple<bool, double> CreateDefaultExtraField()
        {
            // Item1 of the result is true only when this call created the field and the read-back
            // returned OK. A field that already existed leaves Item1 false even though Item2
            // carries its id.
            var respondeExFieldId = new ExtraFieldsController(_smartApp).Get(
                ExtraFieldPayByLinkDescription,
                AplyToDocumentTable
            );

            // verifica se esiste gia'
            var exists = false;
            // NaN marks "no id" and stays NaN when the response has no data to read num_id from.
            var refID = double.NaN;
            if (respondeExFieldId.Status == System.Net.HttpStatusCode.NotFound)
            {
                // crea campo extra
                var postResult = new ExtraFieldsController(_smartApp).Post(new ConfExtraFieldsClass()
                {
                    Description = ExtraFieldPayByLinkDescription,
                    AplyToTable = AplyToDocumentTable,
                    TextField = true,
                    TextFieldLenght = LinkMaxLenght
                });

                // verifica la creazione
                respondeExFieldId = new ExtraFieldsController(_smartApp).Get(
                    ExtraFieldPayByLinkDescription, 
                    AplyToDocumentTable);

                // se tutto ok
                if (respondeExFieldId.Status == System.Net.HttpStatusCode.OK)
                    exists = true;
            }

            if (respondeExFieldId?.Data != null)
            {
                var exField = respondeExFieldId.Data.Serialize<ConfExtraFieldsClass>(_smartApp.Engine.Serializer);
                refID = (double)(exField?.num_id ?? double.NaN);
            }
            
            return Tuple.Create(exists, refID);
        }

        /// <summary>
        /// Restituisce l'ID numerico (num_id) del campo extra "LinkPagamento", creandolo se non esiste.
        /// Restituisce 0 se non riesce ad ottenerlo (es. Sage non raggiungibile).
        /// </summary>
        public int EnsureRefExtraFieldId()
        {
            // A cached id counts only if it parses as a positive int. Blank, non-numeric or zero
            // values fall through to the controller lookup.
            var cached = App.Settings.PBL?.RefEFID;
            if (!string.IsNullOrWhiteSpace(cached) && int.TryParse(cached, out var v) && v > 0)
                return v;

            if (App.Settings.PBL == null)
                App.Settings.PBL = new PBLSettingsModel();

            var refID = CreateDefaultExtraField();
            // A failed lookup returns 0 without writing the cache, so the next call tries again. A
            // valid id such as 12.0 is truncated to 12 and stored as the string "12".
            if (double.IsNaN(refID.Item2) || refID.Item2 <= 0)
                return 0;

            var efNumId = (int)refID.Item2;
            App.Settings.PBL.RefEFID = efNumId.ToString();
            return efNumId;
        }
    }
}
