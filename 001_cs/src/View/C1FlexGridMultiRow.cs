using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.Win.FlexGrid.MultiRow;

namespace C1.Win.FlexGrid.View
{
    /// <summary> Multiple rows view on a FlexGrid. </summary>
    public abstract class C1FlexGridMultiRowViewBase : C1FlexGridExternalViewBase
    {
        #region abstract

        /// <summary> Gets read-only collection of column captions and layout.</summary>
        protected abstract ReadOnlyCollection<IMultiRowFieldInfo> Headers { get; }

        /// <summary> Gets read-only collection of footer captions and layout information.</summary>
        protected abstract ReadOnlyCollection<IMultiRowFieldInfo> DataFields { get; }

        #endregion

        /// <summary> Updates grid state according to this view. </summary>
        protected override void UpdateGrid()
        {
            if (FlexGrid == null)
            {
                return;
            }

            // Paired with EndUpdate below.
            FlexGrid.BeginUpdate();

            base.UpdateGrid();

            // FlexGrid is checked again because base.UpdateGrid runs in between; the layout is
            // skipped while IsUpdating is set.
            if (!IsUpdating && FlexGrid != null)
            {
                var grid = FlexGrid;

                // Copies into new arrays so the grid gets its own snapshot rather than the
                // read-only collections.
                var headers = new IMultiRowFieldInfo[Headers.Count];
                var dataFields = new IMultiRowFieldInfo[DataFields.Count];
                Headers.CopyTo(headers, 0);
                DataFields.CopyTo(dataFields, 0);

                // Brackets both assignments so headers and data fields are applied together.
                FlexGrid.DataRefresh.BeginUpdate();
                ((IFlexGridMultiRow)grid).Headers = headers;
                ((IFlexGridMultiRow)grid).DataFields = dataFields;
                FlexGrid.DataRefresh.EndUpdate();
            }

            FlexGrid.EndUpdate();
        }
    }
}
