/*
 * Finds Multibanco (MB) payment details that are past a configured age, deactivates them in Sage
 * 50c, and manages the MB reference numbers and the pending-process detail IDs tied to them.
 * InactivateExpiredUnpaidDetailsAfterLastCheck drives the main path: it loads each detail and its
 * header, compares the detail's insert date with the server date, and reads the MB reference JSON
 * from the header. It then hands off to DeactivateDetailAndHeaderIfEmpty, which persists the
 * deactivation, cancels a header left with no active details, clears the pending-process entry and
 * deletes the used MB reference. Every database access goes through the shared _smartApp. Most
 * failures are logged and swallowed rather than thrown.
 */
using Newtonsoft.Json;
using SmartFramework.Core.Extensions;
using SmartFramework.Sage50c.EF;
using TelbeLio.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using SmartFramework.Core.Utilities;
using NLogger = NLog;

namespace TelbeLio.Helpers
{
    public class MBHelper
    {
        #region Private Members

        /// <summary>
        /// The only dependency. Every query, command, controller and log call in the class goes
        /// through it, and the constructor stores it without checking for null.
        /// </summary>
        private readonly SmartFramework.Sage50c.Interfaces.ISmartApp _smartApp;

        /// <summary>
        /// The lookup and the creation in CreateDefaultExtraField both use this name and the table
        /// below, so a change must keep them paired.
        /// </summary>
        private const string pExtraField = "ReferenciaMultibanco";
        private const string pAppliesToTable = "Documents";

        #endregion

        #region Constructor

        public MBHelper(SmartFramework.Sage50c.Interfaces.ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns (created, AdditionalField). created is true only when the first lookup gave
        /// NotFound and the lookup after the Post gives OK. When the field already existed, created
        /// stays false.
        /// </summary>
        public Tuple<bool, double> CreateDefaultExtraField()
        {
            //Obter campo extra
            var response = new SmartFramework.Sage50c.Controllers.Sage.ExtraFieldsController(_smartApp).Get(pExtraField, pAppliesToTable);

            bool created = false;
            double addField = double.NaN;

            if (response.Status == System.Net.HttpStatusCode.NotFound)
            {
                //Se não existir, criar campo extra da Sage
                var resp = new SmartFramework.Sage50c.Controllers.Sage.ExtraFieldsController(_smartApp).Post(new S50cBO22.ConfExtraFieldsClass()
                {
                    Description = pExtraField,
                    AplyToTable = pAppliesToTable,
                    TextField = true,
                    TextFieldLenght = 25
                });

                //atualiza resposta
                response = new SmartFramework.Sage50c.Controllers.Sage.ExtraFieldsController(_smartApp).Get(pExtraField, pAppliesToTable);
                // created depends on the re-read succeeding, not on the Post response.
                if (response.Status == System.Net.HttpStatusCode.OK)
                    created = true;
            }

            //Obter campo extra adicional
            var sageExtraField = ((dynamic)response.Data).ToObject<S50cBO22.ConfExtraFieldsClass>(_smartApp.Engine.Serializer);
            addField = (double)sageExtraField?.AdditionalField;

            return Tuple.Create(created, addField);
        }

        public void DeleteHeaderWithoutDetails()
        {
            // Runs a fixed command with no parameters and returns nothing to the caller.
            int result = _smartApp.DTO.Execute(SQLConstants.DELETE_HEADERS_WITHOUT_DETAILS, null);
        }

        /// <summary>
        /// True when the scalar query returns something other than null or DBNull, meaning a row
        /// exists for the reference. An exception is logged and also yields false, so callers can't
        /// tell "not found" from a failure.
        /// </summary>
        public bool CheckRefMbExists(int reference)
        {
            try
            {
                var data = _smartApp.DTO.ExecuteScalar(string.Format(SQLConstants.SELECT_MBREFERENCES_BY_REFERENCE, reference));

                return (data != null && data != DBNull.Value) ? true : false;
            }
            catch (Exception e)
            {
                _smartApp.Logger.Error(e, "Erro ao obter referência MB usada: " + e.Message + ", StackTrace:" + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns true whenever the insert completes without an exception, whatever the
        /// affected-row count.
        /// </summary>
        public bool SaveMbReference(int reference)
        {
            try
            {
                int result = _smartApp.DTO.ExecuteCommandCommandWithAffectedRows(string.Format(SQLConstants.INSERT_MBREFERENCE, reference));
                return true;
            }
            catch (Exception e)
            {
                _smartApp.Logger.Error(e, "Erro ao guardar referência na tabela USR_TelbeLio_MBReferences: " + e.Message + ", StackTrace:" + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Builds an IN list by appending the comma-joined numbers and a closing parenthesis to the
        /// constant. For example, {123, 456} adds "123,456)".
        /// </summary>
        public bool DeleteMbRefences(List<int> references)
        {
            try
            {
                int result = _smartApp.DTO.ExecuteCommandCommandWithAffectedRows(SQLConstants.DELETE_MBREFERENCE + string.Join(",", references.ToArray()) + ")");
                return true;
            }
            catch (Exception e)
            {
                _smartApp.Logger.Error(e, "Erro ao guardar referência na tabela USR_TelbeLio_MBReferences: " + e.Message + ", StackTrace:" + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Removes one detail ID from the pending-process table. Errors are logged and not
        /// rethrown.
        /// </summary>
        public void MarkProviderPaidPendingProcess(int detailId)
        {
            try
            {
                _ = _smartApp.DTO.ExecuteCommandCommandWithAffectedRows(
                    String.Format(SQLConstants.DELETE_PROVIDERPAID_PENDINGPROCESS, detailId));
            }
            catch (Exception e)
            {
                _smartApp.Logger.Error(e,
                    String.Format("Ao tentar remover detailId {0} na tabela USR_SD_Pay_Details_ProviderPaid_PendingProcess, ocorreu o seguinte erro:{1} ",
                    detailId, e.Message));
            }
        }

        /// <summary>
        /// Null or empty input returns before touching the database. Duplicates are removed first,
        /// so [5, 5, 7] appends "5,7)".
        /// </summary>
        public void ClearProviderPaidPendingProcess(IEnumerable<int> detailIds)
        {
            if (detailIds == null)
                return;

            var ids = detailIds.Distinct().ToList();
            if (ids.Count == 0)
                return;

            try
            {
                _ = _smartApp.DTO.ExecuteCommandCommandWithAffectedRows(
                    SQLConstants.DELETE_PROVIDERPAID_PENDINGPROCESS_BY_IDS +
                    string.Join(",", ids) +
                    ")");
            }
            catch (Exception e)
            {
                _smartApp.Logger.Error(e,
                    $"Erro ao tentar remover de USR_SD_Pay_Details_ProviderPaid_PendingProcess após limpeza de detalhes expirados: {e.Message}");
            }
        }

        /// <summary>
        /// Collects every DetailID into a set. If the query throws, the error is logged and
        /// whatever was collected so far is returned, possibly nothing.
        /// </summary>
        private HashSet<int> GetProviderPaidPendingProcess()
        {
            var ids = new HashSet<int>();

            try
            {
                string pSql =
$@"SELECT DetailID
FROM {SQLConstants.USR_SD_Pay_Details_ProviderPaid_PendingProcess}";

                foreach (var id in _smartApp.DTO.Query<int>(pSql))
                    ids.Add(id);
            }
            catch (Exception e)
            {
                _smartApp.Logger.Error(e,
                    $"Erro ao tentar carregar {SQLConstants.USR_SD_Pay_Details_ProviderPaid_PendingProcess}: {e.Message}");
            }

            return ids;
        }

        /// <summary>
        /// Callback optional para mostrar uma UI/Toast sobre o que foi desativado.
        /// Não é obrigatório. Poderá ser passado pelo form de consulta se existir.
        /// </summary>
        public void InactivateExpiredUnpaidDetailsAfterLastCheck(IEnumerable<int> detailIds, Action<string> onMessage = null)
        {
            // Validar configuração de limite de referência
            var mbSettings = App.Settings?.MB;
            if (mbSettings == null)
                return;

            var limitDias = App.Settings.MB.LimitReferenceDate;
            if (limitDias <= 0)
                return;

            if (detailIds == null)
                return;

            var ids = detailIds.Distinct().ToList();
            if (ids.Count == 0)
                return;

            // Tempo de servidor é suficiente; o limite é em dias inteiros.
            var now = new SmartFramework.Sage50c.Utilities.SQLUtility(this._smartApp).GetCurrentDate();

            foreach (var detailId in ids)
            {
                // Each ID costs its own detail and header queries. The parameter name ID must
                // match the SQL constant.
                var detail = SQLQueryManager(SQLConstants.SELECT_UX_SD_PAY_DETAILS_BY_ID, new { ID = detailId })
                            .FirstOrDefault();

                if (detail == null)
                    continue;

                // Diferença em dias inteiros.
                if (now.Subtract(detail.DataIns).Days <= limitDias)
                    continue;

                //obter referencia e preencher no EF
                MBReference mbRef = null;
                // The reference may be null when the header holds no readable JSON; deactivation
                // still goes ahead.
                mbRef = GetMBReferenceFromDetailHeader(detail);

                // Desativa o detalhe e, se o header ficar vazio, desativa header e marca Anuladas
                DeactivateDetailAndHeaderIfEmpty(detail, mbRef, now, limitDias, onMessage);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Prepends the detail root select to the condition. When rows come back, the header query
        /// reuses the same condition and parameters, with a closing parenthesis appended.
        /// </summary>
        private List<UX_SD_Pay_Details> SQLQueryManager(string QueryString, object parameters = null)
        {
            List<UX_SD_Pay_Details> sd_details = _smartApp.DTO.Query<UX_SD_Pay_Details>(
                SQLMappingEfConstants.pRootSDDetails + QueryString, parameters);

            if (sd_details.Count > 0)
            {
                // Headers are keyed by ID, so duplicate header IDs in the result would make
                // ToDictionary throw.
                var sdHeads = _smartApp.DTO.Query<UX_SD_Pay_Headers>(
                    SQLMappingEfConstants.pRootDetailHeaders + QueryString + ")", parameters)
                    .ToDictionary(x => x.ID, x => x);


                sd_details.ForEach(x =>
                {
                    // A detail whose HeaderID isn't among the loaded headers is left with a null
                    // header.
                    x.UX_SD_Pay_Headers = sdHeads.TryGetValue(x.HeaderID, out var header) ? header : null;
                });
            }

            return sd_details;
        }

        /// <summary>
        /// Prefers the plain JSON in XML1. Otherwise it decrypts XML with the generic key. It
        /// returns null when both are empty, the header is absent, or decryption or deserialization
        /// throws.
        /// </summary>
        private static MBReference GetMBReferenceFromDetailHeader(UX_SD_Pay_Details sdDetail)
        {
            try
            {
                var headerRef = sdDetail.UX_SD_Pay_Headers?.XML1;
                var jsonToParse =
                    !string.IsNullOrEmpty(headerRef)
                    ? sdDetail.UX_SD_Pay_Headers?.XML1
                    : (!string.IsNullOrEmpty(sdDetail.UX_SD_Pay_Headers?.XML)
                        ? SmartFramework.Core.Utilities.CryptoUtility.Decrypt(sdDetail.UX_SD_Pay_Headers?.XML, SmartFramework.Core.Utilities.CryptoUtility.GenericKey)
                        : null);

                if (string.IsNullOrEmpty(jsonToParse))
                    return null;

                return JsonConvert.DeserializeObject<MBReference>(jsonToParse);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The steps run in a fixed order. The detail is flagged in memory, then other active
        /// details in the header are counted, excluding this one. The change is then persisted with
        /// the header-cancel flag, the pending-process entry is cleared, and the MB reference is
        /// deleted; the message is built last.
        /// </summary>
        private void DeactivateDetailAndHeaderIfEmpty(
            UX_SD_Pay_Details sdDetail,
            MBReference mbReference,
            DateTime now,
            int limitDias,
            Action<string> onMessage = null)
        {
            // 1) Desativar o detalhe (campo da Sage usado para "ativo")
            sdDetail.Active = false;

            // 2) Ver se o header ficou sem detalhes ativos
            bool headerHasOtherActiveDetails =
                _smartApp.DTO.ExecuteScalar<int>(
                    SQLConstants.COUNT_UX_SD_PAY_DETAILS_ACTIVE_IN_HEADER,
                    new { HeaderID = sdDetail.HeaderID, DetailID = sdDetail.ID }) > 0;

            bool isHeaderCancelled = false;
            // A zero count means this was the header's last active detail, so the header state
            // changes in memory and isHeaderCancelled is passed to InactivateDetail.
            if (!headerHasOtherActiveDetails)
            {
                sdDetail.UX_SD_Pay_Headers.UX_SD_Pay_Headers_State_ID = 3; //Documento Anulado
                isHeaderCancelled = true;
            }

            new SQL(this._smartApp).InactivateDetail(sdDetail.ID, sdDetail.HeaderID, isHeaderCancelled);

            //remover da lista temporária
            ClearProviderPaidPendingProcess(new[] { sdDetail.ID });

            //Apaga referências de MB na tabela USR_TelbeLio_MBReferences, pois após este processo não tem relevância e não tem limite.
            if (!string.IsNullOrEmpty(mbReference?.Reference))
            {
                // Only numeric references are deleted: "123456789" is removed, while a non-numeric
                // value is skipped without error.
                if (int.TryParse(mbReference.Reference, out var intMbRef))
                {
                    _ = DeleteMbRefences(new List<int> { intMbRef });
                }
            }

            // 3) Mostrar porque foi desativado
            int daysElapsed = now.Subtract(sdDetail.DataIns).Days;

            // A referência está encriptada?
            string plainRef = null;
            // The detail's own Reference is decrypted first. If it is empty, plainRef stays null,
            // and the message falls back to the header's reference through the null-coalescing
            // operator.
            try
            {
                if (!string.IsNullOrEmpty(sdDetail.Reference))
                    plainRef = CryptoUtility.Decrypt(sdDetail.Reference, SmartFramework.Core.Utilities.CryptoUtility.GenericKey);
            }
            catch
            {
                // se falhar a desencriptar, usa o que estiver no mb
                plainRef = mbReference?.Reference;
            }

            // The "last check" timestamp shown is the detail's DataIns.
            var msg =
                string.Format("Desativado detalhe MB (SD) com referência {0}. Última consulta: {1:yyyy-MM-dd HH:mm:ss}. ", plainRef ?? mbReference?.Reference, sdDetail.DataIns) +
                string.Format("Fora do limite de {0} dia(s); decorridos {1} dia(s).", limitDias, daysElapsed);

            // The header notice goes out before the detail message, and only when a callback is
            // supplied. The log at the end always records the detail message.
            if (isHeaderCancelled && onMessage != null)
            {
                onMessage($"Cabeçalho MB (SD) {sdDetail.HeaderID} marcado como 'Anuladas' porque ficou sem detalhes.");
            }

            if (onMessage != null)
                onMessage(msg);

            _smartApp.Logger.Info(msg);
        }

        #endregion
    }
}
