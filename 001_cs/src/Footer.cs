/*
 * Holds a grid's footer configuration as a tree. A Footers object owns a FooterCollection of
 * FooterDescription rows, and each row holds an observable list of AggregateDefinition cells.
 * Every setter that changes a footer setting, and every change to either collection, reports back
 * to the grid through UpdateFooters, but only when the value really differs and a grid reference
 * is present. Grid references flow downward: each collection change assigns the grid to every
 * description, and each description passes it on to its aggregates. Footers also exposes the list
 * of footer rows, sizes the fixed footer band, and resolves which column an aggregate targets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Drawing;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class Footers
    {
        private C1FlexGridBase _flexGrid;
        /// <summary>
        /// False keeps the footers as the last rows; true pins them to the bottom of the grid, as
        /// the Fixed description says.
        /// </summary>
        private bool _fixed = false;
        private FooterCollection _fdCollection = null;

        internal Footers(C1FlexGridBase flexGrid)
        {
            _flexGrid = flexGrid;
            // The collection gets the same grid so its change handler can pass the grid to new
            // descriptions and refresh the footers.
            _fdCollection = new FooterCollection(flexGrid);
        }

        [C1Description("FootersFixed", "Defines whether the footers will be fixed at the bottom of grid or will be last rows.")]
        [DefaultValue(false)]
        public bool Fixed
        {
            get { return _fixed; }
            set 
            { 
                // Assigning the current value again does nothing, so no footer refresh is
                // triggered.
                if (_fixed != value)
                {
                    _fixed = value;
                    if (_flexGrid != null)
                    {
                        _flexGrid.UpdateFooters();
                    }
                }
            }
        }

        [C1Description("FootersDescriptions", "Gets the FooterDescription collection. Each FooterDescription contains information for one footer row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FooterCollection Descriptions
        {
            get { return _fdCollection; }
        }

        /// <summary>
        /// Follows the Windows Forms ShouldSerialize convention, so the designer writes the
        /// Descriptions collection only when it holds at least one footer.
        /// </summary>
        private bool ShouldSerializeDescriptions()
        {
            return _fdCollection.Count > 0;
        }

        #region Internal methods

        /// <summary>
        /// FooterRows hands out this same instance rather than a copy, so callers fill and clear it
        /// in place.
        /// </summary>
        private readonly List<Row> _footerRows = new List<Row>();

        /// <summary>
        /// Gets all created footer rows.
        /// </summary>
        internal List<Row> FooterRows
        {
            get
            {
                return _footerRows;
            }
        }

        internal bool HasFixedFooters
        {
            get
            {
                // Needs both the flag and at least one footer row, so Fixed set to true with no
                // rows yet still counts as no fixed footers.
                return Fixed && FooterRows.Count > 0;
            }
        }

        /// <summary>
        /// Gets a rectange that defines fixed footer area.
        /// </summary>
        /// <returns>A rectange that defines fixed footer area.</returns>
        internal Rectangle GetFooterBounds()
        {
            // The band spans the full client width and is anchored to the bottom edge. For
            // example, with a client Bottom of 400 and a FixedFooterHeight of 44, the band starts
            // at Y 356 with height 44; without fixed footers it is a zero-height rectangle at the
            // bottom.
            return new Rectangle(
                0,
                _flexGrid.ClientRectangle.Bottom - FixedFooterHeight,
                _flexGrid.ClientRectangle.Width,
                FixedFooterHeight);
        }

        /// <summary>
        /// Gets the total display height of the fixed footer rows.
        /// </summary>
        internal int FixedFooterHeight
        {
            get
            {
                if (!HasFixedFooters)
                {
                    return 0;
                }

                // Sums the displayed height of each footer row; two rows of 22 pixels give 44.
                int rowHeight = 0;
                foreach (Row fr in FooterRows)
                {
                    rowHeight += fr.HeightDisplay;
                }
                return rowHeight;
            }
        }

        /// <summary>          
        /// founds a column but doesnt use different logic (as in a DataModel.SearchPosition)
        /// to define column position by a column name or a column index.
        /// In case an aggregate has a valid column index this method will use this index as a column
        /// postition and ignores any column names. 
        /// </summary>
        internal Column ResolveColumn(AggregateDefinition aggregate)
        {
            // A usable index wins over the name. With 5 columns, Column 3 returns Cols[3] even if
            // PropertyName names another column. Column 7 is out of range, so the lookup falls
            // back to PropertyName.
            if (aggregate.Column != -1 && aggregate.Column < _flexGrid.Cols.Count)
            {
                return _flexGrid.Cols[aggregate.Column];
            }
            else if (!string.IsNullOrEmpty(aggregate.PropertyName))
            {
                return _flexGrid.Cols[aggregate.PropertyName];
            }

            // Reached when the index is -1 or too large and no name is set.
            return null;
        }

        #endregion Internal methods
    }

    public class FooterCollection : ObservableCollection<FooterDescription>
    {
        C1FlexGridBase _flexGrid;

        public FooterCollection(C1FlexGridBase view) : base()
        {
            _flexGrid = view;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Subscribers to CollectionChanged are notified before the grid is adjusted below.
            base.OnCollectionChanged(e);

            // A non-empty footer collection switches off Transposed; the AllowPinning setter
            // applies the same rule.
            if (Count > 0)
            {
                if (_flexGrid.Transposed)
                {
                    _flexGrid.Transposed = false;
                }
            }

            // The grid is reassigned to every item on each change, so inserted or replaced
            // descriptions are linked no matter how they were added.
            foreach (FooterDescription d in this)
            {
                d.Grid = _flexGrid;
            }

            if (_flexGrid != null)
            {
                _flexGrid.UpdateFooters();
            }
        }
    }

    /// <summary>
    /// Represents extended cell description of footer area
    /// </summary>
    public class FooterDescription
    {
        /// <summary>
        /// Stays null until a FooterCollection assigns it. While it is null, changes to this
        /// description do not refresh any grid.
        /// </summary>
        C1FlexGridBase _flexGrid = null;

        internal C1FlexGridBase Grid
        {
            get 
            { 
                return _flexGrid; 
            }
            set 
            {
                // Passing the grid down lets each aggregate's own setters refresh the same grid.
                if (_flexGrid != value)
                {
                    _flexGrid = value;

                    foreach(AggregateDefinition ad in _defs)
                    {
                        ad.View = Grid;
                    }
                }
            }
        }

        private string _caption = "";
        private ObservableCollection<AggregateDefinition> _defs;
        /// <summary>
        /// Backs the internal Position property and starts at -1.
        /// </summary>
        private int _rowHeight = -1;

        /// <summary>
        /// Creates the FooterDescription class instance
        /// </summary>
        public FooterDescription()
        {
            _defs = new ObservableCollection<AggregateDefinition>();
            // Subscribing here means adding or removing an aggregate links it to the current grid
            // and refreshes the footers.
            _defs.CollectionChanged += new NotifyCollectionChangedEventHandler(DefinitionCollection_CollectionChanged);
        }

        private void DefinitionCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Newly added aggregates receive the current grid, or null if the description is not
            // yet in a collection.
            foreach (AggregateDefinition ad in _defs)
            {
                ad.View = Grid;
            }

            if (Grid != null)
            {
                Grid.UpdateFooters();
            }
        }

        /// <summary>
        /// Gets or sets a caption for the footer
        /// </summary>
        [C1Description("FootersDescriptionCaption", "Get or sets a caption for the footer.")]
        [DefaultValue("")]
        public string Caption
        {
            // A null caption reads back as an empty string. The setter compares against the raw
            // field, so switching between null and "" still counts as a change.
            get { return (_caption == null) ? "" : _caption; }
            set 
            { 
                if (_caption != value)
                {
                    _caption = value;
                    if (Grid != null)
                    {
                        Grid.UpdateFooters();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a collection of aggregates
        /// </summary>
        [C1Description("FootersDescriptionAggregates", "Gets the AggregateDefinition collection.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<AggregateDefinition> Aggregates
        {
            get { return _defs;}
        }

        /// <summary>
        /// Same designer convention as ShouldSerializeDescriptions: the aggregates are serialized
        /// only when present.
        /// </summary>
        private bool ShouldSerializeAggregates()
        {            
            return _defs.Count > 0;
        }

        #region Internal methods

        internal int Position
        {
            get
            {
                return _rowHeight;
            }
            set
            {
                _rowHeight = value;
            }
        }

        #endregion Internal methods
    }

    /// <summary>
    /// Represents an area that contains aggregates
    /// </summary>
    [TypeConverter(typeof(C1.Win.FlexGrid.Util.DisablePropConverter))]
    public class AggregateDefinition
    {
        #region Public properties

        /// <summary>
        /// Context version of the grid
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1FlexGridBase View { get; set; }

        /// <summary>
        /// Name of column should be used
        /// </summary>
        [C1Description("FootersAggregateDefPropName", "Gets or sets the name of column should be used. It is used if Column property is not filled (equals -1).")]
        [C1Category("Column")]
        [DefaultValue("")]
        public string PropertyName
        {
            // Like Caption, a stored null reads back as an empty string.
            get { return (_propName == null) ? "" : _propName; }
            set 
            { 
                if (_propName != value)
                {
                    _propName = value;
                    if (View != null)
                    {
                        View.UpdateFooters();
                    }
                }
            }
        }

        internal bool IsPropertyNameReadOnly()
        {
            // Read-only as soon as an index is set. ResolveColumn still falls back to the name
            // when that index is not below the column count.
            return Column > -1;
        }

        /// <summary>
        /// Column should be used
        /// </summary>
        [C1Description("FootersAggregateDefColumn", "Gets or sets the index of column should be used.")]
        [C1Category("Column")]
        [DefaultValue(-1)]
        public int Column
        {
            get { return _column; }
            set
            {
                if (_column != value)
                {
                    // Every setter in this class follows the same pattern: store the new value,
                    // then ask the owning grid to refresh its footers if one is attached.
                    _column = value;
                    if (View != null)
                    {
                        View.UpdateFooters();
                    }
                }
            }
        }

        /// <summary>
        /// Caption for the cell
        /// </summary>
        [C1Description("FootersAggregateDefCaption", "Gets or sets a caption for the cell.")]
        [C1Category("Data")]
        [DefaultValue("")]
        public string Caption
        {
            get { return (_caption == null) ? "" : _caption; }
            set 
            {
                if (_caption != value)
                {
                    _caption = value;
                    if (View != null)
                    {
                        View.UpdateFooters();
                    }
                }
            }
        }

        /// <summary>
        /// Aggregate for the cell
        /// </summary>
        [C1Description("FootersAggregateDefAggregate", "Gets or sets an aggregate for the cell.")]
        [C1Category("Data")]
        [DefaultValue(AggregateEnum.None)]
        public AggregateEnum Aggregate
        {
            get { return _agg; }
            set
            {
                if (_agg != value)
                {
                    _agg = value;
                    if (View != null)
                    {
                        View.UpdateFooters();
                    }
                }
            }
        }

        /// <summary>
        /// None is the default, which leaves Expression editable and in use for the cell.
        /// </summary>
        private AggregateEnum _agg = AggregateEnum.None;

        /// <summary>
        /// Aggregate flags for the cell 
        /// </summary>
        [C1Description("FootersAggregateDefAggregateFlags", "Gets or sets the aggregate flags for the cell.")]
        [C1Category("Data")]
        [DefaultValue(AggregateFlags.ExcludeNodes)]
        public AggregateFlags AggregateFlags
        {
            get { return _flags; }
            set
            {
                if (_flags != value)
                {
                    _flags = value;
                    if (View != null)
                    {
                        View.UpdateFooters();
                    }
                }
            }
        }

        /// <summary>
        /// Expression for the cell. It is used if the _agg is not set (equals AggregateEnum.None)
        /// </summary>
        [C1Description("FootersAggregateDefExpression", "Gets or sets en expression for the cell. It is used if the Aggregate property is not set (equals AggregateEnum.None).")]
        [C1Category("Data")]
        [DefaultValue("")]
        [Browsable(true)]
        [Editor(typeof(ExpressionUITypeEditor), typeof(UITypeEditor))]
        public string Expression
        {
            get { return _expr; }
            set 
            { 
                if (_expr != value)
                {
                    _expr = value;
                    if (View != null)
                    {
                        View.UpdateFooters();
                    }
                }
            }
        }

        internal bool IsExpressionReadOnly()
        {
            // Expression can be edited only while no aggregate is chosen.
            return Aggregate != AggregateEnum.None;
        }
        #endregion Public properties

        #region Private properties
        /// <summary>
        /// -1 means no column index, so ResolveColumn looks the column up by PropertyName.
        /// </summary>
        private int _column = -1;
        private string _caption = "";
        private string _propName = "";
        private string _expr = "";
        #endregion Private properties

        /// <summary>
        /// Matches the DefaultValue attribute on AggregateFlags, so an unchanged value is not
        /// serialized by the designer.
        /// </summary>
        private AggregateFlags _flags = AggregateFlags.ExcludeNodes;
    }
}
