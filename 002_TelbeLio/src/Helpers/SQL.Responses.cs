using System.Collections.Generic;
using TelbeLio.Models;

namespace TelbeLio.Helpers
{
    public partial class SQL
    {
        public List<UxSDPayResponses> GetUniquePayHeadersIdResponses(string msgId)
        {
            return SmartApp.DTO.Query<UxSDPayResponses>("SELECT MIN(Id) AS Id, HeaderID, MsgId, MIN(Date) AS Date FROM UX_SD_Pay_Responses WHERE MsgId = @msgId GROUP BY HeaderID, MsgId", new { msgId });
        }
    }
}
