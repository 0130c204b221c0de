/*
 * Design-time support for the grid control: the designer hooks the host's change, selection and
 * behavior services, adds an adorner with a glyph, and lets clicks on headers, column-resize areas
 * and the horizontal scrollbar reach the selected grid. It offers verbs and smart-tag action lists
 * that open style, column and layout dialogs or set grid and column properties. Every edit is
 * bracketed by OnComponentChanging/OnComponentChanged, mostly through NotifyComponentChanged, so
 * the host records it. Column resizes and drags made in the grid raise the same notifications.
 * Column editor links are resolved when controls are added, and a project reference to the
 * expression editor assembly is added when columns need it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior; // for BehaviorService
using System.Reflection;
using C1.Win.FlexGrid.Localization;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using C1.Design;
using EnvDTE;
using VSLangProj;
using C1.Win.Util;

namespace C1.Win.FlexGrid.Design
{
    /// <summary>
    /// C1FlexGrid designer.
    /// </summary>
    public class GridDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        /// <summary>
        /// Change service used for notifications and the ComponentAdded/ComponentChanged
        /// subscriptions; unsubscribed in Dispose.
        /// </summary>
        IComponentChangeService _changeSvc;
        ISelectionService _selSvc;
        /// <summary>
        /// Behavior service that owns the adorner collection; when the host provides none, no
        /// adorner or glyph is created.
        /// </summary>
        BehaviorService _behavior;
        Adorner _adorner;
        GlyphHost _glyph;

        /// <summary>
        /// Built on first access to Verbs and then reused.
        /// </summary>
        DesignerVerbCollection _verbs;
        /// <summary>
        /// Built on first access to ActionLists; the same collection is later cleared and refilled
        /// when switching between grid and column tasks.
        /// </summary>
        DesignerActionListCollection _alists;

        #region ** initialization

        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">The IComponent to associate the designer with.</param>
        public override void Initialize(IComponent component)
        {
            // Runs first because Control and GetService rely on the component and site that the
            // base designer stores.
            base.Initialize(component);
            var flex = component as C1FlexGridBase;
            if (flex != null)
            {
                // Column resizes and drags done directly in the grid at design time are turned
                // into change notifications, so the host sees the new layout.
                flex.AfterResizeColumn += new RowColEventHandler(flex_AfterChangeLayout);
                flex.AfterDragColumn += new DragRowColEventHandler(flex_AfterChangeLayout);
            }
            // Services come first because the glyph created in initAdorner receives them.
            initServices();
            initAdorner();
        }

        /// <summary>
        /// Looks up the host services and stores the action UI service so the action lists can hide
        /// and reshow the smart-tag panel when swapping between grid and column tasks.
        /// </summary>
        void initServices()
        {
            _changeSvc = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            _selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
            _behavior = GetService(typeof(BehaviorService)) as BehaviorService;
            ActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
            // New controls are checked against column EditorName values; component changes trigger
            // the expression-editor reference check.
            _changeSvc.ComponentAdded += new ComponentEventHandler(_changeSvc_ComponentAdded);
            _changeSvc.ComponentChanged += new ComponentChangedEventHandler(_changesSvc_ComponentChanged);
        }

        /// <summary>
        /// Creates one adorner, registers it with the behavior service, and puts a GlyphHost in it
        /// that receives the services and this designer.
        /// </summary>
        void initAdorner()
        {
            if (_behavior != null)
            {
                _adorner = new Adorner();
                _behavior.Adorners.Add(_adorner);
                _glyph = new GlyphHost(_behavior, _changeSvc, _selSvc, this, _adorner);
                _adorner.Glyphs.Add(_glyph);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the GridDesigner and optionally 
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only 
        /// unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed with new delegate instances; this works because delegates
            // compare equal when target and method match.
            var flex = Control as C1FlexGridBase;
            if (flex != null)
            {
                flex.AfterResizeColumn -= new RowColEventHandler(flex_AfterChangeLayout);
                flex.AfterDragColumn -= new DragRowColEventHandler(flex_AfterChangeLayout);
            }
            if (_behavior != null && _behavior.Adorners != null)
            {
                // Removing the adorner also takes the glyph it holds off the design surface.
                _behavior.Adorners.Remove(_adorner);
            }
            if (_changeSvc != null)
            {
                _changeSvc.ComponentAdded -= new ComponentEventHandler(_changeSvc_ComponentAdded);
                _changeSvc.ComponentChanged -= new ComponentChangedEventHandler(_changesSvc_ComponentChanged);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ** Verbs


        /// <summary>
		    /// Gets the collection of designer verbs for the C1FlexGrid.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (_verbs == null)
                {
                    // The five grid verbs come first; the base verbs are appended after them once
                    // and the combined collection is cached.
                    _verbs = new DesignerVerbCollection() {
                        new DesignerVerb(DesignStrings.StylesEllipsis,new EventHandler(editstyle_verb)),
                        new DesignerVerb(DesignStrings.DesignerEllipsis,new EventHandler(editcols_verb)),
                        new DesignerVerb(DesignStrings.LoadLayout,new EventHandler(loadlayout_verb)),
                        new DesignerVerb(DesignStrings.SaveLayout,new EventHandler(savelayout_verb)),
                        new DesignerVerb(DesignStrings.AboutFlexGrid,new EventHandler(about_verb))
                    };
                    _verbs.AddRange(base.Verbs);
                }
                return _verbs;
            }
        }

        /// <summary>
		/// Gets the collection of designer action lists that are associated with the C1FlexGrid component.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_alists == null)
                {
                    _alists = new DesignerActionListCollection();
                    // The grid-level list is the initial content; ColumnTasks and GridTasks later
                    // replace it in this same collection.
                    _alists.Add(new GridDesignerActionList(this));
                }
                return _alists;
            }
        }

        void about_verb(object sender, EventArgs e)
        {
            var flex = Control as C1FlexGridBase;
            if (flex != null)
            {
                flex.ShowAboutBox();
            }
        }

        void editstyle_verb(object sender, EventArgs e)
        {
            ShowStyleEditor();
        }

        void editcols_verb(object sender, EventArgs e)
        {
            ShowColumnEditor();
        }

        void loadlayout_verb(object sender, EventArgs e)
        {
            LoadLayoutFromFile();
        }

        void savelayout_verb(object sender, EventArgs e)
        {
            SaveLayoutToFile();
        }


        #endregion

        #region ** event handling

        /// <summary>
        /// Fires for any component added to the designer; only controls can be linked as column
        /// editors.
        /// </summary>
        void _changeSvc_ComponentAdded(object sender, ComponentEventArgs e)
        {
            Control ctl = e.Component as Control;
            if (ctl != null)
            {
                CheckEditorLinks(ctl);
            }
        }

        void _changesSvc_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // The cast yields null for components other than the grid, and the overload then
            // returns at once.
            checkExpressionEditorReference(e.Component as C1FlexGrid);
        }

        void flex_AfterChangeLayout(object sender, RowColEventArgs e)
        {
            NotifyComponentChanged();
        }

        void flex_AfterChangeLayout(object sender, DragRowColEventArgs e)
        {
            NotifyComponentChanged();
        }

        /// <summary>
        /// Links the new control to each column whose EditorName equals its Name and whose Editor
        /// is still unset; e.g., a column with EditorName "txtPrice" gets the control named
        /// "txtPrice" when it is dropped on the form. Columns that already have an Editor are left
        /// alone.
        /// </summary>
        void CheckEditorLinks(Control ctl)
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null) return;
            foreach (Column col in flex.Cols)
            {
                if (col.EditorName != null && col.Editor == null)
                    if (col.EditorName == ctl.Name)
                    {
                        col.Editor = ctl;
                    }
            }
        }

        #endregion

        #region ** hit testing

        /// <summary>
        /// The point arrives in screen coordinates and is converted to grid client coordinates
        /// before the grid's own hit test.
        /// </summary>
        HitTestTypeEnum hitTest(Point pt)
        {
            var flex = Control as C1FlexGridBase;
            if (flex != null)
            {
                pt = flex.PointToClient(pt);
                return flex.HitTest(pt).Type;
            }
            return HitTestTypeEnum.None;
        }

        /// <summary>
        /// Only the horizontal scrollbar is detected. The point must be below the scrollable area
        /// and not to its right: with a Bottom of 200 and a Right of 300, (150, 210) returns
        /// Horizontal, while (310, 210), in the corner or vertical bar, returns None.
        /// </summary>
        System.Windows.Forms.ScrollBars hitTestScrollBar(Point pt)
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return ScrollBars.None;
            }
            if (flex.ScrollBars == ScrollBars.None)
            {
                return ScrollBars.None;
            }
            var rcScroll = flex.ScrollableRectangle;

            // check if the mouse is below the horz. scrollbar in the scrollable view
            pt = flex.PointToClient(pt);
            if (pt.Y > rcScroll.Bottom && pt.X <= rcScroll.Right)
            {
                return ScrollBars.Horizontal;
            }

            return ScrollBars.None;
        }

        /// <summary>
        /// Gets a boolean value indicating whether the specified point is within the region of the 
        /// derived designer's associated control.
        /// </summary>
        /// <param name="pt">The Point to check for.</param>
        /// <returns>
        /// A boolean value indicating whether the specified point is within the region of the 
        /// derived designer's associated control.
        /// </returns>
        protected override bool GetHitTest(Point pt)
        {
            // not selected?
            if (_selSvc == null) return base.GetHitTest(pt);
            if (!_selSvc.GetComponentSelected(Control)) return base.GetHitTest(pt);

            // check out region
            HitTestTypeEnum ht = hitTest(pt);
            switch (ht)
            {
                // None means outside any grid element, which includes the scrollbar area, so that
                // area is checked separately.
                case HitTestTypeEnum.None:
                    // check out scrollbar
                    if (hitTestScrollBar(pt) != ScrollBars.None)
                    {
                        return true;
                    }
                    break;
                case HitTestTypeEnum.ColumnHeader:
                case HitTestTypeEnum.RowHeader:
                case HitTestTypeEnum.ColumnResize:
                    // headers and column resizing are handled by the grid
                    return true;
            }

            return base.GetHitTest(pt);
        }
        #endregion

        /// <summary>
        /// Set in initServices; the action lists use it to hide and reshow the smart-tag panel when
        /// swapping lists.
        /// </summary>
        public DesignerActionUIService ActionUIService { get; private set; }

        #region ** code to show dialogs
        /// <summary>
        /// Raises OnComponentChanging before the dialog opens, because the dialog edits flex.Styles
        /// directly. Only an OK result is followed by OnComponentChanged, so the host records the
        /// style edits as one change of the grid.
        /// </summary>
        internal void ShowStyleEditor()
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return;
            }
            var site = flex.Site;
            if (site == null)
            {
                return;
            }

            IComponentChangeService icch = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
            if (icch != null)
            {
                icch.OnComponentChanging(flex, null);
            }

            // The using block disposes the dialog whether or not it was confirmed.
            using (var dlg = new GridStyleEditorForm(flex.Styles))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (icch == null) return;
                    icch.OnComponentChanged(flex, null, null, null);
                }
            }
        }

        /// <summary>
        /// Same bracketing as ShowStyleEditor, but the dialog receives the whole grid, so its edits
        /// can touch columns and other grid settings.
        /// </summary>
        internal void ShowColumnEditor()
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return;
            }
            var site = flex.Site;
            if (site == null)
            {
                return;
            }

            IComponentChangeService icch = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
            if (icch != null)
            {
                icch.OnComponentChanging(flex, null);
            }

            using (var dlg = new GridColumnEditorForm(flex))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (icch == null) return;
                    icch.OnComponentChanged(flex, null, null, null);
                }
            }
        }

        /// <summary>
        /// Only writes the grid's layout to the chosen file with the chosen options, so no change
        /// notifications are raised.
        /// </summary>
        internal void SaveLayoutToFile()
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return;
            }
            if (flex.Site == null)
            {
                return;
            }
            using (var dlg = new SaveLoadContentForm(true))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    flex.WriteXml(dlg.FilePath, dlg.Options);
                }
            }
        }

        /// <summary>
        /// Changing is raised before the dialog. On OK, ReadXml loads the file into the grid, and
        /// the changed notification follows so the designer persists what was loaded.
        /// </summary>
        internal void LoadLayoutFromFile()
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return;
            }
            var site = flex.Site;
            if (site == null)
            {
                return;
            }

            IComponentChangeService icch = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
            if (icch != null)
            {
                icch.OnComponentChanging(flex, null);
            }

            using (var dlg = new SaveLoadContentForm(false))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    flex.ReadXml(dlg.FilePath, dlg.Options);
                    if (icch == null) return;
                    icch.OnComponentChanged(flex, null, null, null);
                }
            }
        }

        /// <summary>
        /// True only when the grid, its site and a change service all exist; the action lists call
        /// this before any edit, because without the service the edit could not be reported.
        /// </summary>
        internal bool CanChangeComponent()
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return false;
            }
            var site = flex.Site;
            if (site == null)
            {
                return false;
            }

            return ((IComponentChangeService)site.GetService(typeof(IComponentChangeService))) != null;
        }

        /// <summary>
        /// Raises changing and changed back to back with a null member, which marks the whole grid
        /// as modified. Resize and drag handlers, the action lists and the style dialogs all use it
        /// after a change that has already happened.
        /// </summary>
        internal void NotifyComponentChanged()
        {
            var flex = Control as C1FlexGridBase;
            if (flex == null)
            {
                return;
            }
            var site = flex.Site;
            if (site == null)
            {
                return;
            }

            IComponentChangeService icch = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
            if (icch == null)
            {
                return;
            }

            try
            {
                icch.OnComponentChanging(flex, null);
                icch.OnComponentChanged(flex, null, null, null);
            }
            catch (Exception ex)
            {
                // A failure in either notification is reported to the user instead of escaping
                // into the event or action that triggered it.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Microsoft Visual Studio");
            }
        }

        #endregion

        #region ** Expression Editor supporting

        /// <summary>
        /// Ensures the current project references the expression editor assembly. The name combines
        /// a fixed prefix with the target .NET version of this designer's assembly. If a reference
        /// with that name exists, it returns. Otherwise it loads the editor type, finds its
        /// assembly's file through CodeBase and adds that path as a reference. Any failure along
        /// the way returns quietly.
        /// </summary>
        private void checkExpressionEditorReference()
        {
            try
            {
                // Check if ExpressionEditor assembly has already been referenced
                Project p = ((DTE)this.GetService(typeof(DTE)))?.ActiveDocument?.ProjectItem?.ContainingProject;
                // The project is reached through the active document; with no document, project
                // item or containing project, the null-conditional chain yields null and nothing
                // is done.
                if (p == null)
                {
                    return;
                }
                // Only projects exposing VSProject have a References collection to inspect and
                // extend.
                VSProject prj = p.Object as VSProject;
                if (prj == null)
                {
                    return;
                }
                string editorAssemblyName = "C1.Win.ExpressionEditor." + C1.Win.Util.AssemblyHelper.GetTargetDotNetVersion(Assembly.GetExecutingAssembly());
                foreach (Reference r in prj.References)
                {
                    if (r.Name == editorAssemblyName)
                    {
                        return;
                    }
                }

                Type type = null;
                AssemblyLoader formInfo = new AssemblyLoader(editorAssemblyName);

                // Add reference
                if (formInfo != null)
                {
                    if (formInfo.TryLoadType("C1.Win.ExpressionEditor.C1ExpressionEditor"))
                    {
                        type = formInfo.Types["C1.Win.ExpressionEditor.C1ExpressionEditor"];
                    }
                    else
                    {
                        return;
                    }
                }
                if (type == null)
                {
                    return;
                }
                Assembly asm = Assembly.GetAssembly(type);
                if (asm == null)
                {
                    return;
                }
                // CodeBase is a file URI, so LocalPath turns it into a plain file system path that
                // References.Add accepts.
                string location = new Uri(asm.CodeBase).LocalPath;
                prj.References.Add(location);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Triggers the reference check on the first column that allows expression editing or has a
        /// non-empty Expression. Grids with no such column cause no project access.
        /// </summary>
        private void checkExpressionEditorReference(C1FlexGrid flex)
        {
            if (flex == null)
            {
                return;
            }

            foreach (Column col in flex.Cols)
            {
                if (col.AllowExpressionEditing || !string.IsNullOrEmpty(col.Expression))
                {
                    checkExpressionEditorReference();
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Smart-tag list for one column. Its property items read and write the column, or the grid
        /// for DataSource, and its method items open style dialogs or switch back to grid-level
        /// tasks. Every write goes through SetProperty, so the host is notified.
        /// </summary>
        internal class ColumnActionList : DesignerActionList
        {
            private GridDesigner _designer;
            private C1FlexGridBase _flex;
            DesignerActionItemCollection _actions;
            Column _col;

            public ColumnActionList(GridDesigner owner, Column col) : base(owner.Control)
            {
                _designer = owner;
                _flex = Component as C1FlexGridBase;
                _col = col;
                // AutoShow makes the panel open by itself when this list is installed by
                // ColumnTasks.
                this.AutoShow = true;
            }

            #region ** action items

            /// <summary>
            /// Items are built once and cached. When a column is present, a header like "Column 3:"
            /// for the column with Index 3 is inserted at position 0, above every other item.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionItemCollection()
                        {
                            new DesignerActionPropertyItem("Caption", DesignStrings.ColumnCaption, "Caption"),
                            new DesignerActionPropertyItem("DataField", DesignStrings.DataField,"Data"),
                            new DesignerActionPropertyItem("DataType", DesignStrings.DataType,"Data"),
                            new DesignerActionPropertyItem("EditMask", DesignStrings.EditMask,"Input"),
                            new DesignerActionPropertyItem("Format", DesignStrings.FormatString,"Input"),
                            new DesignerActionPropertyItem("ComboList", DesignStrings.ComboList,"Input"),
                            new DesignerActionPropertyItem("AllowSorting",DesignStrings.AllowSorting,"Behavior"),
                            new DesignerActionPropertyItem("AllowEditing",DesignStrings.AllowEditing,"Behavior"),
                            new DesignerActionPropertyItem("AllowResizing",DesignStrings.AllowResizing,"Behavior"),
                            new DesignerActionPropertyItem("AllowDragging",DesignStrings.AllowDragging,"Behavior"),
                            new DesignerActionPropertyItem("AllowMerging",DesignStrings.AllowMerging,"Behavior"),
                            new DesignerActionPropertyItem("AllowFiltering",DesignStrings.AllowFiltering,"Behavior"),
                            new DesignerActionPropertyItem("Visible",DesignStrings.Visible,"Visible"),
                            new DesignerActionMethodItem(this,"HeaderStyle",DesignStrings.CaptionStyleEllipsis,"Style"),
                            new DesignerActionMethodItem(this,"ColumnStyle",DesignStrings.ColumnStyleEllipsis,"Style"),
                            new DesignerActionMethodItem(this,"GridTasks",DesignStrings.FlexGridTasks,"DesignTask")
                        };
                    if (_col != null)
                    {
                        _actions.Insert(0, new DesignerActionHeaderItem(string.Format("Column {0}:", _col.Index)));
                    }
                }
                return _actions;
            }

            public string Caption
            {
                get { return (_col != null) ? _col.Caption : string.Empty; }
                // CallerMemberName makes the property name "Caption", which SetProperty looks up
                // on the column.
                set { SetProperty(_col, value); }
            }

            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get { return (_flex != null) ? _flex.DataSource : null;  }
                // This property is not among the column list's items; it sets the grid's
                // DataSource through the same notifying path.
                set { SetProperty(_flex, value); }
            }

            /// <summary>
            /// The editor lists fields of the data source; the chosen field becomes the column's
            /// Name.
            /// </summary>
            [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
            public string DataField
            {
                get { return _col.Name; }
                // The name is passed explicitly because the column property is Name, not
                // DataField.
                set { SetProperty(_col, value, "Name"); }
            }

            /// <summary>
            /// The dialog works on the column's fixed-cell style; on OK its Style is merged into
            /// that style, the grid is marked changed and repainted.
            /// </summary>
            public void HeaderStyle()
            {
                if (_col == null)
                {
                    return;
                }
                if (!_designer.CanChangeComponent())
                {
                    return;
                }
                using (var dlg = new StyleEditorForm(_col.StyleFixedNew))
                {
                    dlg.Text = DesignStrings.CaptionStyle;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        _col.StyleFixedNew.MergeWith(dlg.Style);
                        _designer.NotifyComponentChanged();
                        _flex.Invalidate();
                    }
                }
            }

            /// <summary>
            /// Like HeaderStyle, but for the column's regular cell style.
            /// </summary>
            public void ColumnStyle()
            {
                if (_col == null)
                {
                    return;
                }
                if (!_designer.CanChangeComponent())
                {
                    return;
                }
                var dlg = new StyleEditorForm(_col.StyleNew);
                dlg.Text = DesignStrings.ColumnStyle;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _col.StyleNew.MergeWith(dlg.Style);
                    _designer.NotifyComponentChanged();
                    _flex.Invalidate();
                }
            }

            [TypeConverter(typeof(GridDataTypeConverter))]
            [DefaultValue(null)]
            public Type DataType
            {
                // Without a column, the panel shows object as the type, and the other getters fall
                // back to empty or false values in the same way.
                get { return (_col != null) ? _col.DataType : typeof(object); }
                set { SetProperty(_col, value); }
            }
            [Editor(typeof(InputMaskNoPromptEditor), typeof(UITypeEditor))]
            public string EditMask
            {
                get { return (_col != null) ? _col.EditMask : string.Empty; }
                set { SetProperty(_col, value); }
            }
            [Editor(typeof(C1FormatStringUITypeEditor), typeof(UITypeEditor))]
            public string Format
            {
                get { return (_col != null) ? _col.Format : string.Empty; }
                set { SetProperty(_col, value); }
            }

            [Editor(typeof(ComboListUITypeEditor), typeof(UITypeEditor))]
            public string ComboList
            {
                get { return (_col != null) ? _col.ComboList : string.Empty; }
                set { SetProperty(_col, value); }
            }

            public bool Visible
            {
                get { return (_col != null)? _col.Visible : false; }
                set { SetProperty(_col, value); }
            }

            public bool AllowSorting 
            { 
                get { return (_col != null) ? _col.AllowSorting : false; }
                set { SetProperty(_col, value); }
            }

            public bool AllowEditing 
            { 
                get { return (_col != null) ? _col.AllowEditing : false; }
                set { SetProperty(_col, value); }
            }

            public bool AllowResizing 
            { 
                get { return (_col != null) ? _col.AllowResizing : false; }
                set { SetProperty(_col, value); }
            }

            public bool AllowDragging 
            { 
                get { return (_col != null) ? _col.AllowDragging : false; }
                set { SetProperty(_col, value); }
            }

            public bool AllowMerging 
            { 
                get { return (_col != null) ? _col.AllowMerging : false; }
                set { SetProperty(_col, value); }
            }

            public AllowFiltering AllowFiltering
            {
                get { return (_col != null) ? _col.AllowFiltering : C1.Win.FlexGrid.AllowFiltering.None; }
                set { SetProperty(_col, value); }
            }

            /// <summary>
            /// Replaces the column list with a new grid-level list in the designer's shared
            /// ActionLists. The UI is hidden first and shown again so the panel rebuilds from the
            /// new list.
            /// </summary>
            public void GridTasks()
            {
                if (_flex == null) return;
                _designer.ActionUIService.HideUI(_flex);

                _designer.ActionLists.Clear();
                _designer.ActionLists.Add(new GridDesignerActionList(_designer));

                _designer.ActionUIService.ShowUI(_flex);
            }

            /// <summary>
            /// propertyName defaults, through CallerMemberName, to the calling property; e.g., the
            /// AllowEditing setter passes "AllowEditing". The value is set through the
            /// PropertyDescriptor and then NotifyComponentChanged runs. If the property is missing,
            /// nothing happens. If SetValue throws, the exception is dropped and no notification is
            /// raised.
            /// </summary>
            protected void SetProperty(object instance, object value, [CallerMemberName] string propertyName = "")
            {
                if (!_designer.CanChangeComponent())
                {
                    return;
                }

                try
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(instance)[propertyName];
                    if (pd == null)
                    {
                        return;
                    }

                    pd.SetValue(instance, value);
                    _designer.NotifyComponentChanged();
                }
                catch { };
            }
            #endregion
        }

        /// <summary>
        /// Grid-level smart-tag list: property items for data source and behavior flags, method
        /// items for the column and style dialogs, column tasks and the about box. Its property
        /// setters use SetProperty so each change is reported to the host.
        /// </summary>
        internal class GridDesignerActionList : DesignerActionList
        {
            private readonly GridDesigner _designer;
            private readonly C1FlexGridBase _flex;
            private DesignerActionItemCollection _actions;

            public GridDesignerActionList(GridDesigner owner)
                : base(owner.Control)
            {
                _designer = owner;
                _flex = Component as C1FlexGridBase;
            }

            #region ** action lists

            /// <summary>
            /// Gets the designer (access used by the column-specific action list).
            /// </summary>
            internal GridDesigner Designer
            {
                get { return _designer; }
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionItemCollection()
                    {
                        new DesignerActionPropertyItem("DataSource",DesignStrings.ChooseDataSource,"Data"),
                        new DesignerActionPropertyItem("AllowAddNew",DesignStrings.EnableAddingRows,"Behavior"),
                        new DesignerActionPropertyItem("AllowDelete",DesignStrings.EnableDeletingRows,"Behavior"),
                        new DesignerActionPropertyItem("AllowEditing",DesignStrings.EnableEditing,"Behavior"),
                        new DesignerActionPropertyItem("AllowDragging",DesignStrings.EnableColumnReordering,"Behavior"),
                        new DesignerActionPropertyItem("AllowFiltering",DesignStrings.EnableColumnFiltering,"Behavior"),
                        new DesignerActionPropertyItem("VisualStyle",DesignStrings.VisualStyle,"Design"),
                        new DesignerActionMethodItem(this,"EditColumns",DesignStrings.DesignerEllipsis,"Design"),
                        new DesignerActionMethodItem(this,"EditStyles",DesignStrings.StylesEllipsis,"Design"),
                        new DesignerActionPropertyItem("ShowHiddenColumns",DesignStrings.DisplayHiddenColumns,"Design")
                    };

                    // prepare column-specific actions
                    if (_flex?.Cols != null && _flex.Cols.Count > 0)
                    {
                        _actions.Add(new DesignerActionMethodItem(this, "ColumnTasks", DesignStrings.ColumnTasks, "DesignTask"));
                    }
                    _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.AboutFlexGrid, "Information"));
                }
                return _actions;
            }
            public bool AllowAddNew
            {
                get { return (_flex != null) ? _flex.AllowAddNew : false; }
                set { SetProperty(value); }
            }

            public bool AllowDelete
            {
                get { return (_flex != null) ? _flex.AllowDelete : false; }
                set { SetProperty(value); }
            }
            public bool AllowEditing
            {
                get { return (_flex != null) ? _flex.AllowEditing : false; }
                set { SetProperty(value); }
            }
            /// <summary>
            /// The getter maps the four-valued AllowDragging to a column-only checkbox: true for
            /// Columns or Both.
            /// </summary>
            public bool AllowDragging
            {
                get { return (_flex != null)
                        ? (_flex.AllowDragging == AllowDraggingEnum.Columns || _flex.AllowDragging == AllowDraggingEnum.Both)
                        : false; }
                set
                {
                    if (_flex == null)
                        return;
                    var adragging = _flex.AllowDragging;
                    // The checkbox changes only the column part and keeps row dragging: None plus
                    // true gives Columns, Rows plus true gives Both, Both plus false gives Rows.
                    switch (_flex.AllowDragging)
                    {
                        case AllowDraggingEnum.None:
                        case AllowDraggingEnum.Columns:
                            adragging = (value ? AllowDraggingEnum.Columns : AllowDraggingEnum.None);
                            break;
                        case AllowDraggingEnum.Rows:
                        case AllowDraggingEnum.Both:
                            adragging = (value ? AllowDraggingEnum.Both : AllowDraggingEnum.Rows);
                            break;
                    }
                    // Called from the AllowDragging setter, so CallerMemberName supplies
                    // "AllowDragging" and the enum value is written to the grid property of that
                    // name.
                    SetProperty(adragging);
                }
            }
 
            public bool AllowFiltering
            {
                get { return (_flex != null) ? _flex.AllowFiltering : false; }
                set { SetProperty(value); }
            }

            public VisualStyle VisualStyle
            {
                get { return (_flex != null) ? _flex.VisualStyle : VisualStyle.Custom; }
                set { SetProperty(value); }
            }

            public bool ShowHiddenColumns
            {
                get { return (_flex != null) ? _flex.ShowHiddenColumns : false; }
                set { SetProperty(value); }
            }

            /// <summary>
            /// Opens the column list for the grid's current column, or for column 0 when Col is
            /// negative; e.g., Col -1 with no cursor selects Cols[0]. The grid-level list in the
            /// shared ActionLists is swapped for it and the UI reshown.
            /// </summary>
            public void ColumnTasks()
            {
                if (!_designer.CanChangeComponent())
                {
                    return;
                }

                _designer.ActionUIService.HideUI(_flex);
                Column col;
                int index = (_flex.Col >= 0) ? _flex.Col : 0;
                col = _flex.Cols[index];

                _designer.ActionLists.Clear();
                _designer.ActionLists.Add(new ColumnActionList(_designer, col));
                _designer.ActionUIService.ShowUI(_flex);
            }

            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get { return (_flex != null) ? _flex.DataSource : null; }
                set
                {
                    if (_flex == null)
                    {
                        return;
                    }
                    // Sets the grid's DataSource through its PropertyDescriptor.
                    PropertyDescriptor prop = TypeDescriptor.GetProperties(_flex)["DataSource"];
                    prop.SetValue(_flex, value);
                }
            }

            public void EditColumns()
            {
                _designer.ShowColumnEditor();
            }

            public void EditStyles()
            {
                _designer.ShowStyleEditor();
            }

            public void ShowAboutBox()
            {
                _flex.ShowAboutBox();
            }

            /// <summary>
            /// Grid-level counterpart of ColumnActionList.SetProperty: the property name comes from
            /// the calling setter and the target is always the grid. A missing property or a
            /// throwing setter produces no notification.
            /// </summary>
            protected void SetProperty(object value, [CallerMemberName] string propertyName = "")
            {
                if (!_designer.CanChangeComponent())
                {
                    return;
                }

                try
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_flex)[propertyName];
                    if (pd == null)
                    {
                        return;
                    }

                    pd.SetValue(_flex, value);
                    _designer.NotifyComponentChanged();
                }
                catch { };
            }
            #endregion
        }
    }
}
