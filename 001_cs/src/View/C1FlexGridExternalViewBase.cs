using System.ComponentModel;
using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid.View
{
    /// <summary> Base interface for <see cref="C1FlexGrid"/> external views. </summary>
    public abstract class C1FlexGridExternalViewBase : Component, IGridHost
    {
        #region fields

        private C1FlexGrid _grid;
        private int _lockUpdate;

        #endregion

        #region abstract

        /// <summary> Gets whether scroll window mode should be used.</summary>
        protected virtual bool UseScrollWindow
        {
            get { return false; }
        }

        /// <summary> Updates grid state according to this view. </summary>
        protected virtual void UpdateGrid()
        {
            if (!IsUpdating && _grid != null)
            {
                _grid.UseScrollWindow = UseScrollWindow;
            }
        }

        /// <summary> Called when updates are finished. Calls <see cref="UpdateGrid"/>.
        /// Should be called by inheritants after derived updates are done. </summary>
        protected virtual void OnEndUpdate()
        {
            UpdateGrid();
        }

        #endregion abstract

        #region events

        /// <summary> Occurs before FlexGrid property is changed.</summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridExternalView.FlexGridChanging", "Occurs before FlexGrid property is changed.")]
        public event System.EventHandler FlexGridChanging;

        /// <summary> Calls <see cref="FlexGridChanging"/> event. </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnFlexGridChanging(System.EventArgs e)
        {
            if (FlexGridChanging != null) FlexGridChanging(this, e);
        }

        /// <summary> Occurs when FlexGrid property is changed. </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridExternalView.FlexGridChanged", "Occurs when FlexGrid property is changed.")]
        public event System.EventHandler FlexGridChanged;

        /// <summary> Calls <see cref="FlexGridChanged"/> event. </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnFlexGridChanged(System.EventArgs e)
        {
            UpdateGrid();

            if (FlexGridChanged != null)
                FlexGridChanged(this, e);
        }

        #endregion events

        #region object model

        /// <summary> C1FlexGrid that is connected to this view. </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridExternalView.FlexGrid", "C1FlexGrid that is connected to this view.")]
        [DefaultValue(null)]
        public C1FlexGrid FlexGrid
        {
            get
            {
                return _grid;
            }
            set
            {
                if (_grid != value)
                {
                    OnFlexGridChanging(System.EventArgs.Empty);
                    if(_grid != null)
                    {
                        _grid.DetachExternalView();
                    }
                    _grid = value;
                    OnFlexGridChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary> Gets a value indicating whether any updates should be applied immediately 
		/// or deferred until EndUpdate() method is called.</summary>
        [Browsable(false)]
        public bool IsUpdating
        {
            get { return _lockUpdate != 0; }
        }

        /// <summary>Increments the lock count by one. Delays updates until the lock count becomes zero.</summary>
        public void BeginUpdate()
        {
            _lockUpdate++;
        }

        /// <summary>Decrements the lock count by one and updates the grid when it hits zero.</summary>
        public void EndUpdate()
        {
            if (--_lockUpdate == 0)
            {
                OnEndUpdate();
            }
            else if (_lockUpdate < 0)
            {
                _lockUpdate = 0;
            }
        }
        #endregion object model

    }
}
