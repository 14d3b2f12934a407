/*
 * Game state and input for the sliding-tile puzzle: m_gameSerial carries the grid size, blank
 * position, elapsed time and saved data, while m_matrixTile holds a tile control per cell, where a
 * cell may be null and is then saved as tile number 0. Key and mouse input become MoveTile calls
 * on cells next to or in line with the blank, IsGameOver checks tiles against their solved order,
 * and Save copies current tile numbers into the record before writing it. Close disposes the tiles
 * and clears both fields.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace JeuDeTaquin
{
	/// <summary>
	/// Summary description for SimpleGame.
	/// </summary>
	/// 
	#region Game interface

	public partial class CGame: Common.IGameBase
	{
		#region GameSetting constants
		public const int TILES_MARGIN = 5;
		#endregion

		private CGameSerializable m_gameSerial;
		private Rectangle m_rectGame;
		private Size m_sizeTile;
		//
		private CTileControl[,] m_matrixTile;
		private int m_iTimerCountdown;
		/// <summary>
		/// Set by IsGameOver once the solved order is found; it stops IncreaseTime and makes
		/// IsGameActive return false.
		/// </summary>
		private bool m_bGameOver;
		
		//
		public CGame()
		{
			m_iTimerCountdown = 0;
			m_bGameOver = false;
		}

		public void EndOfGame()
		{
		}

		public void OnDraw(Graphics grfx)
		{
		}

		public bool LButtonUp(Point point)
		{
			return false;
		}

		public void Undo ()
		{
		}
		public void Redo ()
		{
		}

		public bool CanUndo()
		{
			return false;
		}
		public bool CanRedo()
		{
			return false;
		}

		// FILE operations
		public void Save(string strFileName)
		{
			if(null != m_matrixTile && null != m_gameSerial)
			{
				//

				// maintain the compulsory data
				COptions opt = new COptions();
				// Name, level and image file come from the current options, not from the record as
				// it was loaded.
				m_gameSerial.m_strPName = opt.GetPlayerName();
				m_gameSerial.m_eLevel = opt.GetLevel();
				m_gameSerial.m_strImageFile = opt.GetImageTileFile();
				//
				

				for(int i = 0; i < m_gameSerial.m_iRows; i ++)
				{
					for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
					{
						if(null != m_matrixTile[i, j])
						{
							m_gameSerial.m_matrixTileNumbers[i, j] = m_matrixTile[i, j].GetTileNumber();
						}
						else
						{
							m_gameSerial.m_matrixTileNumbers[i, j] = 0;
						}
					}
				}


				// dump the data to a record
				m_gameSerial.Serialize(strFileName);

			}
		}

		public bool IsGameActive()
		{
			// if there is a valid game
			if(null != m_gameSerial && !m_bGameOver)
			{
				return true;
			}

			return false;
		}

		public void OnNewGame(Form formMain, Rectangle rectClient)
		{
			NewGame(rectClient);

			//
			LoadTiles(formMain, rectClient);

		}

		public void Close()
		{
			if(null != m_matrixTile && null != m_gameSerial)
			{
				// clean up
				for(int i = 0; i < m_gameSerial.m_iRows; i ++)
				{
					for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
					{
						if(null != m_matrixTile[i, j])
						{
							m_matrixTile[i, j].Dispose();
							m_matrixTile[i, j] = null;
						}
					}
				}
				m_matrixTile = null;
			}

			m_gameSerial = null;
			//
			m_iTimerCountdown = 0;
		}
		/// <summary>
		/// Reads m_gameSerial and m_matrixTile without null checks, so it needs a loaded game.
		/// </summary>
		public bool IsGameOver()
		{
			// check the right order
			for(int i = 0; i < m_gameSerial.m_iRows; i ++)
			{
				for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
				{
					// Tiles are expected in row-major order from 1: on a 3x3 grid the cell at row
					// 1, column 2 must hold 6; null cells are skipped.
					int iTileNr = i * m_gameSerial.m_iColumns + j + 1;
					//
					if(null != m_matrixTile[i, j] && iTileNr != m_matrixTile[i, j].GetTileNumber())
					{
						return false;
					}
				}
			}

			m_bGameOver = true;
			return true;
		}

		public void RefreshTiles()
		{
			if(null != m_matrixTile && null != m_gameSerial)
			{
				// load the invidual images
				for(int i = 0; i < m_gameSerial.m_iRows; i ++)
				{
					for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
					{
						CTileControl tile = m_matrixTile[i, j];
						if(null != tile)
						{
							tile.Invalidate();
						}
					}
				}
			}
		}

		/// <summary>
		///  iMinValue inclusive and iMaxValue exclusive
		/// </summary>
		/// <param name="iMinValue"></param>
		/// <param name="iMaxValue"></param>
		/// <param name="htRandomNumbers"></param>
		private void GetRandomNumbers(int iMinValue, int iMaxValue, ref Hashtable htRandomNumbers)
		{
			// Builds a random ordering of the values iMinValue to iMaxValue - 1 under keys 0, 1, 2
			// in drawing order; for 0 and 3 the table ends with three entries such as 0→2, 1→0,
			// 2→1, since repeated draws are skipped.
			int iCount = iMaxValue - iMinValue;
			int iTMinValue = iMinValue;
			int iTMaxValue = iMaxValue;
			//
			Random rand = new Random();
			//
			htRandomNumbers.Clear();
			//
			while(iCount > htRandomNumbers.Count)
			{
				int iRandomNr = rand.Next(iTMinValue, iTMaxValue);
				//
				if(!htRandomNumbers.ContainsValue(iRandomNr))
				{
					htRandomNumbers.Add(htRandomNumbers.Count, iRandomNr);
				}
				//
				if(iTMinValue == iRandomNr)
				{
					// Once the lower bound has been drawn it is already in the table, so raising
					// the bound keeps later draws off it.
					iTMinValue ++;
				}

				//
				if(iTMaxValue == iRandomNr)
				{
					iTMaxValue --;
				}
			}
		}

		// Events
		public void KeyDown(KeyEventArgs kea)
		{
			// check game status
			if(null != m_matrixTile && null != m_gameSerial)
			{
				// right
				if(kea.KeyData == Keys.NumPad4 || kea.KeyData == Keys.Left)
				{
					// check the blank's position
					if(m_gameSerial.m_ptBlank.X < m_gameSerial.m_iColumns - 1)
					{
						// MoveTile takes column then row; Left acts on the tile to the right of
						// the blank, so the check keeps that column inside the grid.
						MoveTile(m_gameSerial.m_ptBlank.X + 1, m_gameSerial.m_ptBlank.Y);
					}
				}
				else if(kea.KeyData == Keys.NumPad6 || kea.KeyData == Keys.Right)
				{
					// check the blank's position
					if(m_gameSerial.m_ptBlank.X > 0)
					{
						MoveTile(m_gameSerial.m_ptBlank.X - 1, m_gameSerial.m_ptBlank.Y);
					}
				}
				else if(kea.KeyData == Keys.NumPad8 || kea.KeyData == Keys.Up)
				{
					// check the blank's position
					if(m_gameSerial.m_ptBlank.Y < m_gameSerial.m_iRows - 1)
					{
						MoveTile(m_gameSerial.m_ptBlank.X, m_gameSerial.m_ptBlank.Y + 1);
					}
				}
				else if(kea.KeyData == Keys.NumPad2 || kea.KeyData == Keys.Down)
				{
					// check the blank's position
					if(m_gameSerial.m_ptBlank.Y > 0)
					{
						MoveTile(m_gameSerial.m_ptBlank.X, m_gameSerial.m_ptBlank.Y - 1);
					}
				}

				// indicator the message is well processed
				kea.Handled = true;
			}
		}
		
		/// <summary>
		/// With 50-pixel tiles and m_rectGame.Y at 30, a click at (120, 140) is column 2, row 2;
		/// only the row subtracts the game area's top. Clicks not in line with the blank do
		/// nothing.
		/// </summary>
		public void MouseDown(MouseEventArgs mea)
		{
			// check game status
			if(null != m_matrixTile && null != m_gameSerial)
			{


				//
				// get the column from the position
				int iCol = mea.X / m_sizeTile.Width;
				//
				// get the row from the position
				int iRow = (mea.Y - m_rectGame.Y) / m_sizeTile.Height;


				// check if on the same Col with blank
				if(m_gameSerial.m_ptBlank.X == iCol)
				{
					if(iRow < m_gameSerial.m_ptBlank.Y)
					{
						// Nearest first: with the blank at row 3 and a click at row 1, MoveTile
						// runs for row 2 and then row 1.
						for(int i = m_gameSerial.m_ptBlank.Y - 1; i >= iRow; i --)
						{
							MoveTile(iCol, i);
						}
					}
					else if(iRow > m_gameSerial.m_ptBlank.Y)
					{
						for(int i = m_gameSerial.m_ptBlank.Y + 1; i <= iRow; i ++)
						{
							MoveTile(iCol, i);
						}
					}
				}
				// no then check if in the same row with blank
				else if(iRow == m_gameSerial.m_ptBlank.Y)
				{
					if(iCol < m_gameSerial.m_ptBlank.X)
					{
						for(int i = m_gameSerial.m_ptBlank.X - 1; i >= iCol; i --)
						{
							MoveTile(i, iRow);
						}
					}
					else if(iCol > m_gameSerial.m_ptBlank.X)
					{
						for(int i = m_gameSerial.m_ptBlank.X + 1; i <= iCol; i ++)
						{
							MoveTile(i, iRow);
						}
					}
				}
			}
		}

		public void IncreaseTime()
		{
			if(null != m_gameSerial && !m_bGameOver)
			{
				m_gameSerial.m_iTime ++;
			}
		}

		public int GetTime()
		{
			if(null != m_gameSerial)
			{
				return m_gameSerial.m_iTime;
			}
			//
			return 0;
		}

		/// <summary>
		/// Hours appear only when non-zero, and the minutes are then padded to two digits: 3725
		/// gives "1:02:05", 125 gives "2:05" and 5 gives "0:05".
		/// </summary>
		public static string GetTimeStr(int iElapsedTime)
		{
			int iProgress = iElapsedTime;
			//
			// hours
			int iHours = (0 < iProgress ? iProgress / 3600 : 0);
			iProgress = iProgress - (iHours * 3600);
			//
			// minutes
			int iMinutes = (0 < iProgress ? iProgress / 60 : 0);
			iProgress = iProgress - (iMinutes * 60);


			int iSeconds = iProgress;
			//
			string strProgress = (0 < iHours ? iHours.ToString()+":" : "")+
				((0 < iHours && 10 > iMinutes)?"0":"")+ iMinutes.ToString()+
				((10 <= iSeconds) ? ":":":0")+iSeconds.ToString();

			//
			return strProgress;
		}

		public bool IsTimerRandomize()
		{
			if(0 < m_iTimerCountdown)
			{
				return true;
			}
			//
			return false;
		}

		public Color GetTextColor(System.Drawing.Color color)
		{
			Color textColor = color;
			//
			// make sure the Control Text is not invisible
			// when tiles background color is the same as the color scheme
			COptions options = new COptions();
			//
			if(textColor.GetBrightness() == options.GetColorBkgrnd().GetBrightness())
			{
				textColor = Color.White;
			}
			//

			return textColor;
		}

		/// <summary>
		/// Guards only on m_gameSerial, so it expects m_matrixTile to be set whenever a record
		/// exists.
		/// </summary>
		public void SetTilesBackgroundColor(Color color)
		{
			if(null != m_gameSerial)
			{
				for(int i = 0; i < m_gameSerial.m_iRows; i ++)
				{
					for(int j = 0; j < m_gameSerial.m_iColumns; j ++)
					{
						CTileControl tile = m_matrixTile[i, j];
						if(null != tile)
						{
							tile.SetBackgroundColor(color);
							tile.Invalidate();
						}
					}
				}
			}
		}

		public void SetTilesBackgroundImage(Image image)
		{
			if(null != m_gameSerial)
			{
				// The image and grid size go to a static CTileControl method, so they are set for
				// the class rather than for one tile.
				CTileControl.SetImage(image, m_gameSerial.m_iRows, m_gameSerial.m_iColumns);
			}
		}
	}


	#endregion


}
