using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace JeuDeTaquin
{
	/// <summary>
	/// The deal, the layout, the moves and the restore of a saved game.
	/// </summary>
	public partial class CGame
	{
		/// <summary>
		/// Deals a board of the level in COptions: tiles 1..N-1 once each and 0 for the blank, in
		/// a random order that can be solved.
		/// </summary>
		public bool NewGame(Rectangle rectClient)
		{
			COptions options = new COptions();
			int iSize = (int)options.GetLevel();
			//
			m_gameSerial = new CGameSerializable();
			m_gameSerial.m_iRows = iSize;
			m_gameSerial.m_iColumns = iSize;
			m_gameSerial.m_strPName = options.GetPlayerName();
			m_gameSerial.m_eLevel = options.GetLevel();
			m_gameSerial.m_strImageFile = options.GetImageTileFile();
			m_gameSerial.m_iTime = 0;
			m_gameSerial.m_matrixTileNumbers = new int[iSize, iSize];

			// deal
			Hashtable htRandomNumbers = new Hashtable();
			GetRandomNumbers(0, iSize * iSize, ref htRandomNumbers);
			//
			int iInversions = 0;
			for(int k = 0; k < iSize * iSize; k ++)
			{
				int iNum = (int)htRandomNumbers[k];
				m_gameSerial.m_matrixTileNumbers[k / iSize, k % iSize] = iNum;
				if(0 == iNum)
				{
					m_gameSerial.m_ptBlank = new Point(k % iSize, k / iSize);
				}
				//
				// count the pairs of tiles out of order
				for(int l = 0; l < k && 0 != iNum; l ++)
				{
					if(iNum < (int)htRandomNumbers[l])
					{
						iInversions ++;
					}
				}
			}

			// Only half of the orders can be solved: the inversions, plus with an even width the
			// blank's rows above the bottom one, must be even. Swapping two tiles changes that.
			if(0 == iSize % 2)
			{
				iInversions += iSize - 1 - m_gameSerial.m_ptBlank.Y;
			}
			if(0 != iInversions % 2)
			{
				int iRow = (0 == m_gameSerial.m_ptBlank.Y ? 1 : 0);
				int iNum = m_gameSerial.m_matrixTileNumbers[iRow, 0];
				m_gameSerial.m_matrixTileNumbers[iRow, 0] = m_gameSerial.m_matrixTileNumbers[iRow, 1];
				m_gameSerial.m_matrixTileNumbers[iRow, 1] = iNum;
			}

			m_bGameOver = false;
			return true;
		}

		/// <summary>
		/// One tile per number of the board, the blank has none.
		/// </summary>
		public void LoadTiles(Form formMain, Rectangle rectClient)
		{
			m_matrixTile = new CTileControl[m_gameSerial.m_iRows, m_gameSerial.m_iColumns];
			for(int i = 0; i < m_gameSerial.m_iRows; i ++)
			{
				for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
				{
					if(0 != m_gameSerial.m_matrixTileNumbers[i, j])
					{
						m_matrixTile[i, j] = new CTileControl(m_gameSerial.m_matrixTileNumbers[i, j]);
						formMain.Controls.Add(m_matrixTile[i, j]);
					}
				}
			}

			// the tile picture, when its file is there and is a picture, as the Colors dialog sets it
			COptions options = new COptions();
			Image image = null;
			if(File.Exists(options.GetImageTileFile()))
			{
				try
				{
					image = Image.FromFile(options.GetImageTileFile());
				}
				catch(System.OutOfMemoryException)
				{
					// not an image file: the tiles show their numbers
				}
			}
			SetTilesBackgroundImage(image);
			//
			Size(rectClient);
		}

		public void Size(Rectangle rectClient)
		{
			m_rectGame = rectClient;
			//
			// no game, no tiles
			if(null != m_matrixTile && null != m_gameSerial)
			{
				m_sizeTile = new Size((rectClient.Width - rectClient.X) / m_gameSerial.m_iColumns,
					rectClient.Height / m_gameSerial.m_iRows);
				//
				for(int i = 0; i < m_gameSerial.m_iRows; i ++)
				{
					for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
					{
						if(null != m_matrixTile[i, j])
						{
							PlaceTile(m_matrixTile[i, j], j, i);
						}
					}
				}
				// a tile paints itself at its new size
				RefreshTiles();
			}
		}

		/// <summary>
		/// Slides the tile of that cell into the blank beside it. MouseDown hands on any cell of
		/// the form, so a cell off the board moves nothing.
		/// </summary>
		public void MoveTile(int iCol, int iRow)
		{
			if(iCol >= m_gameSerial.m_iColumns || iRow >= m_gameSerial.m_iRows)
			{
				return;
			}
			//
			Point ptBlank = m_gameSerial.m_ptBlank;
			m_matrixTile[ptBlank.Y, ptBlank.X] = m_matrixTile[iRow, iCol];
			m_matrixTile[iRow, iCol] = null;
			m_gameSerial.m_ptBlank = new Point(iCol, iRow);
			//
			PlaceTile(m_matrixTile[ptBlank.Y, ptBlank.X], ptBlank.X, ptBlank.Y);
		}

		/// <summary>
		/// The saved game replaces the current one, and its player, level and tile picture become
		/// the options. A file that is not a saved game leaves the current game as it was.
		/// </summary>
		public void Restore(string strFileName, Rectangle rectClient)
		{
			CGameSerializable gameSerial = CGameSerializable.DeSerialize(strFileName);
			if(null != gameSerial)
			{
				Close();
				m_gameSerial = gameSerial;
				m_bGameOver = false;
				//
				COptions options = new COptions();
				options.SetPlayerName(m_gameSerial.m_strPName);
				options.SetLevel(m_gameSerial.m_eLevel);
				options.SetImageTileFile(m_gameSerial.m_strImageFile);
				options.SaveGameSettings();
				options.SaveColors();
			}
		}

		public void RestoreJeuDeTaquin(Form formMain, string strFileName, Rectangle rectClient)
		{
			CGameSerializable gameSerial = m_gameSerial;
			//
			Restore(strFileName, rectClient);
			if(gameSerial != m_gameSerial)
			{
				LoadTiles(formMain, rectClient);
			}
		}

		/// <summary>
		/// A tile leaves TILES_MARGIN free on its right and bottom, and the game area starts no
		/// further than TILES_MARGIN from the client area's left edge, so a click on the tile falls
		/// in its own column and row as MouseDown counts them.
		/// </summary>
		private void PlaceTile(CTileControl tile, int iCol, int iRow)
		{
			tile.SetBounds(m_rectGame.X + iCol * m_sizeTile.Width, m_rectGame.Y + iRow * m_sizeTile.Height,
				m_sizeTile.Width - TILES_MARGIN, m_sizeTile.Height - TILES_MARGIN);
		}
	}
}
