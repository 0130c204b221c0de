namespace TelbeLio.Sage50c.Forms
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using global::App.Documents;
    using SmartFramework.Sage50c.Controllers;
    using SmartFramework.Sage50c.Interfaces;
    using TelbeLio.Localization;
    using VBA;

    public class FormSendEmailTestNoticesSerivce : Form
    {
        #region Constants

        /// <summary>
        /// Default service arguments.
        /// </summary>
        private const string DefaultServiceArguments =
            @"-spIsTest:true,IsTestCustomerEmail:,IsTestNumberClients:1,ProfileID:#profileID#";

        #endregion

        #region Fields

        /// <summary>
        /// The smart app.
        /// </summary>
        private ISmartApp smartApp;

        /// <summary>
        /// The container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The cancel button.
        /// </summary>
        private Button btnCancel;

        /// <summary>
        /// The save button.
        /// </summary>
        private Button btnSave;

        /// <summary>
        /// The label.
        /// </summary>
        private Label lblConectionString;

        /// <summary>
        /// The connection string text box.
        /// </summary>
        private SmartFramework.Sage50c.Views.Component.TextBox txtConnectionString;

        /// <summary>
        /// Profile ID.
        /// </summary>
        private int profileID = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSendEmailTestNoticesSerivce"/> class.
        /// </summary>
        public FormSendEmailTestNoticesSerivce()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSendEmailTestNoticesSerivce"/> class.
        /// </summary>
        /// <param name="smartApp">The smart app object.</param>
        /// <param name="profileID">The profile ID.</param>
        public FormSendEmailTestNoticesSerivce(ISmartApp smartApp, int profileID)
            : this()
        {
            this.SmartApp = smartApp;
            this.ProfileID = profileID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Smart App instance.
        /// </summary>
        public ISmartApp SmartApp
        {
            get
            {
                return this.smartApp;
            }

            private set
            {
                this.smartApp = value;
            }
        }

        /// <summary>
        /// Gets or sets the Profile ID.
        /// </summary>
        public int ProfileID
        {
            get
            {
                return this.profileID;
            }

            private set
            {
                this.profileID = value;
            }
        }

        #endregion

        #region Methods

        #region Events

        /// <summary>
        /// Handles the save button click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private async void Save_Event(object sender, EventArgs e)
        {
            // Set the path to the service executable.
            string path = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                StringResources.ReadString(54494));

            bool success = false;

            if (File.Exists(path))
            {
                // Disable the save button.
                this.btnSave.Enabled = false;

                var arguments = this.txtConnectionString.Text;
                // Task to execute in another thread.
                var taskProcess = System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        // Execute the service.
                        using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                        {
                            process.StartInfo.FileName = path;
                            process.StartInfo.Arguments = arguments;
                            process.StartInfo.UseShellExecute = true;
                            process.StartInfo.Verb = StringResources.ReadString(54483);

                            process.Start();
                            process.WaitForExit();
                        }

                        success = true;
                    }
                    catch (Exception err)
                    {
                        new LogController(this.SmartApp).RegisterError(err);
                    }
                });

                await taskProcess;

                // Check response service execution.
                if (success)
                {
                    // informs the user that we have run the service
                    VbMsgBoxResult vbMsgBoxResult = this
                                                    .SmartApp
                                                    .Engine
                                                    .CoreGlobalSettings
                                                    .MsgBoxFrontOffice(
                                                        Global.InfoServiceExecutedSuccessfully,
                                                        VbMsgBoxStyle.vbExclamation,
                                                        StringResources.ReadString(2318));
                }
                else
                {
                    // informs the user that we have not run the service
                    this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                        Global.InfoServiceExecutedSuccessfullyNot,
                        VbMsgBoxStyle.vbExclamation,
                        StringResources.ReadString(2318));
                }

                // Activate the save button.
                this.btnSave.Enabled = true;
            }
            else
            {
                // informs the user that the service file does not exist.
                VbMsgBoxResult vbMsgBoxResult = this
                                                .SmartApp
                                                .Engine
                                                .CoreGlobalSettings
                                                .MsgBoxFrontOffice(
                                                    Global.InfoServiceDoesNotExist.Replace(
                                                        StringResources.ReadString(54535),
                                                        path),
                                                    VbMsgBoxStyle.vbExclamation,
                                                    StringResources.ReadString(2318));
            }
        }

        /// <summary>
        /// Handles the connection string key down event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void Txt_ConnectionString_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btnSave.Enabled = false;
                this.Save_Event(sender, null);
            }
        }

        /// <summary>
        /// Handles the Load event of the FormSendEmailTestNoticesSerivce control.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void FormSendEmailTestNoticesSerivce_Load(object sender, EventArgs e)
        {
            // set the default connection string.
            this.txtConnectionString.Text = StringResources.ReadString(15640).Replace(StringResources.ReadString(15800), this.ProfileID.ToString());

            // Set text conection string focus.
            this.txtConnectionString.Focus();
        }

        /// <summary>
        /// Handles the cancel button click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void Cancel_Event(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// Handles the Dispose event of the FormSendEmailTestNoticesSerivce control.
        /// </summary>
        /// <param name="disposing">The flag that indicates whether disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblConectionString = new System.Windows.Forms.Label();
            this.txtConnectionString = new SmartFramework.Sage50c.Views.Component.TextBox(this.components);
            this.SuspendLayout();
            //
            // btnCancel
            //
            this.btnCancel.Location = new System.Drawing.Point(681, 49);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = StringResources.ReadString(15823);
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = StringResources.ReadString(15842);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Cancel_Event);
            //
            // btnSave
            //
            this.btnSave.Location = new System.Drawing.Point(789, 49);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = StringResources.ReadString(15859);
            this.btnSave.Size = new System.Drawing.Size(100, 28);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = StringResources.ReadString(15870);
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.Save_Event);
            //
            // lblConnectionString
            //
            this.lblConectionString.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblConectionString.Location = new System.Drawing.Point(11, 11);
            this.lblConectionString.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblConectionString.Name = StringResources.ReadString(15883);
            this.lblConectionString.Size = new System.Drawing.Size(174, 30);
            this.lblConectionString.TabIndex = 78;
            this.lblConectionString.Text = StringResources.ReadString(15908);
            this.lblConectionString.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtConnectionString
            //
            this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConnectionString.Cue = "";
            this.txtConnectionString.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.txtConnectionString.Location = new System.Drawing.Point(193, 14);
            this.txtConnectionString.Margin = new System.Windows.Forms.Padding(4);
            this.txtConnectionString.Name = StringResources.ReadString(15943);
            this.txtConnectionString.Size = new System.Drawing.Size(696, 27);
            this.txtConnectionString.TabIndex = 0;
            //
            // FormSendEmailTestNoticesSerivce
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(915, 91);
            this.Controls.Add(this.txtConnectionString);
            this.Controls.Add(this.lblConectionString);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.ReadString(15970);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.ReadString(16033);
            this.Load += this.FormSendEmailTestNoticesSerivce_Load;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
    }
}
