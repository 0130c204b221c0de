// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF.Data.Smart_Sage50C_PayEntities, a plain class over the company database).
using System;
using System.Collections.Generic;
using SmartFramework.Core.Data;

namespace SmartFramework.Sage50c.EF.Data
{
    public class Smart_Sage50C_PayEntities : IDisposable
    {
        private readonly DTO _dto;
        private List<UX_SD_Pay_Headers> _headers;
        private List<UX_SD_Pay_Details> _details;

        public Smart_Sage50C_PayEntities(DTO dto)
        {
            _dto = dto;
        }

        public List<UX_SD_Pay_Headers> UX_SD_Pay_Headers => _headers ?? (_headers = _dto.Query<UX_SD_Pay_Headers>("SELECT * FROM UX_SD_Pay_Headers"));

        public List<UX_SD_Pay_Details> UX_SD_Pay_Details => _details ?? (_details = _dto.Query<UX_SD_Pay_Details>("SELECT * FROM UX_SD_Pay_Details"));

        public void Dispose()
        {
            _headers = null;
            _details = null;
        }
    }
}
