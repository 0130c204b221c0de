/*
 * Design-time editor that edits a CellStyle property in a modal StyleEditorForm. The edited style
 * is merged into the existing CellStyle instance and that same reference is returned, so the
 * change is applied in place rather than by replacing the value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Design;

#region Style editor
internal class CellStyleEditor : UITypeEditor {

	#region UITypeEditor override

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { 
		return UITypeEditorEditStyle.Modal; 
	}

	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public override bool GetPaintValueSupported(ITypeDescriptorContext context) { 
		return false; 
	}

	/// <summary>
	/// Shows the style editor form to edit a <see cref="CellStyle"/> value.
	/// </summary>
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
		// Missing context, instance or provider leaves the value untouched.
		if (context == null || context.Instance == null || provider == null) {
			return value;
		}

		// service must be available
		IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
		// The service only has to exist; the form is shown with its own ShowDialog.
		if (edSvc == null) {
			return value;
		}

		var cellStyle = value as CellStyle;
		if (cellStyle == null) {
			return value;
		}

		var styleEditorForm = new StyleEditorForm(cellStyle);
		var result = styleEditorForm.ShowDialog();
		if (DialogResult.OK == result) {
			// Merging happens only on OK; any other result leaves the style unchanged.
			cellStyle.MergeWith(styleEditorForm.Style);
			GridDesigner.GridDesignerActionList actionList = context.Instance as GridDesigner.GridDesignerActionList;
			if (actionList != null) {
				// The change notification is raised only when the edit comes through the grid
				// designer's action list.
				actionList.Designer.NotifyComponentChanged();
			}
		}
		return value;
	}

	#endregion
}
#endregion Style editor
