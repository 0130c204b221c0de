using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Design;

/// <summary>
/// Modal editor for the grid's column collection.
/// </summary>
internal class GridColumnsEditor : UITypeEditor
{
    /// <summary>
    /// Edit collection with C1FlexGrid collection editor form.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="provider">IServiceProvider.</param>
    /// <param name="value">Collection instance.</param>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        if (context == null || context.Instance == null || provider == null)
            return value;

        // The editor may sit on the grid itself or on its column collection; in the latter case
        // the grid is taken from the collection.
        C1FlexGridBase grid = context.Instance as C1FlexGridBase;
        // see if the context is from the columns property
        if (grid == null)
        {
            ColumnCollection col = value as ColumnCollection;
            if (col != null && col.Grid != null)
                grid = col.Grid;
        }
        if (grid == null)
            return value;

        IWindowsFormsEditorService edSvc =
            (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        if (edSvc == null)
            return value;

        using (GridColumnEditorForm frm = new GridColumnEditorForm(grid))
        {
            // The form edits the grid directly, so nothing is assigned here. On OK the changing
            // and changed notifications are raised so the designer registers the change.
            if (edSvc.ShowDialog(frm) == DialogResult.OK)
            {
                context.OnComponentChanging();
                context.OnComponentChanged();
            }
        }
        // The same collection instance is returned in every case.
        return value;
    }

    /// <summary>
    /// Specify the modal edit style.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.Modal;
    }
}
