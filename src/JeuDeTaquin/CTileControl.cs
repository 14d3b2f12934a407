/*
 * Draws one numbered tile of a sliding puzzle as a disabled user control. All tiles share one
 * static source image and grid size, set through SetImage. When an image is set, each tile paints
 * the slice matching its number. Otherwise it paints a bevelled face in its own colour, with the
 * number centred in a contrasting text colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JeuDeTaquin
{
	/// <summary>
	/// CTileControl is a user control for each tile.
	/// </summary>
	class CTileControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Constructor, with the tile number.
		/// </summary>
		/// <param name="iNum">The number of this tile</param>
		public CTileControl(int iNum)
		{
			m_iNum = iNum;
			// A disabled control receives no mouse or keyboard input of its own.
			this.Enabled = false;
			COptions options = new COptions();
			m_color = options.GetColorTiles();
		}
		public int GetTileNumber()
		{
			return m_iNum;
		}

		public void SetBackgroundColor(Color color)
		{
			m_color = color;
		}
		/// <summary>
		/// Shared by every tile. Rows and columns change only when the image is non-null and both
		/// counts are positive; otherwise the previous grid size is kept.
		/// </summary>
		public static void SetImage(Image image, int iRows, int iCols)
		{
			m_fullImage = image;
			if (null != m_fullImage && 0 < iRows && 0 < iCols)
			{
				m_iRows = iRows;
				m_iCols = iCols;
			}
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pea)
		{
			if (null != m_fullImage)
				OnPaintImage(pea);
			else
				OnPaintNumbers(pea);
		}

		private void OnPaintImage(System.Windows.Forms.PaintEventArgs pea)
		{
			Graphics grfx = pea.Graphics;
			Rectangle rectDest =
				new Rectangle(1, 1, Width, Height);
			grfx.DrawImage(m_fullImage, rectDest, GetImageRectangle(),
				GraphicsUnit.Pixel);
		}

		private void OnPaintNumbers(System.Windows.Forms.PaintEventArgs pea)
		{
			Graphics grfx = pea.Graphics;
			grfx.Clear(m_color);
			int iWidth = Size.Width;
			int iHeight = Size.Height;
			int x = SystemInformation.FrameBorderSize.Width;
			int y = SystemInformation.FrameBorderSize.Height;
			// Light band along the top and left edges, dark band along the bottom and right, each
			// as thick as the system frame border.
			grfx.FillPolygon(SystemBrushes.ControlLightLight, new Point[] 
							{ new Point(0, iHeight), new Point(0, 0), new Point(iWidth, 0), 
							  new Point(iWidth-x, y), new Point(x, y), new Point(x, iHeight-y) } );
			grfx.FillPolygon(SystemBrushes.ControlDark, new Point[] 
							{ new Point(iWidth, 0), new Point(iWidth, iHeight), new Point(0, iHeight), 
							  new Point(x, iHeight-y), new Point(iWidth-x, iHeight-y), new Point(iWidth-x, y) } );
			Font font = new Font("Arial", Size.Height/4);
			StringFormat format = new StringFormat();
			format.Alignment = format.LineAlignment = StringAlignment.Center;
			Brush textBrush = new SolidBrush(GetTextColor());
			grfx.DrawString(m_iNum.ToString(), font, textBrush, ClientRectangle, format);
			textBrush.Dispose();
			format.Dispose();
			font.Dispose();
		}


		private void InitializeComponent()
		{
			this.Name = "CTileControl";
		}

		Color GetTextColor()
		{
			Color color = Color.Black;
			if (m_color.GetBrightness() < 0.5f)
				color = Color.White;
			return color;
		}
		/// <summary>
		/// Tiles count from 1 in row-major order. For example, tile 5 with 3 columns on a 300x300
		/// image of 3 rows gives row 1, column 1, so the source rectangle is (100, 100, 100, 100).
		/// </summary>
		Rectangle GetImageRectangle()
		{
			Rectangle rectSource =
				new Rectangle(0, 0, 0, 0);
			rectSource.Width = m_fullImage.Width / m_iCols;
			rectSource.Height = m_fullImage.Height / m_iRows;
			int y = (m_iNum-1) / m_iCols;
			int x = (m_iNum-1) - y*m_iCols;
			rectSource.Y = y * rectSource.Height;
			rectSource.X = x * rectSource.Width;
			return rectSource;
		}
		
		private int m_iNum;
		static Image m_fullImage = null;
		static int m_iRows = 0;
		static int m_iCols = 0;
		Color m_color;
	}
}
