using System;

namespace C1.Win.FlexGrid
{
    // Condition class holds the definition of a condition for a column filter
    public class Condition
    {
        private ConditionFilter _filter;
        private ConditionOperator _operator;
        private object _parameter;
        private const StringComparison cmp = StringComparison.CurrentCultureIgnoreCase;

        // Creates a condition for the filter, copying the settings of another condition if given.
        public Condition(ConditionFilter filter, Condition condition)
        {
            _filter = filter;
            if (condition != null)
            {
                _parameter = condition.Parameter;
                _operator = condition.Operator;
                IsAnd = condition.IsAnd;
            }
        }

        public Condition(ConditionFilter filter) : this(filter, null)
        {
        }

        public Condition(ConditionFilter filter, ConditionOperator conditionOperator = ConditionOperator.None, object parameter = null, bool chainWithAnd = true)
        {
            _filter = filter;
            Operator = conditionOperator;
            Parameter = parameter;
            IsAnd = chainWithAnd;
        }

        // form chainig decision
        public bool IsAnd
        {
            get; set;
        } = true;

        // returns true if there is a condition set through the Operator and Parameter properties
        public bool IsActive
        {
            get
            {
                if (IsCellBased) return true;
                if (_operator == 0 || _parameter == null) return false;
                if (_operator == ConditionOperator.Today && !_filter.IsDateColumn) return false;
                return true;
            }
        }

        // gets a value that indicates that the condition is based on cell content
        public bool IsCellBased
        {
            get
            {
                return _operator == ConditionOperator.IsBlank ||
                    _operator == ConditionOperator.IsDistinct ||
                    _operator == ConditionOperator.IsDuplicate ||
                    _operator == ConditionOperator.IsUnique;
            }
        }

        // the actual condition operator
        public ConditionOperator Operator
        {
            get { return _operator; }
            set
            {
                if (_operator == value) return;
                _operator = value;
                if (_operator == ConditionOperator.Today) _parameter = DateTime.Today;
            }
        }

        // the parameter for the condition. A string wil be set for the Contains and similar operators
        public object Parameter
        {
            get { return _parameter; }
            set
            {
                if (_parameter == value) return;
                if (_operator != ConditionOperator.Today)
                {
                    _parameter = value;
                    return;
                }
                _parameter = DateTime.Today;
            }
        }

        internal ConditionFilter Filter
        {
            get { return _filter; }
            set
            {
                if (_filter == value) return;
                _filter = value;
            }
        }

        // clear the condition
        public void Clear()
        {
            Operator = ConditionOperator.None;
            Parameter = null;
            IsAnd = true;
        }

        // entry point for filter evaluation
        public bool Apply(object value)
        {
            if (IsCellBased) return MatchesCellValue(value);
            if (_parameter == null || _operator == 0) return true;
            bool vd = value == null || value == DBNull.Value;
            bool pd = _parameter == null || _parameter == DBNull.Value || (vd && Object.Equals(_parameter, String.Empty));

            switch (_operator)
            {
                case ConditionOperator.None: return true;
                case ConditionOperator.Equals: return (vd || pd) ? vd == pd : (CompareTo(value, _parameter) == 0);
                case ConditionOperator.NotEquals: return (vd || pd) ? vd != pd : (CompareTo(value, _parameter) != 0);
                case ConditionOperator.GreaterThan: return ((vd || pd) ? false : CompareTo(value, _parameter) > 0);
                case ConditionOperator.LessThan: return ((vd || pd) ? false : CompareTo(value, _parameter) < 0);
                case ConditionOperator.GreaterThanOrEqualTo: return ((vd || pd) ? vd == pd : CompareTo(value, _parameter) >= 0);
                case ConditionOperator.LessThanOrEqualTo: return ((vd || pd) ? vd == pd : CompareTo(value, _parameter) <= 0);
                case ConditionOperator.Contains: return (vd || pd) ? false : value.ToString().IndexOf(_parameter.ToString(), cmp) > -1;
                case ConditionOperator.DoesNotContain: return ((vd || pd) ? false : value.ToString().IndexOf(_parameter.ToString(), cmp) < 0);
                case ConditionOperator.BeginsWith: return (vd || pd) ? false : value.ToString().StartsWith(_parameter.ToString(), cmp);
                case ConditionOperator.EndsWith: return (vd || pd) ? false : value.ToString().EndsWith(_parameter.ToString(), cmp);
                case ConditionOperator.Today: return !_filter.IsDateColumn ? true : (_filter.IsDateColumn && (vd || pd)) ? vd == pd : CompareTo(value, _parameter) == 0;
                default: return true;
            }
        }

        // apply a condition based on cell content
        internal bool MatchesCellValue(object v)
        {
            if (!IsCellBased) return true;

            if (Operator == ConditionOperator.IsBlank)
            {
                return (v == null || v == DBNull.Value || v as string == string.Empty) ? true : false;
            }

            if (Operator == ConditionOperator.IsDistinct)
            {
                if (_filter.ValueSet == null) _filter.ValueSet = new System.Collections.Generic.HashSet<object>();
                object key = v == null ? "<NULL>" : v;
                if (!_filter.ValueSet.Contains(key))
                {
                    _filter.ValueSet.Add(key);
                    return true;
                }
                return false;
            }
            if (_filter.ValueCounts == null) _filter.ValueCounts = new System.Collections.Generic.Dictionary<object, int>();
            if (_filter.ValueCounts.Count == 0)
            {
                // initialize the value counts
                var g = _filter.Grid;
                int c = _filter.ColumnIndex;
                if (g != null && c >= 0 && c < g.Cols.Count)
                {
                    for (int r = g.Rows.Fixed + g.Rows.Frozen; r < g.Rows.Count; r++)
                    {
                        object key = g[r, c] == null ? "<NULL>" : g[r, c];
                        if (!_filter.ValueCounts.ContainsKey(key))
                        {
                            _filter.ValueCounts[key] = 1;
                        }
                        else
                        {
                            _filter.ValueCounts[key]++;
                        }
                    }
                }
            }
            object k = v == null ? "<NULL>" : v;
            int nVal = _filter.ValueCounts.ContainsKey(k) ? _filter.ValueCounts[k] : 0;
            switch (Operator)
            {
                case ConditionOperator.IsDuplicate: return nVal > 1;
                case ConditionOperator.IsUnique: return nVal == 1;
                default:
                    break;
            }
            return true;
        }

        private static int CompareTo(object v1, object v2)
        {
            if (v1 == null || v1 == DBNull.Value) v1 = String.Empty;
            if (v1 is string)
                return String.Compare((string)v1, v2.ToString(), cmp);

            bool convError = false;
            try
            {
                v2 = Convert.ChangeType(v2, v1.GetType());
            }
            catch (Exception)
            {
                convError = true;
            }
            if (convError)
            {
                try
                {
                    v1 = Convert.ChangeType(v1, v2.GetType());
                }
                catch (Exception)
                {
                }
            }
            try
            {
                return ((IComparable)v1).CompareTo(v2);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }


}
