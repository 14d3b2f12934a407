using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JeuDeTaquin
{
	/// <summary>
	/// Summary for FormSelectedPicture.
	/// </summary>
	public class FormSelectedPicture : System.Windows.Forms.Form
	{
		private Image m_imageSelected = null;
		private Rectangle m_rectParentToScreen; 
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// rectParentToScreen is the parent's bounds in screen coordinates. It is used only to
		/// place this window when it is created.
		/// </summary>
		public FormSelectedPicture(Image image, Rectangle rectParentToScreen)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_imageSelected = image;
			m_rectParentToScreen = rectParentToScreen;
		}

		/// <summary>
		/// Stores the new picture. When the window is hidden no repaint is requested, and the next
		/// paint uses the stored picture.
		/// </summary>
		public void Refresh(Image image)
		{
			m_imageSelected = image;
			//
			if(Visible)
			{
				Invalidate();
			}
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

		private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// first check the game import pictures
			Graphics grfx = e.Graphics;
			//
			if(null != m_imageSelected && Visible)
			{
				// The whole picture is stretched to the client area, whatever its own size.
				grfx.DrawImage(m_imageSelected, ClientRectangle, 
					0, 0, m_imageSelected.Width, m_imageSelected.Height, GraphicsUnit.Pixel); 
				//
				DrawGrid(grfx);
			}
		}

		private void DrawGrid(Graphics grfx)
		{
			COptions options = new COptions();
			//
			int iRow = (int)options.GetLevel();
			int iCol = iRow;
			//
			if(0 < iRow && 0 < iCol && Visible)
			{
				// Integer division leaves the remainder unused, so 302 pixels over 4 columns gives
				// 75-pixel columns with lines at 75, 150 and 225.
				int iColWidth = ClientRectangle.Width / iCol;
				int iRowHeight = ClientRectangle.Height / iRow;
				// Create a new set of Brush and a new Pen.
				SolidBrush brush = new SolidBrush(Color.Red);
				Pen pen = new Pen(brush, 1);
				//
				for(int i = 1; i < iCol; i ++)
				{
					grfx.DrawLine(pen, i * iColWidth, 0, i * iColWidth, ClientRectangle.Height);
				}
				//
				for(int i = 1; i < iRow; i ++)
				{
					grfx.DrawLine(pen, 0, i * iRowHeight, ClientRectangle.Width, i * iRowHeight);
				}
				pen.Dispose();
				brush.Dispose();
			}
		}

		private void SetStartPosition()
		{
			// we start the client to the right of parent
			// if there is no enough room, we start it to the left of the parent
			if(0 < m_rectParentToScreen.Width && 0 < m_rectParentToScreen.Height)
			{


				// Reached only with a non-empty parent rectangle. The working area is that of the
				// screen holding the parent.
				Rectangle rectScreenDimensions = Screen.GetWorkingArea(m_rectParentToScreen);
				//

				if(rectScreenDimensions.X + rectScreenDimensions.Width < 
					m_rectParentToScreen.X + m_rectParentToScreen.Width + ClientRectangle.Width)
				{
					// When the window would pass the right edge of the working area, its right
					// edge is aligned with the parent's right edge instead, placing it over the
					// parent.
					Left = m_rectParentToScreen.X + m_rectParentToScreen.Width - Width;
				}
				else
				{
					Left = m_rectParentToScreen.X + m_rectParentToScreen.Width;
				}
				//
				Top = m_rectParentToScreen.Top;
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

			SetStartPosition();
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(302, 283);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximumSize = new System.Drawing.Size(310, 307);
			this.MinimumSize = new System.Drawing.Size(310, 307);
			this.Name = "FormSelectedPicture";
			this.Text = "Image -   ";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
		}
		#endregion
	}
}
