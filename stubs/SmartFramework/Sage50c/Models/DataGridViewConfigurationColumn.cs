// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Models.DataGridViewConfigurationColumn).
using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace SmartFramework.Sage50c.Models
{
    public class DataGridViewConfigurationColumn
    {
        public string ColumnName { get; set; }

        public string HeaderText { get; set; }

        [JsonIgnore]
        public string Header { get => HeaderText; set => HeaderText = value; }

        [JsonIgnore]
        public string PropertyName { get => ColumnName; set => ColumnName = value; }

        public bool Visible { get; set; }

        public int? Width { get; set; }

        public int? DisplayIndex { get; set; }

        public bool ReadOnly { get; set; }

        public string Format { get; set; }

        public string TypeName { get; set; }

        [JsonIgnore]
        public Type Type
        {
            get => string.IsNullOrEmpty(TypeName) ? null : Type.GetType(TypeName);
            set => TypeName = value?.FullName;
        }

        public DataGridViewContentAlignment Aligment { get; set; } = DataGridViewContentAlignment.MiddleLeft;

        public DataGridViewContentAlignment? HeaderAlignment { get; set; }

        public string FontFamily { get; set; }

        public int? FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public Color BackColor { get; set; }

        public string BackColorHex { get; set; }

        public Color ForeColor { get; set; }

        public string ForeColorHex { get; set; }

        public string HeaderBackColor { get; set; }

        public string HeaderForeColor { get; set; }

        public string HeaderFontFamily { get; set; }

        public int? HeaderFontSize { get; set; }

        public FontStyle? HeaderFontStyle { get; set; }
    }
}
