/*
 * Helpers for the payment-provider screens. They check whether source documents are configured for
 * a provider in the global App.Settings, bind check-box combos, apply a shared look to C1FlexGrid
 * grids with optional selection columns, and encrypt or decrypt the credential fields of a
 * SettingsModel in place. The only state the class holds is SmartApp, and only its Logger is used,
 * from the catch blocks. EncryptSettings and DecryptSettings walk the same fields with the same
 * key, so a field added to one must be added to the other.
 */
using C1.Win.FlexGrid;
using PresentationControls;
using SmartFramework.Core.Enums;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CheckEnum = C1.Win.FlexGrid.CheckEnum;

namespace TelbeLio.Sage50c.Helpers
{
    public class PayHelper
    {
        /// <summary>
        /// Used only for SmartApp.Logger when a method catches an exception; the constructor stores
        /// it without checking it.
        /// </summary>
        public ISmartApp SmartApp { get; set; }

        public PayHelper(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        /// <summary>
        /// Returns true only when the provider's Documents list yields at least one document ID
        /// source and at least one serial source across all its documents; the two need not come
        /// from the same document. A provider value with no case leaves both lists empty and gives
        /// false, and any exception is logged and also gives false.
        /// </summary>
        public bool ExistsDocumentsConfigured(PayProvider payProvider)
        {
            var result = false;

            try
            {
                var TransDocumentIDSources = new List<string>();
                var TransSerialSources = new List<string>();

                switch (payProvider)
                {
                    case PayProvider.Multibanco:

                        // Two separate passes over the same Documents list. Each source is wrapped
                        // in single quotes, so a document with TransDocumentIDSource {"FT"} adds
                        // "'FT'". Only the counts are read below, so the quoting does not change
                        // the result.
                        App.Settings.MB.Documents.ForEach(c => TransDocumentIDSources.AddRange(c.TransDocumentIDSource.Select(s => string.Concat("'", s, "'")).ToList()));
                        App.Settings.MB.Documents.ForEach(c => TransSerialSources.AddRange(c.TransSerialSource.Select(s => string.Concat("'", s, "'")).ToList()));

                        break;

                    case PayProvider.DirectDebit:

                        App.Settings.DD.Documents.ForEach(c => TransDocumentIDSources.AddRange(c.TransDocumentIDSource.Select(s => string.Concat("'", s, "'")).ToList()));
                        App.Settings.DD.Documents.ForEach(c => TransSerialSources.AddRange(c.TransSerialSource.Select(s => string.Concat("'", s, "'")).ToList()));

                        break;
                }

                // Example: documents with ID sources {"FT"} and {} and serial sources {} and {}
                // give counts 1 and 0, so the result is false.
                result = TransDocumentIDSources.Count > 0 && TransSerialSources.Count > 0;
            }
            catch (Exception ex)
            {
                // Only the first inner exception's message is included, not deeper ones; the same
                // format is repeated in the other catch blocks.
                var message = $"Error: {ex.Message}. InnerException: {(ex.InnerException != null ? ex.InnerException.Message : string.Empty)}. StackTrace: {ex.StackTrace}.";

                SmartApp.Logger.Error(message);
            }

            return result;
        }

        /// <summary>
        /// Display, single-item display and value all use the item's Name property, so the combo
        /// shows and reports item names only.
        /// </summary>
        public void InitializeCheckBoxComboBox(CheckBoxComboBox checkBoxComboBox, ListSelectionWrapper<ComboboxItem> dataSource)
        {
            checkBoxComboBox.DataSource = dataSource;

            checkBoxComboBox.DisplayMemberSingleItem = "Name";
            checkBoxComboBox.DisplayMember = "Name";
            checkBoxComboBox.ValueMember = "Name";
        }

        /// <summary>
        /// A null grid is ignored. ApplyBaseStyle is told to allow check boxes when either
        /// check-box column is requested. AllowDragging false forces dragging off; true leaves
        /// whatever ApplyBaseStyle set. The "Selected" and "SelectedDiscount" columns are found by
        /// name, and a grid lacking one simply skips that block.
        /// </summary>
        public void SetDataGridBaseSettings(C1FlexGrid grid, bool checkBoxColumn = false, bool checkedValue = false, bool checkBoxColumnDiscount = false, bool checkedValueDiscount = false, bool multiSelect = false, bool AllowDragging = true)
        {
            if (grid == null)
            {
                return;
            }

            FlexGridHelper.ApplyBaseStyle(grid, (checkBoxColumn || checkBoxColumnDiscount), multiSelect);
            if (!AllowDragging) grid.AllowDragging = AllowDraggingEnum.None;

            if (grid.Cols.Contains("Selected"))
            {
                var col = grid.Cols["Selected"];

                // The column stays in the grid when hidden, so callers can still read its values;
                // editing follows visibility, so a hidden column cannot be toggled by the user.
                col.Visible = checkBoxColumn;
                col.AllowSorting = false;
                col.AllowEditing = checkBoxColumn;
                col.Width = 30;
                col.Caption = string.Empty;
                col.TextAlign = TextAlignEnum.CenterCenter;
                col.TextAlignFixed = TextAlignEnum.CenterCenter;
                col.ImageAlign = ImageAlignEnum.CenterCenter;
                col.ImageAlignFixed = ImageAlignEnum.CenterCenter;

                if (checkBoxColumn)
                {
                    // Row 0 is a header only when the grid has fixed rows; with Rows.Fixed at 0,
                    // row 0 would be a data row, so no header check box is set.
                    if (grid.Rows.Fixed > 0)
                    {
                        var cr = grid.GetCellRange(0, col.Index);

                        // Sets the header cell's initial check state from checkedValue; nothing
                        // here links it to the data rows.
                        cr.Checkbox = checkedValue ? CheckEnum.Checked : CheckEnum.Unchecked;
                    }
                }
            }

            // Unlike "Selected", this column keeps its own width and caption and gets no header
            // check box.
            if (grid.Cols.Contains("SelectedDiscount"))
            {
                var col = grid.Cols["SelectedDiscount"];

                col.Visible = checkBoxColumnDiscount;
                col.AllowSorting = false;
                col.AllowEditing = checkBoxColumnDiscount;
                col.TextAlign = TextAlignEnum.CenterCenter;
                col.TextAlignFixed = TextAlignEnum.CenterCenter;
                col.ImageAlign = ImageAlignEnum.CenterCenter;
                col.ImageAlignFixed = ImageAlignEnum.CenterCenter;
            }
        }

        /// <summary>
        /// Changes the given object in place and returns the same instance. Null or empty fields
        /// are skipped, so they stay empty. The three MB grids are read without null checks, and an
        /// exception stops the walk partway: fields already encrypted stay encrypted, the error is
        /// logged rather than rethrown, and the object is still returned. Nothing marks a model as
        /// encrypted, so callers must track which state it is in.
        /// </summary>
        public SettingsModel EncryptSettings(SettingsModel settings)
        {
            try
            {
                // Easypay rows: account ID and API key.
                settings.MB.Easypay.Grid.ForEach(c =>
                {
                    if (!string.IsNullOrEmpty(c.AccountID))
                    {
                        c.AccountID = CryptoUtility.Encrypt(c.AccountID, CryptoUtility.GenericKey);
                    }

                    if (!string.IsNullOrEmpty(c.ApiKey))
                    {
                        c.ApiKey = CryptoUtility.Encrypt(c.ApiKey, CryptoUtility.GenericKey);
                    }
                });

                // Ifthenpay rows for MB: entity, sub-entity and back-office key.
                settings.MB.Ifthenpay.Grid.ForEach(c =>
                {
                    if (!string.IsNullOrEmpty(c.Entity))
                    {
                        c.Entity = CryptoUtility.Encrypt(c.Entity, CryptoUtility.GenericKey);
                    }

                    if (!string.IsNullOrEmpty(c.SubEntity))
                    {
                        c.SubEntity = CryptoUtility.Encrypt(c.SubEntity, CryptoUtility.GenericKey);
                    }

                    if (!string.IsNullOrEmpty(c.BackOfficeKey))
                    {
                        c.BackOfficeKey = CryptoUtility.Encrypt(c.BackOfficeKey, CryptoUtility.GenericKey);
                    }
                });

                // Sibs rows: only the client ID is transformed.
                settings.MB.Sibs.Grid.ForEach(c =>
                {
                    if (!string.IsNullOrEmpty(c.ClientID))
                    {
                        c.ClientID = CryptoUtility.Encrypt(c.ClientID, CryptoUtility.GenericKey);
                    }
                });

                // The PBL section is optional: the null-conditional chain skips it when PBL, its
                // Ifthenpay or its Grid is null, unlike the MB grids above.
                if (settings.PBL?.Ifthenpay?.Grid != null)
                {
                    settings.PBL.Ifthenpay.Grid.ForEach(c =>
                    {
                        if (!string.IsNullOrEmpty(c.GatewayKey))
                        {
                            c.GatewayKey = CryptoUtility.Encrypt(c.GatewayKey, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MultibancoEntity))
                        {
                            c.MultibancoEntity = CryptoUtility.Encrypt(c.MultibancoEntity, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MultibancoSubEntity))
                        {
                            c.MultibancoSubEntity = CryptoUtility.Encrypt(c.MultibancoSubEntity, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MultibancoGatewayKey))
                        {
                            c.MultibancoGatewayKey = CryptoUtility.Encrypt(c.MultibancoGatewayKey, CryptoUtility.GenericKey);
                        }
                        if (!string.IsNullOrEmpty(c.MBWayGatewayKey))
                        {
                            c.MBWayGatewayKey = CryptoUtility.Encrypt(c.MBWayGatewayKey, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.BackOfficeKey))
                        {
                            c.BackOfficeKey = CryptoUtility.Encrypt(c.BackOfficeKey, CryptoUtility.GenericKey);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                var message = $"Error: {ex.Message}. InnerException: {(ex.InnerException != null ? ex.InnerException.Message : string.Empty)}. StackTrace: {ex.StackTrace}.";

                SmartApp.Logger.Error(message);
            }

            return settings;
        }

        /// <summary>
        /// Mirror of EncryptSettings, applying Decrypt with the same GenericKey to exactly the same
        /// fields in the same order. It is also in place with the same partial-failure behaviour.
        /// Calling it on a model that is already decrypted would run Decrypt on plain text, because
        /// nothing here detects the state.
        /// </summary>
        public SettingsModel DecryptSettings(SettingsModel settings)
        {
            try
            {
                settings.MB.Easypay.Grid.ForEach(c =>
                {
                    if (!string.IsNullOrEmpty(c.AccountID))
                    {
                        c.AccountID = CryptoUtility.Decrypt(c.AccountID, CryptoUtility.GenericKey);
                    }

                    if (!string.IsNullOrEmpty(c.ApiKey))
                    {
                        c.ApiKey = CryptoUtility.Decrypt(c.ApiKey, CryptoUtility.GenericKey);
                    }
                });

                settings.MB.Ifthenpay.Grid.ForEach(c =>
                {
                    if (!string.IsNullOrEmpty(c.Entity))
                    {
                        c.Entity = CryptoUtility.Decrypt(c.Entity, CryptoUtility.GenericKey);
                    }

                    if (!string.IsNullOrEmpty(c.SubEntity))
                    {
                        c.SubEntity = CryptoUtility.Decrypt(c.SubEntity, CryptoUtility.GenericKey);
                    }

                    if (!string.IsNullOrEmpty(c.BackOfficeKey))
                    {
                        c.BackOfficeKey = CryptoUtility.Decrypt(c.BackOfficeKey, CryptoUtility.GenericKey);
                    }
                });

                settings.MB.Sibs.Grid.ForEach(c =>
                {
                    if (!string.IsNullOrEmpty(c.ClientID))
                    {
                        c.ClientID = CryptoUtility.Decrypt(c.ClientID, CryptoUtility.GenericKey);
                    }
                });

                // Same optional guard as in EncryptSettings, so a model without PBL settings
                // decrypts its MB grids only.
                if (settings.PBL?.Ifthenpay?.Grid != null)
                {
                    settings.PBL.Ifthenpay.Grid.ForEach(c =>
                    {
                        if (!string.IsNullOrEmpty(c.GatewayKey))
                        {
                            c.GatewayKey = CryptoUtility.Decrypt(c.GatewayKey, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MultibancoEntity))
                        {
                            c.MultibancoEntity = CryptoUtility.Decrypt(c.MultibancoEntity, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MultibancoSubEntity))
                        {
                            c.MultibancoSubEntity = CryptoUtility.Decrypt(c.MultibancoSubEntity, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MultibancoGatewayKey))
                        {
                            c.MultibancoGatewayKey = CryptoUtility.Decrypt(c.MultibancoGatewayKey, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.MBWayGatewayKey))
                        {
                            c.MBWayGatewayKey = CryptoUtility.Decrypt(c.MBWayGatewayKey, CryptoUtility.GenericKey);
                        }

                        if (!string.IsNullOrEmpty(c.BackOfficeKey))
                        {
                            c.BackOfficeKey = CryptoUtility.Decrypt(c.BackOfficeKey, CryptoUtility.GenericKey);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                var message = $"Error: {ex.Message}. InnerException: {(ex.InnerException != null ? ex.InnerException.Message : string.Empty)}. StackTrace: {ex.StackTrace}.";

                SmartApp.Logger.Error(message);
            }

            return settings;
        }
    }
}
