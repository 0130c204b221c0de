// Stands in for ADO's recordset (ADODB.Recordset) over the rows of a query on the company database
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace ADODB
{
    public class Recordset
    {
        private readonly List<object[]> _rows = new List<object[]>();
        private int _position;
        private bool _open = true;

        public Recordset()
        {
            Fields = new Fields();
        }

        public Fields Fields { get; }

        public int RecordCount
        {
            get
            {
                return _rows.Count;
            }
        }

        public bool EOF
        {
            get
            {
                return _position >= _rows.Count;
            }
        }

        public void MoveNext()
        {
            if (EOF)
            {
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            }
            _position++;
        }

        public void Close()
        {
            if (!_open)
            {
                throw new InvalidOperationException("Operation is not allowed when the object is closed.");
            }
            _open = false;
        }

        internal object CurrentValue(int index)
        {
            if (!_open)
            {
                throw new InvalidOperationException("Operation is not allowed when the object is closed.");
            }
            if (EOF)
            {
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            }
            return _rows[_position][index];
        }

        public static Recordset Load(DbDataReader reader)
        {
            var recordset = new Recordset();
            var types = new DataTypeEnum[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                types[i] = TypeOf(reader.GetDataTypeName(i));
            }
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                recordset._rows.Add(row);
            }
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i] == DataTypeEnum.adVariant)
                {
                    var first = recordset._rows.Find(r => r[i] != null && r[i] != DBNull.Value);
                    types[i] = first == null ? DataTypeEnum.adVarWChar : TypeOfValue(first[i]);
                }
                recordset.Fields.Add(new Field(recordset, i, reader.GetName(i), types[i]));
                foreach (var row in recordset._rows)
                {
                    row[i] = Convert(row[i], types[i]);
                }
            }
            return recordset;
        }

        private static DataTypeEnum TypeOf(string declared)
        {
            var name = (declared ?? string.Empty).ToLowerInvariant();
            if (name.Contains("bigint"))
            {
                return DataTypeEnum.adBigInt;
            }
            if (name.Contains("tinyint"))
            {
                return DataTypeEnum.adTinyInt;
            }
            if (name.Contains("smallint"))
            {
                return DataTypeEnum.adSmallInt;
            }
            if (name.Contains("int"))
            {
                return DataTypeEnum.adInteger;
            }
            if (name.Contains("bit") || name.Contains("bool"))
            {
                return DataTypeEnum.adBoolean;
            }
            if (name.Contains("money"))
            {
                return DataTypeEnum.adCurrency;
            }
            if (name.Contains("float") || name.Contains("real") || name.Contains("double"))
            {
                return DataTypeEnum.adDouble;
            }
            if (name.Contains("decimal") || name.Contains("numeric"))
            {
                return DataTypeEnum.adNumeric;
            }
            if (name.Contains("date") || name.Contains("time"))
            {
                return DataTypeEnum.adDBTimeStamp;
            }
            if (name.Contains("uniqueidentifier"))
            {
                return DataTypeEnum.adGUID;
            }
            if (name.Contains("char") || name.Contains("text") || name.Contains("clob"))
            {
                return DataTypeEnum.adVarWChar;
            }
            if (name.Contains("blob") || name.Contains("binary") || name.Contains("image"))
            {
                return DataTypeEnum.adLongVarBinary;
            }
            return DataTypeEnum.adVariant;
        }

        private static DataTypeEnum TypeOfValue(object value)
        {
            switch (value)
            {
                case long _:
                    return DataTypeEnum.adBigInt;
                case double _:
                    return DataTypeEnum.adDouble;
                case byte[] _:
                    return DataTypeEnum.adLongVarBinary;
                default:
                    return DataTypeEnum.adVarWChar;
            }
        }

        private static object Convert(object value, DataTypeEnum type)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }
            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                case DataTypeEnum.adInteger:
                case DataTypeEnum.adSmallInt:
                case DataTypeEnum.adTinyInt:
                    var number = System.Convert.ToInt64(value, culture);
                    return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
                case DataTypeEnum.adBigInt:
                    return System.Convert.ToInt64(value, culture);
                case DataTypeEnum.adBoolean:
                    return value is string text ? text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) : System.Convert.ToInt64(value, culture) != 0;
                case DataTypeEnum.adCurrency:
                case DataTypeEnum.adNumeric:
                    return System.Convert.ToDecimal(value, culture);
                case DataTypeEnum.adDouble:
                    return System.Convert.ToDouble(value, culture);
                case DataTypeEnum.adDBTimeStamp:
                    return value is string date ? DateTime.Parse(date, culture) : System.Convert.ToDateTime(value, culture);
                case DataTypeEnum.adGUID:
                    return value is string guid ? new Guid(guid) : value;
                case DataTypeEnum.adVarWChar:
                    return System.Convert.ToString(value, culture);
                default:
                    return value;
            }
        }
    }
}
