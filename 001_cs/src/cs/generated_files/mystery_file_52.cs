/*
 * Shows a license notice built from a LicenseResource. Both constructors create the resource, lay
 * out the controls and then fill them in. ApplyLicenseContent colors the header by severity and
 * sets the title, header and body text. It then adds link labels and, at design time only, a
 * read-only box of detail text to the top-down body panel. Controls appear in the body in the
 * order they are added, so the body text sits above the links, and the details sit below them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SA3;

internal class LicenseDialog : Form
{
    /// <summary>
    /// Created once per dialog, it supplies every text, every link and the severity state shown.
    /// </summary>
    private readonly LicenseResource resource;
    /// <summary>
    /// Optional. When it is null, the About button stays hidden.
    /// </summary>
    private readonly Action showAboutHandler;

    /// <summary>
    /// These are protected, so derived dialogs can reach the controls, for example from an override
    /// of ApplyLicenseContent.
    /// </summary>
    protected Panel HeaderPanel;
    protected Panel FooterPanel;
    protected Button AboutButton;
    protected Button OkButton;
    protected Label HeaderText;
    protected PictureBox HeaderIcon;
    protected FlowLayoutPanel BodyPanel;
    protected Label BodyText;

    /// <summary>
    /// Builds the resource from a license object.
    /// </summary>
    internal LicenseDialog(LicenseSource mode, ProviderLicense license, Action showAboutHandler = null)
    {
        resource = new LicenseResource(mode, license);
        this.showAboutHandler = showAboutHandler;

        // The controls must exist before ApplyLicenseContent writes into them, so these two calls
        // must stay in this order.
        InitializeComponent();
        ApplyLicenseContent();
    }

    /// <summary>
    /// Follows the same flow as the other constructor, but passes each license field to
    /// LicenseResource one by one.
    /// </summary>
    internal LicenseDialog(LicenseSource mode, string productName, bool productLicensed, string key, LicenseSeverity warningLevel, bool showExpirationDialog, int days, string bearer, string product, string redirectionUrl, DateTimeOffset expirationDate, string assemblyId, Action showAboutHandler = null)
    {
        resource = new LicenseResource(mode, productName, productLicensed, key, warningLevel, showExpirationDialog, days, bearer, product, redirectionUrl, expirationDate, assemblyId);
        this.showAboutHandler = showAboutHandler;

        InitializeComponent();
        ApplyLicenseContent();
    }

    /// <summary>
    /// Creates the header, body and footer with layout suspended. The header docks to the top, the
    /// footer to the bottom, and the body fills the rest. AcceptButton and CancelButton both point
    /// at OK, so Enter and Escape both close the form with DialogResult.OK. Tab order runs from the
    /// body (0 to 1) through the links (from 20) and the details (80 to 81) to the footer (100 to
    /// 102).
    /// </summary>
    private void InitializeComponent()
    {
        HeaderPanel = new Panel();
        HeaderText = new Label();
        HeaderIcon = new PictureBox();
        FooterPanel = new Panel();
        AboutButton = new Button();
        OkButton = new Button();
        BodyPanel = new FlowLayoutPanel();
        BodyText = new Label();
        HeaderPanel.SuspendLayout();
        ((ISupportInitialize)HeaderIcon).BeginInit();
        FooterPanel.SuspendLayout();
        BodyPanel.SuspendLayout();
        SuspendLayout();
        // 
        // headerPanel
        // 
        HeaderPanel.AutoSize = true;
        HeaderPanel.Controls.Add(HeaderText);
        HeaderPanel.Controls.Add(HeaderIcon);
        HeaderPanel.Dock = DockStyle.Top;
        HeaderPanel.Location = new Point(0, 0);
        HeaderPanel.Name = "headerPanel";
        HeaderPanel.Size = new Size(600, 52);
        HeaderPanel.TabIndex = 0;
        // 
        // headerText
        // 
        HeaderText.AutoSize = true;
        HeaderText.Location = new Point(52, 8);
        HeaderText.Margin = new Padding(4, 8, 8, 8);
        HeaderText.MaximumSize = new Size(540, 0);
        HeaderText.MinimumSize = new Size(540, 0);
        HeaderText.Name = "headerText";
        HeaderText.Size = new Size(345, 13);
        HeaderText.TabIndex = 0;
        // 
        // headerIcon
        // 
        HeaderIcon.Location = new Point(8, 8);
        HeaderIcon.Margin = new Padding(8);
        HeaderIcon.Name = "headerIcon";
        HeaderIcon.Size = new Size(36, 36);
        HeaderIcon.SizeMode = PictureBoxSizeMode.StretchImage;
        HeaderIcon.TabIndex = 0;
        HeaderIcon.TabStop = false;
        // 
        // footerPanel
        // 
        FooterPanel.AutoSize = true;
        FooterPanel.Controls.Add(AboutButton);
        FooterPanel.Controls.Add(OkButton);
        FooterPanel.Dock = DockStyle.Bottom;
        FooterPanel.Location = new Point(0, 360);
        FooterPanel.Name = "footerPanel";
        FooterPanel.Size = new Size(600, 40);
        FooterPanel.TabIndex = 100;
        // 
        // aboutButton
        // 
        AboutButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        AboutButton.AutoSize = true;
        AboutButton.Location = new Point(8, 8);
        AboutButton.Margin = new Padding(8);
        AboutButton.Name = "aboutButton";
        AboutButton.Size = new Size(80, 24);
        AboutButton.TabIndex = 101;
        AboutButton.UseVisualStyleBackColor = true;
        // 
        // okButton
        // 
        OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        OkButton.AutoSize = true;
        OkButton.DialogResult = DialogResult.OK;
        OkButton.Location = new Point(512, 8);
        OkButton.Margin = new Padding(8);
        OkButton.Name = "okButton";
        OkButton.Size = new Size(80, 24);
        OkButton.TabIndex = 102;
        OkButton.UseVisualStyleBackColor = true;
        // 
        // flowLayoutPanel1
        // 
        BodyPanel.AutoSize = true;
        BodyPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        BodyPanel.Controls.Add(BodyText);
        BodyPanel.Dock = DockStyle.Fill;
        BodyPanel.FlowDirection = FlowDirection.TopDown;
        BodyPanel.Location = new Point(0, 52);
        BodyPanel.Name = "flowLayoutPanel1";
        BodyPanel.Size = new Size(600, 300);
        BodyPanel.Padding = new Padding(8);
        BodyPanel.TabIndex = 1;
        BodyPanel.WrapContents = false;
        // 
        // bodyText
        // 
        BodyText.AutoSize = true;
        BodyText.Location = new Point(8, 8);
        BodyText.Margin = new Padding(8);
        BodyText.MaximumSize = new Size(584, 0);
        BodyText.MinimumSize = new Size(584, 100);
        BodyText.Name = "bodyText";
        BodyText.Size = new Size(584, 100);
        BodyText.TabIndex = 0;
        // 
        // LicenseDialog
        // 
        AcceptButton = OkButton;
        CancelButton = OkButton;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        BackColor = SystemColors.Window;
        ClientSize = new Size(600, 400);
        Controls.Add(BodyPanel);
        Controls.Add(FooterPanel);
        Controls.Add(HeaderPanel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(600, 300);
        Name = "LicenseDialog";
        StartPosition = FormStartPosition.CenterScreen;
        HeaderPanel.ResumeLayout(false);
        HeaderPanel.PerformLayout();
        ((ISupportInitialize)HeaderIcon).EndInit();
        FooterPanel.ResumeLayout(false);
        FooterPanel.PerformLayout();
        BodyPanel.ResumeLayout(false);
        BodyPanel.PerformLayout();
        ResumeLayout(false);
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        PerformLayout();
    }

    /// <summary>
    /// Moves focus to OK on each activation, before the base class raises the Activated event.
    /// </summary>
    protected override void OnActivated(EventArgs args)
    {
        OkButton.Focus();
        base.OnActivated(args);
    }

    protected void AddLinks(IEnumerable<NamedAction> links)
    {
        // Link labels get tab indices 20, 21, 22 and so on, which places them between the body
        // text and the detail controls at 80.
        var tabIndex = 20;
        using (var iterator = links.GetEnumerator())
        {
            while (iterator.MoveNext())
            {
                var link = iterator.Current;
                var control = new LinkLabel();

                control.AutoSize = true;
                control.Text = link.Title;
                control.UseCompatibleTextRendering = true;
                control.Margin = new Padding(12, 2, 12, 0);
                control.Padding = new Padding(0, 0, 0, 0);
                control.TabIndex = tabIndex;
                tabIndex += 1;

                // link is declared inside the loop, so each handler captures its own entry and
                // calls that entry's callback.
                control.LinkClicked += (sender, e) => { link.Callback(); };
                BodyPanel.Controls.Add(control);
            }
        }
    }

    /// <summary>
    /// Adds a heading and a read-only, multi-line, non-wrapping text box that holds the given text.
    /// The flow panel ignores the Location values and places both controls after whatever the body
    /// already holds.
    /// </summary>
    protected void AddDetailText(string key)
    {
        var heading = new Label();
        heading.AutoSize = true;
        heading.Location = new Point(8, 200);
        heading.Margin = new Padding(8, 16, 8, 0);
        heading.Size = new Size(0, 13);
        heading.TabIndex = 80;
        heading.Text = resource.GetDetailsLabel();

        var display = new TextBox();
        display.Location = new Point(8, 220);
        display.Margin = new Padding(8);
        display.Multiline = true;
        display.ReadOnly = true;
        display.Size = new Size(584, 100);
        display.TabIndex = 81;
        display.WordWrap = false;
        display.Text = key;
        BodyPanel.Controls.Add(heading);
        BodyPanel.Controls.Add(display);
    }

    protected virtual void ApplyLicenseContent()
    {
        // Rounds the default font size up to a whole point, so 8.25 becomes 9. The header below
        // uses 1.25 times the default size: 8.25 × 1.25 = 10.3125, which rounds up to 11.
        Font = new Font(DefaultFont.FontFamily, (float)Math.Ceiling(DefaultFont.Size));

        // Critical and Error share the error icon, and Warning and Caution share the warning icon;
        // both pairs use orange with black text. Information uses green with white text. Any other
        // value leaves the icon empty and the header at its default color.
        switch (resource.State)
        {
            case LicenseSeverity.Critical:
            case LicenseSeverity.Error:
                HeaderIcon.Image = SystemIcons.Error.ToBitmap();
                HeaderPanel.BackColor = Color.Orange;
                HeaderText.ForeColor = Color.Black;
                break;
            case LicenseSeverity.Warning:
            case LicenseSeverity.Caution:
                HeaderIcon.Image = SystemIcons.Warning.ToBitmap();
                HeaderPanel.BackColor = Color.Orange;
                HeaderText.ForeColor = Color.Black;
                break;
            case LicenseSeverity.Information:
                HeaderIcon.Image = SystemIcons.Information.ToBitmap();
                HeaderPanel.BackColor = Color.Green;
                HeaderText.ForeColor = Color.White;
                break;
        }

        // The form icon is replaced only when a logo image is available.
        if (LicenseResources.LogoImage != null)
            Icon = new Icon(LicenseResources.LogoImage);
        Text = resource.GetDialogTitle();
        HeaderText.Text = resource.GetDialogHeader();
        HeaderText.Font = new Font(DefaultFont.FontFamily, (float) Math.Ceiling(DefaultFont.Size * 1.25f));
        // Joins the segments with no separator. A segment with a note renders as Name(Note), so
        // name "A" with note "b" gives "A(b)". A segment with a null or empty note renders as its
        // name alone.
        BodyText.Text = string.Concat(resource.GetDialogBodySegments().Select(textPart =>
            {
                return string.IsNullOrEmpty(textPart.Note) ? textPart.Name : textPart.Name + "(" + textPart.Note + ")";
            }));
        AddLinks(resource.GetDetailLinks());

        // Detail text is added only at design time.
        if (resource.IsDesignTime)
            AddDetailText(resource.GetDetailsText());

        AboutButton.Text = resource.GetAboutLabel();
        OkButton.Text = resource.GetOkLabel();
        // The About button appears only outside design time and only when a handler was supplied.
        if (resource.IsDesignTime == false && showAboutHandler != null)
        {
            AboutButton.Visible = true;
            AboutButton.Click += (sender, e) => { showAboutHandler(); };
        }
        else
            AboutButton.Visible = false;
    }
}
