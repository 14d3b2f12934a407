/*
 * Shows a modal license-entry dialog for one product line: the constructor stores the product line
 * and expired flag, then replaces the designer's description and caption to match them. On OK, the
 * five text boxes are joined and compared with the product's key. A match makes sure a license
 * file exists, records the key with the current time and closes with OK. A mismatch or a file
 * failure shows a message and keeps the dialog open. Cancel closes with Cancel, and the link opens
 * the license page through IExplore.exe.
 */
namespace JeuDeTaquin
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using Common.License;

	/// <summary>
	/// Summary description for FormLicense.
	/// </summary>
	public class FormLicense : System.Windows.Forms.Form
	{
        /// <summary>
        /// Defaults to the Jeu de Taquin line; the constructor overwrites it, and both
        /// SetupProductInfo and ValidateLicense switch on it.
        /// </summary>
        private LicenseConstants.EnumProductLine _enumProdLic = LicenseConstants.EnumProductLine.eplJeuDeTaquin;
		private bool _bLicExpired = false;

        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.TextBox _textBoxLicense1;
        private System.Windows.Forms.TextBox _textBoxLicense2;
        private System.Windows.Forms.TextBox _textBoxLicense3;
        private System.Windows.Forms.TextBox _textBoxLicense4;
        private System.Windows.Forms.TextBox _textBoxLicense5;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label _labelDescription;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public FormLicense(LicenseConstants.EnumProductLine epl, bool bLicExpired, System.Windows.Forms.Form parent)
		{
            // InitializeComponent must run first. SetupProductInfo writes to _labelDescription,
            // which is null until the designer code creates it, and it replaces the designer's
            // default text.
            this.InitializeComponent();
            _enumProdLic = epl;
            _bLicExpired = bLicExpired;
            this.SetupProductInfo();
            // Makes the first 41 characters of the link text clickable and stores the license page
            // constant as the link data that OnSiteLinkClicked opens.
            linkLabel1.Links.Add(0, 41, LicenseConstants.URL_LICENSE_PAGE);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._labelDescription = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this._textBoxLicense1 = new System.Windows.Forms.TextBox();
            this._textBoxLicense2 = new System.Windows.Forms.TextBox();
            this._textBoxLicense3 = new System.Windows.Forms.TextBox();
            this._textBoxLicense4 = new System.Windows.Forms.TextBox();
            this._textBoxLicense5 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _labelDescription
            // 
            this._labelDescription.Location = new System.Drawing.Point(16, 16);
            this._labelDescription.Name = "_labelDescription";
            this._labelDescription.Size = new System.Drawing.Size(328, 56);
            this._labelDescription.TabIndex = 0;
            this._labelDescription.Text = "Welcome to the Tortavio Capturer! If you have already purchased the product, pleas" +
                "e enter your license key now and press \'OK\' to continue. Otherwise, please press" +
                " \'Cancel\' for a free trial period.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Buy a license now! Go to: ";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(16, 88);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(240, 23);
            this.linkLabel1.TabIndex = 2;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Tag = "";
            this.linkLabel1.Text = "http://www.nicerasoftware.com/License.htm";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSiteLinkClicked);
            // 
            // _textBoxLicense1
            // 
            this._textBoxLicense1.Location = new System.Drawing.Point(16, 120);
            this._textBoxLicense1.Name = "_textBoxLicense1";
            this._textBoxLicense1.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense1.TabIndex = 3;
            this._textBoxLicense1.Text = "";
            // 
            // _textBoxLicense2
            // 
            this._textBoxLicense2.Location = new System.Drawing.Point(80, 120);
            this._textBoxLicense2.Name = "_textBoxLicense2";
            this._textBoxLicense2.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense2.TabIndex = 4;
            this._textBoxLicense2.Text = "";
            // 
            // _textBoxLicense3
            // 
            this._textBoxLicense3.Location = new System.Drawing.Point(144, 120);
            this._textBoxLicense3.Name = "_textBoxLicense3";
            this._textBoxLicense3.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense3.TabIndex = 5;
            this._textBoxLicense3.Text = "";
            // 
            // _textBoxLicense4
            // 
            this._textBoxLicense4.Location = new System.Drawing.Point(208, 120);
            this._textBoxLicense4.Name = "_textBoxLicense4";
            this._textBoxLicense4.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense4.TabIndex = 6;
            this._textBoxLicense4.Text = "";
            // 
            // _textBoxLicense5
            // 
            this._textBoxLicense5.Location = new System.Drawing.Point(272, 120);
            this._textBoxLicense5.Name = "_textBoxLicense5";
            this._textBoxLicense5.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense5.TabIndex = 7;
            this._textBoxLicense5.Text = "";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(88, 160);
            this.button1.Name = "button1";
            this.button1.TabIndex = 8;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.OnOK);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(176, 160);
            this.button2.Name = "button2";
            this.button2.TabIndex = 9;
            this.button2.Text = "Cancel";
            this.button2.Click += new System.EventHandler(this.OnCancel);
            // 
            // FormLicense
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(346, 192);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this._textBoxLicense5);
            this.Controls.Add(this._textBoxLicense4);
            this.Controls.Add(this._textBoxLicense3);
            this.Controls.Add(this._textBoxLicense2);
            this.Controls.Add(this._textBoxLicense1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicense";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Jeu de Taquin License";
            this.ResumeLayout(false);

        }
		#endregion

        private void OnOK(object sender, System.EventArgs e)
        {
            // The boxes are joined with no separator, so the key is checked as one string. The
            // same characters split differently across the boxes give the same result.
            string strLicense =  _textBoxLicense1.Text + _textBoxLicense2.Text +
                        _textBoxLicense3.Text + _textBoxLicense4.Text + _textBoxLicense5.Text;

            if(this.ValidateLicense(strLicense))
                this.DialogResult = DialogResult.OK;
            else
            {
                // DialogResult stays None and the dialog open. The OK button has no DialogResult
                // of its own: under Mono the button's OK closes the form even when reset here.
                this.DialogResult = DialogResult.None;	// Error license number
            }
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            // button2 also carries DialogResult.Cancel, so the dialog closes with Cancel through
            // either path.
            this.DialogResult = DialogResult.Cancel;
        }

        private void SetupProductInfo()
        {
            string strDescr = string.Empty;
            string strTitle = string.Empty;
            // {0} receives the product's display name. The expired text has no placeholder, so
            // string.Format returns it unchanged.
            string strDescrFormat = "Welcome to {0} application! If you have already purchased the product, please enter your license now and press \'OK\' to continue. Otherwise, please press \'Cancel\' for a free trial period of 30 days.";
            if (_bLicExpired)
                strDescrFormat = "Your free trial period ended. Enter the product license if you already have it or get to Tortavio Software web site and buy one. Then get back and enjoy using our product!";
            string strTitleFormat = "Tortavio {0} License";

            // Only the Jeu de Taquin line sets text. For any other value both strings stay empty,
            // and the label and caption are cleared.
            switch (_enumProdLic)
            {
                case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
                    strDescr = string.Format(strDescrFormat, LicenseConstants.TORTAVIO_JEUDETAQUIN);
                    strTitle = string.Format(strTitleFormat, LicenseConstants.JEUDETAQUIN_SRC_NAME);
                    break;
            }
            _labelDescription.Text = strDescr;
            this.Text = strTitle;
        }

        private bool ValidateLicense(string strLicense)
        {
            bool bRes = true;
            // Only the Jeu de Taquin line compares a key; for any other value bRes keeps its
            // initial true.
            switch(_enumProdLic)
            {
                case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
                    bRes = this.SetupLicense(strLicense, LicenseConstants.JEUDETAQUIN_LICENCE_KEY);
                    break;
            }
            return bRes;
        }

        private bool SetupLicense(string strLicense, string strProdLicense)
        {
            // The entry must equal the product key exactly, with ordinal, case-sensitive string
            // equality.
            if(strProdLicense == strLicense)
            {
                ProductLicense lic = new ProductLicense(_enumProdLic);
                // A missing license file is created first. If creation fails, the key is not
                // recorded and OK leaves the dialog open.
                if (!lic.LicenseFNameExist())
                {
                    if (!lic.CreateFNameLicense())
                    {
                        MessageBox.Show("A fatal error occurred. Please contact Tortavio Software support. Sorry for the inconvenience.",
                                                                LicenseConstants.TORTAVIO_JEUDETAQUIN, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
				DateTime now = System.DateTime.Now;
				// Records the accepted key together with the current time, passed twice, and a
				// zero.
				lic.UpdateLicenseData(now, now, 0, strProdLicense);
            }
            else
            {
                // Returning false keeps OnOK from setting DialogResult.OK, so the user can retype
                // the key.
                MessageBox.Show("You have entered a wrong product license. Please enter the license key provided by Tortavio Software.", LicenseConstants.TORTAVIO_JEUDETAQUIN);
                return false;
            }
            return true;
        }

        private void OnSiteLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // LinkData is the constant added in the constructor; it is passed as the command-line
            // argument to IExplore.exe.
            System.Diagnostics.Process.Start("IExplore.exe", e.Link.LinkData.ToString());
        }
    }
}
