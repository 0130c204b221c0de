/*
 * Holds an ordered list of filter conditions for one grid column, combines them into a single
 * pass/fail test for a cell value, and saves and loads them as XML. The conditions live in an
 * observable collection whose change handler links each added condition back to this filter and
 * empties the cached value set and counts when the list is cleared. Giving the filter a grid and
 * column decides whether the column holds DateTime values. Loading replaces the list, saving
 * writes only active conditions, and Apply folds the active ones from left to right.
 */
namespace C1.Win.FlexGrid
{
    public class ConditionFilter : BaseFilter
    {
        public System.Collections.ObjectModel.ObservableCollection<Condition> Conditions { get; private set; } = new System.Collections.ObjectModel.ObservableCollection<Condition>();

        private C1FlexGridBase flexGrid;
        private int columnIndex = -1;
        internal const string NullMarker = "<NULL>";
        private bool isDateColumn;
        private System.Collections.Generic.HashSet<object> valueSet;
        private System.Collections.Generic.Dictionary<object, int> valueCounts;

        public ConditionFilter()
        {
            // The handler is attached before the first condition is added so that this default
            // condition also gets its Filter link.
            Conditions.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnConditionsChanged);
            Conditions.Add(new Condition(this));
        }

        private void OnConditionsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (object item in e.NewItems)
                    ((Condition)item).Filter = this;
            }

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                foreach (object item in e.OldItems)
                    ((Condition)item).Filter = this;
            }

            // Clear() on an ObservableCollection raises Reset, so every Clear of Conditions also
            // empties the cached value set and counts while keeping both objects.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                ValueSet?.Clear() ;
                ValueCounts?.Clear() ;
            }
        }

        private bool HasActiveConditions
        {
            get
            {
                // True as soon as at least one condition is active; an empty list gives false.
                return System.Linq.Enumerable.Count<Condition>(System.Linq.Enumerable.Where<Condition>((System.Collections.Generic.IEnumerable<Condition>)Conditions, (Condition condition) => { return condition.IsActive; })) > 0;
            }
        }

        internal C1FlexGridBase Grid
        {
            get
            {
                return flexGrid;
            }
            set
            {
                // IsDateColumn is recomputed only when the grid really changes.
                if (flexGrid == value) return;

                flexGrid = value;
                IsDateColumn = CheckIsDateColumn();
            }
        }

        internal int ColumnIndex
        {
            get
            {
                return columnIndex;
            }
            set
            {
                if (columnIndex == value) return;

                columnIndex = value;
                IsDateColumn = CheckIsDateColumn();
            }
        }

        internal bool IsDateColumn
        {
            get
            {
                return isDateColumn;
            }
            set
            {
                isDateColumn = value;
            }
        }

        private bool CheckIsDateColumn()
        {
            // With no grid, a negative index or an index past the last column, the column is
            // treated as not holding dates.
            if (Grid == null || ColumnIndex < 0 || ColumnIndex >= Grid.Cols.Count)
                return false;
            return Grid.Cols[ColumnIndex].DataType == typeof(System.DateTime);
        }

        /// <summary>
        /// Writes both fields directly instead of using the Grid and ColumnIndex setters, so
        /// IsDateColumn is computed once, after both values are in place.
        /// </summary>
        internal void SetColumn(C1FlexGridBase grid, int index)
        {
            flexGrid = grid;
            columnIndex = index;
            IsDateColumn = CheckIsDateColumn();
        }

        internal System.Collections.Generic.HashSet<object> ValueSet
        {
            get
            {
                return valueSet;
            }
            set
            {
                valueSet = value;
            }
        }

        internal System.Collections.Generic.Dictionary<object, int> ValueCounts
        {
            get
            {
                return valueCounts;
            }
            set
            {
                valueCounts = value;
            }
        }

        public override void ReadXmlDefinition(System.Xml.XmlReader xmlReader)
        {
            ReadConditions(xmlReader, GetDataType(xmlReader));
        }

        internal void ReadConditions(System.Xml.XmlReader reader, System.Type dataType)
        {
            // The Clear raises Reset, which empties the value caches; the placeholder keeps one
            // condition in the list even if the XML has no Condition elements.
            Conditions.Clear();
            Conditions.Add(new Condition(this));

            bool firstRead = false;
            bool hasAndConditions = false;
            bool andConditions = true;

            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    bool parsedAndConditions;

                    // Every element is checked for an AndConditions attribute, including the
                    // enclosing element, and the last value found is kept.
                    if (bool.TryParse(reader.GetAttribute("AndConditions"), out parsedAndConditions))
                    {
                       andConditions = parsedAndConditions;
                       hasAndConditions = true ;
                    }

                    if (reader.Name == "Condition")
                    {
                        Condition condition = new Condition(this);
                        ConditionOperator conditionOperator = ConditionOperator.None;

                        // If the Operator attribute is missing or unparsable, the condition keeps
                        // the operator its constructor gave it.
                        if (System.Enum.TryParse<ConditionOperator>(reader.GetAttribute("Operator"), out conditionOperator))
                            condition.Operator = conditionOperator;

                        string attribute = reader.GetAttribute("Parameter");

                        // The parameter is converted using the column data type taken from the
                        // same reader.
                        if (attribute != null)
                            condition.Parameter = DecodeXmlValue(attribute, dataType);

                        bool chainingWithAnd = true;

                        if (bool.TryParse(reader.GetAttribute("ChainingWithAnd"), out chainingWithAnd))
                            condition.IsAnd = chainingWithAnd;

                        // The first Condition element replaces the placeholder instead of being
                        // appended, so loading one condition yields a list of exactly one.
                        if (!firstRead)
                        {
                            Conditions[0] = condition;
                            firstRead = true;
                        }
                        else
                        {
                            // A stored AndConditions value is applied only to the second
                            // condition, overriding its ChainingWithAnd; for example
                            // AndConditions="false" on the enclosing element makes conditions 1
                            // and 2 combine with Or.
                            if (Conditions.Count == 1 & hasAndConditions)
                                condition.IsAnd = andConditions;
                            Conditions.Add(condition);
                        }
                    }
                }
            }
        }

        public override void WriteXmlDefinition(System.Xml.XmlWriter xmlWriter)
        {
            // With no active condition nothing is written, not even an empty ConditionFilter
            // element.
            if (!HasActiveConditions)
                return ;

            xmlWriter.WriteStartElement("ConditionFilter");

            // Inactive conditions are skipped, so after a reload the remaining conditions sit at
            // lower indexes than before.
            foreach (Condition condition in System.Linq.Enumerable.Where<Condition>((System.Collections.Generic.IEnumerable<Condition>)Conditions, (Condition c) => { return c.IsActive; }))
                WriteCondition(xmlWriter, condition);

            xmlWriter.WriteEndElement();
        }

        private void WriteCondition(System.Xml.XmlWriter writer, Condition condition)
        {
            if (condition.IsActive)
            {
                writer.WriteStartElement("Condition");
                writer.WriteAttributeString("Operator", condition.Operator.ToString());
                writer.WriteAttributeString("Parameter", EncodeXmlValue(condition.Parameter));
                // Chaining is stored on each condition; no AndConditions attribute is written, so
                // loading relies on ChainingWithAnd.
                writer.WriteAttributeString("ChainingWithAnd", EncodeXmlValue(condition.IsAnd));
                writer.WriteEndElement();
            }
        }

        [global::System.Obsolete("Use Conditions[0] to get te first filter condition and Conditions[index] to get a filter condition with a certain index.")]
        public Condition Condition1
        {
            get
            {
                // Reading this property can change the collection: it adds a default condition
                // when the list is empty.
                if (Conditions.Count == 0)
                    Conditions.Add(new Condition(this));

                return Conditions[0];
            }
        }

        [global::System.Obsolete("Use Conditions[1] to get te first filter condition and Conditions[index] to get a filter condition with a certain index.")]
        public Condition Condition2
        {
            get
            {
                // Pads the list with default conditions until a second one exists, raising an Add
                // change for each.
                while (Conditions.Count < 2)
                    Conditions.Add(new Condition(this));

                return Conditions[1];
            }
        }

        [global::System.Obsolete("Use Conditions[1].IsAnd instead of AndConditions. No need to set up AndConditions if there is only one filter condition. Use Conditions[index].IsAnd to get a value that determines whether current condition is combined with the previous condition using the 'And' operator.")]
        public bool AndConditions
        {
            get
            {
                // Both the getter and the setter go through Condition2, so either one can create a
                // second condition.
                return Condition2.IsAnd;
            }
            set
            {
                Condition2.IsAnd = value;
            }
        }

        public ConditionFilter Clone()
        {
            // MemberwiseClone copies the Conditions reference, so a new collection is assigned
            // before anything is added, and its handler points to the clone so each copied
            // condition is linked to the clone.
            var clone = (ConditionFilter)MemberwiseClone();
            clone.Conditions = new System.Collections.ObjectModel.ObservableCollection<Condition>();
            clone.Conditions.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(clone.OnConditionsChanged);
            foreach (Condition condition in Conditions)
                clone.Conditions.Add(new Condition(clone, condition));
            // The caches are dropped so the clone never shares a HashSet or Dictionary with the
            // original; grid, column index and the date flag are copied.
            clone.valueSet = null;
            clone.valueCounts = null;
            return clone;
        }

        public override bool IsActive
        {
            get { return HasActiveConditions; }
        }

        public override void Reset()
        {
            // Leaves exactly one default condition, the same state a new filter starts in.
            Conditions.Clear();
            Conditions.Add(new Condition(this));

            ValueSet?.Clear();
            ValueCounts?.Clear();
        }

        public override bool Apply(object value)
        {
            Condition condition = System.Linq.Enumerable.FirstOrDefault<Condition>(Conditions, (Condition c)=>{ return  c.IsActive; });

            // With no active condition every value passes.
            if (condition == null)
                return true;

            // The first active condition seeds the result, and its IsAnd is ignored.
            bool result = condition.Apply(value);

            // Conditions are combined strictly from left to right with no precedence: for A=true,
            // B=false with Or, C=false with And, true|false gives true, then true&false gives
            // false.
            for (int i = Conditions.IndexOf(condition) + 1; i < Conditions.Count; i++)
            {
                // Inactive conditions in between are skipped without affecting the result.
                if (Conditions[i].IsActive)
                {
                    bool flag = Conditions[i].Apply(value);

                    if (Conditions[i].IsAnd)
                        result &= flag;
                    else
                        result |= flag;
                }
            }

            return result;
        }

        public override IC1ColumnFilterEditor GetEditor()
        {
            // Each call creates a new editor instance.
            return new ConditionFilterEditor();
        }
    }
}
