using App.Documents;
using S50cBL22;
using SmartFramework.Core.Interfaces;
using SmartFramework.Core.Localization;
using SmartFramework.Sage50c.Extensions;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms.UserControls.Settings.DD;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.Settings.DD
{
    /// <summary>
    /// FormSettingsDD
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    /// <seealso cref="S50cBL22.IChildPanel" />
    /// <seealso cref="S50cBL22._IChildPanel" />

    public class FormSettingsDD : Form, IChildPanel
    {
        #region Fields

        /// <summary>
        /// Holds designer-created components; Dispose releases them only when disposing is true.
        /// </summary>
        private IContainer components = null;
        private DDUC dDUC;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSettingsDD"/> class.
        /// </summary>
        public FormSettingsDD()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSettingsDD"/> class.
        /// </summary>
        /// <param name="smartApp">The smart application.</param>
        public FormSettingsDD(ISmartApp smartApp) : this()
        {
            // The parameterless constructor has already run, so dDUC exists and can receive the
            // same SmartApp. Forms built with the parameterless constructor leave SmartApp null on
            // both the form and dDUC.
            SmartApp              = smartApp;
            dDUC.SmartApp         = SmartApp;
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
                return Global.LabelDDConfiguration;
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
                // Reading Handle creates the window handle if it does not exist yet.
                // IntPtr.ToInt32 throws OverflowException when the handle value does not fit in 32
                // bits.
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
                // This panel supplies no picture.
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
                return Global.LabelDD;
            }
        }

        /// <summary>
        /// Befores the cancel.
        /// </summary>
        /// <returns></returns>
        public bool BeforeCancel()
        {
            // Returns true on every call. The same holds for BeforeOk, CheckIDValue and
            // OnMenuItem, so this panel adds no check at any of these points.
            return true;
        }
        /// <summary>
        /// Befores the ok.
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
            // Color.FromArgb(int) reads the top byte as alpha, so 0x00FF8000 gives alpha 0, red
            // 255, green 128, blue 0. A Form accepts only opaque back colours.
            BackColor = Color.FromArgb(value);
        }
        /// <summary>
        /// Sets the focus.
        /// </summary>
        public void SetFocus()
        {
            // A failed Focus is ignored, and the caller gets no error.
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
            // Host sizes arrive in twips. At 96 DPI there are 15 twips per pixel, so 15360 x 11085
            // becomes 1024 x 739, and the cast drops any fraction. Exceptions are swallowed.
            try
            {
                // Set Position/Size
                int fWidth = (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsX(Width);
                int fHeight = (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsY(Height);
                SetBounds(0, 0, fWidth, fHeight);
                // The panel is made visible only after its bounds are applied at the parent's
                // origin.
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
            // LCancel is matched by name without regard to case and set to the result of the user
            // control's Verify.
            result.SetPropertyIgnoreCase("LCancel", ((IUC<DDSettingsModel>)dDUC).Verify());
        }

        /// <summary>
        /// Save settings.
        /// </summary>
        public void Save()
        {
            // Replaces the whole DD section of App.Settings with the model the user control
            // builds.
            App.Settings.DD = ((IUC<DDSettingsModel>)dDUC).Save();
        }

        /// <summary>
        /// Clean resources.
        /// </summary>
        /// <param name="disposing">True or false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components is released here. dDUC sits in Controls, and base.Dispose disposes
            // it with the other child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion IChildPanel implementation

        /// <summary>
        /// Initializes the component layout.
        /// </summary>
        private void InitializeComponent()
        {
            dDUC = new DDUC();
            SuspendLayout();
            // 
            // dDUC
            // 
            dDUC.Dock             = DockStyle.Fill;
            dDUC.Location         = new Point(0, 0);
            dDUC.Name             = StringResources.ReadString(47630);
            dDUC.Size             = new Size(1027, 739);
            dDUC.TabIndex         = 0;
            // 
            // FormSettingsDD
            // 
            AutoScaleDimensions   = new SizeF(6F, 13F);
            AutoScaleMode         = AutoScaleMode.Font;
            ClientSize            = new Size(1027, 739);
            Controls.Add(dDUC);
            FormBorderStyle       = FormBorderStyle.None;
            Name                  = StringResources.ReadString(47641);
            Text                  = StringResources.ReadString(47129);
            ResumeLayout(false);
        }
    }
}
