using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using JeuDeTaquin;
using System.Resources;

namespace JeuDeTaquin
{
	/// <summary>
	/// Form to set colors and handle the dialog relevant to colors.
	/// </summary>
	public class CFormColors : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Label m_lblBkgrndCaption;
		private System.Windows.Forms.RadioButton m_radioTileColor;
		private System.Windows.Forms.Label m_lblTiles;
		private System.Windows.Forms.Button m_btnTiles;
		private System.Windows.Forms.Label m_lblBkgrnd;
		private System.Windows.Forms.Button m_btnBkgrnd;
		private System.Windows.Forms.GroupBox m_grpColors;
		private System.Windows.Forms.RadioButton m_radioTileImage;
		private System.Windows.Forms.GroupBox m_gbDelimiter;
		private System.Windows.Forms.PictureBox m_pictTileImage;
		private System.Windows.Forms.Button m_btnTileImage;
		private Color m_colorBkgrnd;
		private Color m_colorTiles;
		private string m_strImageFile;
		private bool m_bChanged;


		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Create a new instance of the class.
        /// </summary>
		public CFormColors()
		{
			InitializeComponent();
			
			Init();

			// Cleared after Init, so loading the saved values never counts as a change.
			m_bChanged = false;
		}

        /// <summary>
        /// Check to see if the tiles are defined as an image.
        /// </summary>
        /// <returns>true when defined as image, otherwise false</returns>
        public bool	IsTileImage() { return  Color.Empty == m_colorTiles;}
    
        /// <summary>
        /// Check if the colors have been modified.
        /// </summary>
        /// <returns>true when modified, otherwise false.</returns>
	    public bool IsColorChanged() { return m_bChanged;}

        /// <summary>
        /// get the name of the file holding the image for a tile.
        /// </summary>
        /// <returns>absolute path to the file containing the image for a tile</returns>
		public string GetImageFileName() {return m_strImageFile;}

		private void m_btnBkgrnd_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblBkgrnd, ref m_colorBkgrnd);
		}
		
		private void m_btnTiles_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblTiles, ref m_colorTiles);
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// check if values changed
			COptions opt = new COptions();
			
            if(m_radioTileColor.Checked)
            {
                // remove the image file name
                m_strImageFile = "";
            }
            else
            {
                // remove tile color
                m_colorTiles = Color.Empty;
            }
			
			// Runs after the unused choice is cleared above, so it compares the values to be saved
			// against the saved options.
			if (
				(opt.GetColorBkgrnd() != m_colorBkgrnd) ||
				(opt.GetColorTiles()	!= m_colorTiles)	||
				(opt.GetImageTileFile() != m_strImageFile)
				)
				m_bChanged = true;

            // put the new values in the file
            opt.SetColorBkgrnd(m_colorBkgrnd);
			opt.SetColorTile(m_colorTiles);
			opt.SetImageTileFile(m_strImageFile);

			// Called after all three setters so that the saved values match the choices.
			opt.SaveColors();

		}

        /// <summary>
        /// Initialize.
        /// </summary>
    	private void Init()
		{
			COptions opt = new COptions();
			
			m_colorBkgrnd = opt.GetColorBkgrnd();
			RefreshLabel(m_lblBkgrnd, m_colorBkgrnd);

			m_colorTiles = opt.GetColorTiles();
			m_strImageFile = opt.GetImageTileFile();
			Image img = null;
			// The image is loaded only to confirm the saved file can be opened. If it can't, the
			// dialog starts in colour mode even when a file name was saved.
			if (File.Exists(m_strImageFile))
			{
				try
				{
					img = Image.FromFile(m_strImageFile);
				}
				catch (OutOfMemoryException)
				{
					// not an image file
				}
			}

			if (img != null)
			{
				// Disposed at once so the file is not held open while the dialog is shown; the
				// preview reloads it in OnPaint.
				img.Dispose();
				EnableImageControls(true);
				m_radioTileColor.Checked = false;
				m_radioTileImage.Checked = true;
				m_pictTileImage.Invalidate();
			}
			else
			{
				EnableImageControls(false);
				m_radioTileColor.Checked = true;
				m_radioTileImage.Checked = false;
				RefreshLabel(m_lblTiles, m_colorTiles);
			}
		}
		
		private void RefreshLabel(System.Windows.Forms.Label lbl, Color color)
		{
			lbl.BackColor = color;	
			lbl.Invalidate();
		}
		
		private void ChooseColor(System.Windows.Forms.Label lbl, ref Color colorToSet)
		{
			ColorDialog colorDlg = new ColorDialog();
			DialogResult res = colorDlg.ShowDialog(this);
			if (DialogResult.OK == res)
			{
				// The referenced field changes only on OK, so cancelling keeps the previous
				// colour.
				colorToSet = colorDlg.Color;
				RefreshLabel(lbl, colorToSet);
			}
			colorDlg.Dispose();
		}

		private void m_radioTileColor_Click(object sender, System.EventArgs e)
		{
			EnableImageControls(false);
		}

		private void m_radioTileImage_Click(object sender, System.EventArgs e)
		{
			EnableImageControls(true);
		}

		/// <summary>
		/// The image controls and the colour controls are always enabled opposite to each other.
		/// </summary>
		private void EnableImageControls(bool bEnable)
		{
			m_pictTileImage.Enabled = bEnable;
			m_btnTileImage.Enabled = bEnable;
			m_lblTiles.Enabled = !bEnable;
			m_btnTiles.Enabled = !bEnable;
		}

		private void m_btnTileImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = @"Bitmap files (*.bmp;*.jpg;*.gif;*.jpeg;*.png;*.ico)|*.bmp;*.jpg;*.gif;*.jpeg;*.png;*.ico";
			dlg.Title = "Select Image File";
			dlg.FileName = "";
			dlg.CheckFileExists = true;
			dlg.InitialDirectory = GetInitialDirectory();
			dlg.DefaultExt = "";
			DialogResult res = dlg.ShowDialog();
			if (DialogResult.OK == res)
			{
				m_strImageFile = dlg.FileName;
				m_pictTileImage.Invalidate();
			}


		}

		private string GetInitialDirectory()
		{
			// if we already have a file defined, use it
			if ((m_strImageFile != null) && (0 < m_strImageFile.Length)) return Path.GetDirectoryName(m_strImageFile);

			// lets try to use Images directory off the startup directory
			string path = Application.StartupPath + @"\Images";
			if (Directory.Exists(path))
				return path;

			// nothing else to pick, use root
			return @"C:\";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			m_btnOk = new System.Windows.Forms.Button();
			m_btnCancel = new System.Windows.Forms.Button();
			m_lblBkgrndCaption = new System.Windows.Forms.Label();
			m_radioTileColor = new System.Windows.Forms.RadioButton();
			m_lblTiles = new System.Windows.Forms.Label();
			m_btnTiles = new System.Windows.Forms.Button();
			m_lblBkgrnd = new System.Windows.Forms.Label();
			m_btnBkgrnd = new System.Windows.Forms.Button();
			m_grpColors = new System.Windows.Forms.GroupBox();
			m_btnTileImage = new System.Windows.Forms.Button();
			m_pictTileImage = new System.Windows.Forms.PictureBox();
			m_gbDelimiter = new System.Windows.Forms.GroupBox();
			m_radioTileImage = new System.Windows.Forms.RadioButton();

			m_grpColors.SuspendLayout();
			this.SuspendLayout();

			// OK btn
			m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			m_btnOk.Location = new System.Drawing.Point(64, 248);
			m_btnOk.Name = "m_btnOk";
			m_btnOk.TabIndex = 2;
			m_btnOk.Text = "OK";
			m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			
			// Cancel btn
			m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_btnCancel.Location = new System.Drawing.Point(144, 248);
			m_btnCancel.Name = "m_btnCancel";
			m_btnCancel.TabIndex = 3;
			m_btnCancel.Text = "Cancel";
			
			// Background label
			m_lblBkgrndCaption.Location = new System.Drawing.Point(16, 28);
			m_lblBkgrndCaption.Name = "m_lblBkgrndCaption";
			m_lblBkgrndCaption.Size = new System.Drawing.Size(80, 16);
			m_lblBkgrndCaption.TabIndex = 19;
			m_lblBkgrndCaption.Text = "Background:";
			
			// Tile color 
			m_radioTileColor.Location = new System.Drawing.Point(16, 80);
			m_radioTileColor.Name = "m_radioTileColor";
			m_radioTileColor.Size = new System.Drawing.Size(80, 24);
			m_radioTileColor.TabIndex = 18;
			m_radioTileColor.Text = "Tile Color";
			m_radioTileColor.Click += new System.EventHandler(this.m_radioTileColor_Click);
			
			// Tile label
			m_lblTiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			m_lblTiles.Location = new System.Drawing.Point(104, 80);
			m_lblTiles.Name = "m_lblTiles";
			m_lblTiles.Size = new System.Drawing.Size(112, 24);
			m_lblTiles.TabIndex = 17;
			
			// Tiles ...
			m_btnTiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			m_btnTiles.Location = new System.Drawing.Point(220, 80);
			m_btnTiles.Name = "m_btnTiles";
			m_btnTiles.Size = new System.Drawing.Size(32, 23);
			m_btnTiles.TabIndex = 16;
			m_btnTiles.Text = "...";
			m_btnTiles.Click += new System.EventHandler(this.m_btnTiles_Click);
			
			// Background label
			m_lblBkgrnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			m_lblBkgrnd.Location = new System.Drawing.Point(104, 24);
			m_lblBkgrnd.Name = "m_lblBkgrnd";
			m_lblBkgrnd.Size = new System.Drawing.Size(112, 24);
			m_lblBkgrnd.TabIndex = 15;
			
			// Background ...
			m_btnBkgrnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			m_btnBkgrnd.Location = new System.Drawing.Point(220, 24);
			m_btnBkgrnd.Name = "m_btnBkgrnd";
			m_btnBkgrnd.Size = new System.Drawing.Size(32, 23);
			m_btnBkgrnd.TabIndex = 14;
			m_btnBkgrnd.Text = "...";
			m_btnBkgrnd.Click += new System.EventHandler(this.m_btnBkgrnd_Click);
			
			// Colors groupbox
			m_grpColors.Controls.AddRange(new System.Windows.Forms.Control[]
				{
					m_btnTileImage,
					m_pictTileImage,
					m_gbDelimiter,
					m_radioTileImage,
					m_lblBkgrndCaption,
					m_radioTileColor,
					m_lblTiles,
					m_btnTiles,
					m_lblBkgrnd,
					m_btnBkgrnd });
			m_grpColors.Location = new System.Drawing.Point(8, 8);
			m_grpColors.Name = "m_grpColors";
			m_grpColors.Size = new System.Drawing.Size(264, 232);
			m_grpColors.TabIndex = 14;
			m_grpColors.TabStop = false;
			// TileImage ...
			m_btnTileImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			m_btnTileImage.Location = new System.Drawing.Point(220, 120);
			m_btnTileImage.Name = "m_btnTileImage";
			m_btnTileImage.Size = new System.Drawing.Size(32, 23);
			m_btnTileImage.TabIndex = 23;
			m_btnTileImage.Text = "...";
			m_btnTileImage.Click += new System.EventHandler(this.m_btnTileImage_Click);
			// TileImage
			m_pictTileImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			m_pictTileImage.Location = new System.Drawing.Point(104, 120);
			m_pictTileImage.Name = "m_pictTileImage";
			m_pictTileImage.Size = new System.Drawing.Size(112, 96);
			m_pictTileImage.TabIndex = 22;
			m_pictTileImage.TabStop = false;
			m_pictTileImage.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// Delimiter
			m_gbDelimiter.Location = new System.Drawing.Point(12, 56);
			m_gbDelimiter.Name = "m_gbDelimiter";
			m_gbDelimiter.Size = new System.Drawing.Size(240, 8);
			m_gbDelimiter.TabIndex = 21;
			m_gbDelimiter.TabStop = false;

			// TileImage
			m_radioTileImage.Location = new System.Drawing.Point(16, 112);
			m_radioTileImage.Name = "m_radioTileImage";
			m_radioTileImage.Size = new System.Drawing.Size(80, 24);
			m_radioTileImage.TabIndex = 20;
			m_radioTileImage.Text = "Tile Image";
			m_radioTileImage.Click += new System.EventHandler(this.m_radioTileImage_Click);
			
			// Main form
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(282, 279);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { m_grpColors, m_btnCancel, m_btnOk });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormColors";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colors";

			m_grpColors.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Get/set the background color.
		/// </summary>
		/// <value>a Color</value>
		public Color  ColorBkgrnd
		{
			get { return  m_colorBkgrnd;  }
			set { m_colorBkgrnd = value; }
		}

		/// <summary>
		/// Get/set the color of the tiles (use Color.Empty when tiles do not have a color defined, or they are defined as an image)
		/// </summary>
		/// <value>a Color</value>
		public Color ColorTiles
		{
			get { return  m_colorTiles;  }
			set { m_colorTiles = value; }
		}

		/// <summary>
		/// A paint function to display sample values of images in preview.
		/// right now only usuable for the image in Tile Image.
		/// </summary>
		/// <param name="sender">window controling the paint message</param>
		/// <param name="e">arguments for the paint</param>
		private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
			// Only the tile preview box is painted, and only when the file still exists.
			if ((File.Exists(m_strImageFile)) && (m_pictTileImage == sender))
			{
				Graphics graph = e.Graphics;
				// The image is reloaded and disposed on every paint, so no file handle is kept
				// between repaints. A file that is not an image leaves the box empty.
				try
				{
					using (Image img = Image.FromFile(m_strImageFile))
					{
						if (img != null)
						{

							// The image is scaled to the whole box whatever its size, e.g. a 640x480
							// picture is drawn at 112x96, offset by 1 pixel inside the border.
							Rectangle rc 
								=	new Rectangle(1, 1, m_pictTileImage.Width, m_pictTileImage.Height);
							graph.DrawImage(img,rc, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
						}
					}
				}
				catch (OutOfMemoryException)
				{
				}
			}
        }

    }
}
