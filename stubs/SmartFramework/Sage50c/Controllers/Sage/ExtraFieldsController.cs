// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.ExtraFieldsController).
using System;
using System.Net;
using Newtonsoft.Json.Linq;
using S50cBO22;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Enums;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class ExtraFieldsController
    {
        private const int TextFieldType = 4;
        private readonly ISmartApp _smartApp;

        public ExtraFieldsController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public SmartResponse Get(string description, string aplyToTable)
        {
            ConfExtraField field = _smartApp.DTO.QueryFirstOrDefault<ConfExtraField>("SELECT * FROM ConfExtraField WHERE Description = @description AND AplyToTable = @aplyToTable", new { description, aplyToTable });
            if (field == null)
            {
                return new SmartResponse(HttpStatusCode.NotFound, null, description);
            }
            ConfExtraFieldsClass data = new ConfExtraFieldsClass
            {
                num_id = field.ExtraFieldID,
                AdditionalField = field.ExtraFieldID,
                Description = field.Description,
                AplyToTable = field.AplyToTable,
                TextField = field.FieldTypeID == TextFieldType,
                TextFieldLenght = field.TextFieldLength ?? 0
            };
            return new SmartResponse(HttpStatusCode.OK, JObject.FromObject(data, _smartApp.Engine.Serializer));
        }

        public SmartResponse Post(ConfExtraFieldsClass extraField)
        {
            try
            {
                int id = _smartApp.DTO.ExecuteScalar<int>("INSERT INTO ConfExtraField (Description, AplyToTable, DocTypeID, EntityTypeID, FieldTypeID, TextFieldLength, MandatoryLvl) VALUES (@Description, @AplyToTable, @DocTypeID, @EntityTypeID, @FieldTypeID, @TextFieldLenght, 0); SELECT CAST(SCOPE_IDENTITY() AS int);", new
                {
                    extraField.Description,
                    extraField.AplyToTable,
                    DocTypeID = (int)CbModuleEnum.Invoices,
                    EntityTypeID = (int)EntityEntityTypeIdEnum.ClientSupplier,
                    FieldTypeID = extraField.TextField ? TextFieldType : 0,
                    extraField.TextFieldLenght
                });
                extraField.num_id = id;
                extraField.AdditionalField = id;
                return new SmartResponse(HttpStatusCode.OK, JObject.FromObject(extraField, _smartApp.Engine.Serializer));
            }
            catch (Exception ex)
            {
                _smartApp.LogController.RegisterError(ex);
                return new SmartResponse(HttpStatusCode.InternalServerError, ex.Message, ex.Message);
            }
        }
    }
}
