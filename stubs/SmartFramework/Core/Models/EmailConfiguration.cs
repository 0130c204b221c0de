// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.EmailConfiguration).
using System.Collections.Generic;
using Newtonsoft.Json;
using SmartFramework.Core.Enums;

namespace SmartFramework.Core.Models
{
    public class EmailConfiguration
    {
        public string Account { get; set; }

        public string DisplayName { get; set; }

        public Enums.Enums.EmailMethod Method { get; set; }

        public string Host { get; set; }

        public int Port { get; set; } = 25;

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool EnableSsl { get; set; }

        public bool ForceTls { get; set; }

        [JsonIgnore]
        public bool ForceTls12 { get => ForceTls; set => ForceTls = value; }

        public string Type { get; set; }

        public string Template { get; set; }

        public List<MappingField> Mapping { get; set; } = new List<MappingField>();
    }
}
