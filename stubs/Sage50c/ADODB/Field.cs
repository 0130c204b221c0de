// Stands in for ADO's field of a recordset row (ADODB.Field)
namespace ADODB
{
    public class Field
    {
        private readonly Recordset _recordset;
        private readonly int _index;

        internal Field(Recordset recordset, int index, string name, DataTypeEnum type)
        {
            _recordset = recordset;
            _index = index;
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public DataTypeEnum Type { get; }

        public object Value
        {
            get
            {
                return _recordset.CurrentValue(_index);
            }
        }
    }
}
