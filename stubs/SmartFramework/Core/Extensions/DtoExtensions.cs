// Stands in for the maker's SmartFramework (SmartFramework.Core.Extensions.DtoExtensions).
using SmartFramework.Core.Data;

namespace SmartFramework.Core.Extensions
{
    public static class DtoExtensions
    {
        public static T QueryFirstOrDefault<T>(DTO dto, string sql, object param = null, int? commandTimeout = null)
        {
            return dto.QueryFirstOrDefault<T>(sql, param, commandTimeout);
        }
    }
}
