using App.Documents;
using S50cBL22;
using SmartFramework.Core.Interfaces;
using SmartFramework.Sage50c.Extensions;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms.UserControls.Settings.PBL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.Settings.PBL
{
    /// <summary>
    /// FormSettingsPBL
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    /// <seealso cref="S50cBL22.IChildPanel" />
    /// <seealso cref="S50cBL22._IChildPanel" />

    public class FormSettingsPBL : Form, IChildPanel
    {
        #region Fields

        private IContainer components = null;
        private PBLUC pBLUC;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSettingsPBL"/> class.
        /// </summary>
        public FormSettingsPBL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSettingsPBL"/> class.
        /// </summary>
        /// <param name="smartApp">The smart application.</param>
        public FormSettingsPBL(ISmartApp smartApp ) : this()
        {
            // this() has run first, so pBLUC already exists when the application is passed to it.
            SmartApp              = smartApp;
            // This replaces the null SmartApp that InitializeComponent assigned. Instances built
            // with the parameterless constructor keep null on both the form and pBLUC.
            pBLUC.SmartApp        = SmartApp;            
        }

        #endregion Constructors

        #region IChildPanel implementation

        /// <summary>
        /// Gets or sets the smart application.
        /// </summary>
        /// <value>
        /// The smart application.
        /// </value>
        public ISmartApp SmartApp { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return Global.LabelPBLConfiguration;
            }
        }
        /// <summary>
        /// Gets the handler.
        /// </summary>
        /// <value>
        /// The handler.
        /// </value>
        public int Handler
        {
            get
            {
                // Accessing Handle creates the window handle if it is not created yet.
                // IntPtr.ToInt32 throws OverflowException when the value does not fit in an int.
                return Handle.ToInt32();
            }
        }
        /// <summary>
        /// Gets the picture.
        /// </summary>
        /// <value>
        /// The picture.
        /// </value>
        public stdole.StdPicture Picture
        {
            get
            {
                // No picture is offered for this panel.
                return null;
            }
        }
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get
            {
                return Global.LabelPBL;
            }
        }

        /// <summary>
        /// befores the cancel.
        /// </summary>
        /// <returns></returns>
        public bool BeforeCancel()
        {
            // Returns true unconditionally. BeforeOk, CheckIDValue and OnMenuItem likewise always
            // return true, so this panel never vetoes these calls.
            return true;
        }
        /// <summary>
        /// befores the ok.
        /// </summary>
        /// <returns></returns>
        public bool BeforeOk()
        {
            return true;
        }
        /// <summary>
        /// Checks the value of the identifier.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public bool CheckIDValue(string value)
        {
            return true;
        }
        /// <summary>
        /// Called when [menu item].
        /// </summary>
        /// <param name="MenuItemID">The menu item identifier.</param>
        /// <returns></returns>

        public bool OnMenuItem(string MenuItemID)
        {
            return true;
        }
        /// <summary>
        /// Sets the color of the backcolor.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetBackcolor(int value)
        {
            // The top byte of value is alpha: 0xFF00FF00 is opaque green, while 0x0000FF00 has
            // alpha 0. A Form takes only an opaque back colour.
            BackColor = Color.FromArgb(value);
        }
        /// <summary>
        /// Sets the focus.
        /// </summary>
        public void SetFocus()
        {
            // Any error from Focus is ignored.
            try
            {
                Focus();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <param name="Width">The width.</param>
        /// <param name="Height">The height.</param>
        public void SetSize(float Width, float Height)
        {
            // Sizes are given in twips, at 15 per pixel on a 96 DPI screen, so 12660 x 7770 twips
            // become 844 x 518 pixels. Fractions are truncated and exceptions are swallowed.
            try
            {
                // Set Position/Size
                int fWidth = (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsX(Width);
                int fHeight = (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsY(Height);
                SetBounds(0, 0, fWidth, fHeight);
                // Shown only once the bounds at the parent's origin are set.
                Visible = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Validates the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        public void Validate(ExtendedEventResult result)
        {
            // LCancel is set to true on every call, whatever the state of pBLUC.
            result.SetPropertyIgnoreCase("LCancel", true);
        }

        /// <summary>
        /// Save settings.
        /// </summary>
        public void Save()
        {
            // Replaces App.Settings.PBL with the model produced by the user control.
            App.Settings.PBL = ((IUC<PBLSettingsModel>)pBLUC).Save();
        }

        #endregion IChildPanel implementation

        /// <summary>
        /// Handles the Load event of the PBL settings user control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>

        private void FormSettingsPBL_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean resources.
        /// </summary>
        /// <param name="disposing">True or false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is released only when disposing. pBLUC, as a child in Controls, is
            // disposed by base.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component layout.
        /// </summary>
        private void InitializeComponent()
        {
            pBLUC = new PBLUC();
            SuspendLayout();
            // 
            // pBLUC
            // 
            pBLUC.Dock            = DockStyle.Fill;
            pBLUC.Location        = new Point(0, 0);
            pBLUC.Margin          = new Padding(5, 5, 5, 5);
            pBLUC.Name            = StringResources.ReadString(47670);
            pBLUC.Size            = new Size(844, 518);
            pBLUC.SmartApp        = null;
            pBLUC.TabIndex        = 0;
            pBLUC.Load           += new EventHandler(FormSettingsPBL_Load);
            // 
            // FormSettingsPBL
            // 
            AutoScaleDimensions   = new SizeF(8F, 16F);
            AutoScaleMode         = AutoScaleMode.Font;
            ClientSize            = new Size(844, 518);
            Controls.Add(pBLUC);
            FormBorderStyle       = FormBorderStyle.None;
            Margin                = new Padding(4, 4, 4, 4);
            Name                  = StringResources.ReadString(47683);
            Text                  = StringResources.ReadString(47129);
            ResumeLayout(false);
        }
    }
}
