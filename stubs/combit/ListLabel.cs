// Stands in for combit List & Label (combit.Reporting.ListLabel): keeps layouts as given and exports the data it is given, without the renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using combit.Reporting.DataProviders;
using combit.Reporting.Repository;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;

namespace combit.Reporting
{
    public class ListLabel : IDisposable
    {
        public object DataSource { get; set; }

        public LlProject AutoProjectType { get; set; } = LlProject.List;

        public string AutoProjectFile { get; set; }

        public IRepository FileRepository { get; set; }

        public void Design()
        {
            var project = AutoProjectFile;
            var layout = Encoding.UTF8.GetBytes("[Project]\r\nType=" + AutoProjectType + "\r\n");
            if (FileRepository != null)
            {
                if (!FileRepository.ContainsItem(project))
                {
                    var item = new RepositoryItem(project, Path.GetFileNameWithoutExtension(project), "ll/project/" + Extension(AutoProjectType), DateTime.UtcNow);
                    FileRepository.CreateOrUpdateItem(item, null, new MemoryStream(layout));
                }
            }
            else if (!File.Exists(project))
            {
                File.WriteAllBytes(project, layout);
            }
        }

        public void Export(ExportConfiguration configuration)
        {
            var project = configuration.ProjectFile ?? AutoProjectFile;
            var title = Path.GetFileName(project);
            if (FileRepository != null && FileRepository.ContainsItem(project))
            {
                title = FileRepository.GetItem(project).Descriptor;
                FileRepository.LoadItem(project, new MemoryStream(), CancellationToken.None);
            }
            else if (!File.Exists(project))
            {
                throw new FileNotFoundException("Project not found", project);
            }

            var lines = DataLines(DataSource).ToList();
            if (configuration.ExportTarget == LlExportTarget.Text)
            {
                File.WriteAllLines(configuration.ExportFile, new[] { title }.Concat(lines));
                return;
            }

            using (var stream = new FileStream(configuration.ExportFile, FileMode.Create))
            {
                var document = new Document(PageSize.A4);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new Paragraph(title));
                foreach (var line in lines)
                {
                    document.Add(new Paragraph(line));
                }

                document.Close();
            }
        }

        public void Dispose()
        {
        }

        private static string Extension(LlProject project)
        {
            return project == LlProject.Label ? "lbl" : project == LlProject.Card ? "crd" : "lst";
        }

        private static IEnumerable<string> DataLines(object source)
        {
            switch (source)
            {
                case null:
                    return Enumerable.Empty<string>();
                case JsonDataProvider provider:
                    return JsonLines(provider.Json);
                case string json:
                    return JsonLines(json);
                case DataSet set:
                    return set.Tables.Cast<DataTable>().SelectMany(DataLines);
                case DataTable table:
                    return new[] { table.TableName + ": " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) }
                        .Concat(table.Rows.Cast<DataRow>().Select(r => string.Join(" | ", r.ItemArray)));
                case IEnumerable items:
                    return items.Cast<object>().Select(i => string.Join(" | ", i.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(i))));
                default:
                    return DataLines(new[] { source });
            }
        }

        private static IEnumerable<string> JsonLines(string json)
        {
            return JToken.Parse(json).SelectTokens("$..*").OfType<JValue>().Select(v => v.Path + ": " + v);
        }
    }
}
