// Stands in for the Sage 50c open company (S50cSys22.CompanyType)
namespace S50cSys22
{
    public interface _CompanyType
    {
        string Name { get; }
    }

    public class CompanyType : _CompanyType
    {
        public string Name { get; set; } = "Empresa Demonstração";
    }
}
