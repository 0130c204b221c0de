using System.Collections.Generic;
using System.IO;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Helpers
{
    public static class TemplateHelper
    {
        public static string GetBodyFromHtml(ISmartApp smartApp, string templateFile, string folder, bool companyFolder)
        {
            string directory = companyFolder ? Path.Combine(folder, smartApp.Engine.SystemSettings.Company.Name) : folder;
            string path = Path.IsPathRooted(templateFile) ? templateFile : Path.Combine(directory, templateFile);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public static string GetTemplateFileCustRes(List<MappingField> mappingFields, string caseType, string suffix)
        {
            return $"{caseType.Normalize()}{suffix}.html";
        }

        public static string GetTemplateFileSW401(List<MappingField> mappingFields)
        {
            return "SW-401.html";
        }
    }
}
