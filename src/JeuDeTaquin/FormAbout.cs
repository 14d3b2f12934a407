/*
 * Shows the game's name, taken from a Common.License constant, and the running application's
 * product version in two labels. Its one OK button closes the dialog with DialogResult.OK and is
 * also the accept button, so Enter closes it too.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Common.License;

namespace JeuDeTaquin
{
	/// <summary>
	/// The About dialog: the game's name and version.
	/// </summary>
	public class FormAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.Label m_lblVersion;
		private System.Windows.Forms.Button m_btnOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_lblName.Text = LicenseConstants.TORTAVIO_JEUDETAQUIN;
			// Application.ProductVersion is read from the running assembly's version attributes,
			// so this label changes with each build.
			m_lblVersion.Text = "Version " + Application.ProductVersion;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_lblVersion = new System.Windows.Forms.Label();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblName
			// 
			this.m_lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblName.Location = new System.Drawing.Point(16, 16);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new System.Drawing.Size(232, 24);
			this.m_lblName.TabIndex = 0;
			// 
			// m_lblVersion
			// 
			this.m_lblVersion.Location = new System.Drawing.Point(16, 48);
			this.m_lblVersion.Name = "m_lblVersion";
			this.m_lblVersion.Size = new System.Drawing.Size(232, 16);
			this.m_lblVersion.TabIndex = 1;
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Location = new System.Drawing.Point(96, 80);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 2;
			this.m_btnOk.Text = "OK";
			// 
			// FormAbout
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(266, 115);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_btnOk,
																		  this.m_lblVersion,
																		  this.m_lblName});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Jeu de Taquin";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
