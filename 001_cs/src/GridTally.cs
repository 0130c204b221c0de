using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Win.FlexGrid;

internal struct GridTally
{
    private int _count;
    private int _numericCount;
    private double _sum;
    private double _sumSquares;
    private double _min;
    private double _max;
    private HashSet<object> _distinct;

    internal void Tally(AggregateEnum type, object value)
    {
        if (value == null || value == DBNull.Value || value is string text && text.Length == 0)
        {
            return;
        }
        _count++;
        if (type == AggregateEnum.CountDistinct)
        {
            (_distinct ?? (_distinct = new HashSet<object>())).Add(value);
        }
        if (value is bool || value is DateTime || value is TimeSpan)
        {
            return;
        }
        double number;
        if (value is IConvertible && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
        {
            Add(number);
        }
    }

    internal void Tally(AggregateEnum type, double value)
    {
        _count++;
        if (type == AggregateEnum.CountDistinct)
        {
            (_distinct ?? (_distinct = new HashSet<object>())).Add(value);
        }
        Add(value);
    }

    private void Add(double number)
    {
        _min = _numericCount == 0 ? number : Math.Min(_min, number);
        _max = _numericCount == 0 ? number : Math.Max(_max, number);
        _numericCount++;
        _sum += number;
        _sumSquares += number * number;
    }

    internal decimal Value(AggregateEnum type)
    {
        double result;
        switch (type)
        {
            case AggregateEnum.Sum:
            case AggregateEnum.Percent:
                result = _sum;
                break;
            case AggregateEnum.Count:
                result = _count;
                break;
            case AggregateEnum.CountDistinct:
                result = _distinct == null ? 0 : _distinct.Count;
                break;
            case AggregateEnum.Average:
                result = _numericCount == 0 ? 0 : _sum / _numericCount;
                break;
            case AggregateEnum.Max:
                result = _max;
                break;
            case AggregateEnum.Min:
                result = _min;
                break;
            case AggregateEnum.Var:
            case AggregateEnum.Std:
            case AggregateEnum.VarPop:
            case AggregateEnum.StdPop:
                bool population = type == AggregateEnum.VarPop || type == AggregateEnum.StdPop;
                int n = population ? _numericCount : _numericCount - 1;
                double variance = n <= 0 ? 0 : (_sumSquares - _sum * _sum / _numericCount) / n;
                result = type == AggregateEnum.Std || type == AggregateEnum.StdPop ? Math.Sqrt(Math.Max(0, variance)) : variance;
                break;
            default:
                result = 0;
                break;
        }
        return double.IsNaN(result) ? 0m : result >= (double)decimal.MaxValue ? decimal.MaxValue : result <= (double)decimal.MinValue ? decimal.MinValue : (decimal)result;
    }
}
