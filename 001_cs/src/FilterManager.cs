using System;
using System.ComponentModel;
using C1.Win.FlexGrid;

internal class FilterManager
{
    private readonly C1FlexGridBase _grid;
    private PropertyDescriptorCollection _properties;

    internal FilterManager(C1FlexGridBase grid)
    {
        _grid = grid;
    }

    internal void UpdateColumns(ColumnCollection columns)
    {
        _properties = null;
    }

    internal PropertyDescriptorCollection GetProperties(Row row)
    {
        if (_properties == null)
        {
            var list = new System.Collections.Generic.List<PropertyDescriptor>();
            foreach (Column col in _grid.Cols)
            {
                if (col.Name.Length > 0)
                {
                    list.Add(new CellPropertyDescriptor(col.Name, col.DataType ?? typeof(object)));
                }
            }
            _properties = new PropertyDescriptorCollection(list.ToArray());
        }
        return _properties;
    }

    private class CellPropertyDescriptor : PropertyDescriptor
    {
        private readonly Type _type;

        internal CellPropertyDescriptor(string name, Type type)
            : base(name, null)
        {
            _type = type;
        }

        public override Type ComponentType => typeof(Row);

        public override bool IsReadOnly => false;

        public override Type PropertyType => _type;

        public override bool CanResetValue(object component) => false;

        public override object GetValue(object component) => ((Row)component)[Name];

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            ((Row)component)[Name] = value;
        }

        public override bool ShouldSerializeValue(object component) => false;
    }
}
