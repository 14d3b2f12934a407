/*
 * Tests CGame on a plain Form with a fixed client rectangle. Boards come either from OnNewGame or
 * from a hand-built saved file. They are driven by keypad keys or by clicks at a tile's centre,
 * then read back by saving to a file and deserializing it. xUnit builds a new instance for each
 * test, so every test gets its own CGame and Form, and FreshInstall has already reset the options.
 */
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace JeuDeTaquin.Tests
{
	public class GameTests : FreshInstall
	{
		Form m_form = new Form();
		CGame m_game = new CGame();
		/// <summary>
		/// The area starts at x 5. After a restore, Size makes the cells (400 − 5) / 5 = 79 pixels
		/// wide and 300 / 5 = 60 high on a 5x5 board.
		/// </summary>
		Rectangle m_rectClient = new Rectangle(5, 30, 400, 300);

		/// <summary>
		/// The board as the game saves it.
		/// </summary>
		CGameSerializable Board(CGame game)
		{
			// Board reads the state only through Save, so each check also goes through the save
			// format.
			string strFile = Path.GetFullPath("board.jdt");
			game.Save(strFile);
			return CGameSerializable.DeSerialize(strFile);
		}

		/// <summary>
		/// Opens a saved 5x5 board: the tiles in order, row by row, with the blank at ptBlank.
		/// </summary>
		void Open(Point ptBlank, int iTime = 0)
		{
			CGameSerializable gameSerial = new CGameSerializable();
			gameSerial.m_iRows = gameSerial.m_iColumns = 5;
			gameSerial.m_matrixTileNumbers = new int[5, 5];
			// Cells get 1, 2, 3 and so on, row by row, skipping the blank. For example, with the
			// blank at (3, 1), row 1 reads 6 7 8 0 9.
			for(int k = 0, iNum = 1; k < 25; k ++)
			{
				if(k != ptBlank.Y * 5 + ptBlank.X)
				{
					gameSerial.m_matrixTileNumbers[k / 5, k % 5] = iNum ++;
				}
			}
			gameSerial.m_ptBlank = ptBlank;
			gameSerial.m_strPName = "Ann";
			gameSerial.m_iTime = iTime;
			gameSerial.m_eLevel = COptions.Level.Easy;
			// The file is written in FreshInstall's working folder. RestoreJeuDeTaquin lays out
			// tiles only when the file gives a new board.
			gameSerial.Serialize("open.jdt");
			m_game.RestoreJeuDeTaquin(m_form, "open.jdt", m_rectClient);
		}

		void Click(int iTileNr)
		{
			CTileControl tile = m_form.Controls.OfType<CTileControl>().Single(t => t.GetTileNumber() == iTileNr);
			// A left click at the tile's centre, in form coordinates, as MouseDown takes them.
			m_game.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, tile.Left + tile.Width / 2, tile.Top + tile.Height / 2, 0));
		}

		[Theory]
		[InlineData(COptions.Level.Easy)]
		[InlineData(COptions.Level.Moderate)]
		public void ADealtBoardHoldsEachTileOnceAndCanBeSolved(COptions.Level eLevel)
		{
			COptions options = new COptions();
			options.SetLevel(eLevel);
			options.SaveGameSettings();
			int iSize = (int)eLevel;

			// The deal is random, so each level is dealt twenty times. The level's int value is
			// the board's side.
			for(int iDeal = 0; iDeal < 20; iDeal ++)
			{
				m_game.Close();
				m_game.OnNewGame(m_form, m_rectClient);
				CGameSerializable board = Board(m_game);
				int[] aiNumbers = board.m_matrixTileNumbers.Cast<int>().ToArray();

				Assert.Equal(Enumerable.Range(0, iSize * iSize), aiNumbers.OrderBy(n => n));
				Assert.Equal(0, board.m_matrixTileNumbers[board.m_ptBlank.Y, board.m_ptBlank.X]);
				// The form holds only the tiles, N² − 1 of them. This count holds only if Close
				// takes the previous deal's tiles off the form.
				Assert.Equal(iSize * iSize - 1, m_form.Controls.Count);
				// solvable: the inversions, plus with an even width the blank's rows above the
				// bottom one, are even
				int[] aiTiles = aiNumbers.Where(n => 0 != n).ToArray();
				// For each tile, this counts the later tiles with smaller numbers, leaving the
				// blank out.
				int iParity = Enumerable.Range(0, aiTiles.Length)
					.Sum(i => aiTiles.Skip(i + 1).Count(n => n < aiTiles[i]));
				if(0 == iSize % 2)
				{
					// For example, with side 4 and the blank in row 0, this adds 3.
					iParity += iSize - 1 - board.m_ptBlank.Y;
				}
				Assert.Equal(0, iParity % 2);
			}
		}

		[Fact]
		public void AKeypadKeySlidesTheTileBesideTheBlank()
		{
			Open(new Point(4, 2));
			m_game.KeyDown(new KeyEventArgs(Keys.NumPad4));
			Assert.Equal(new Point(4, 2), Board(m_game).m_ptBlank);	// nothing on the blank's right

			// NumPad8 slides 19 up from (4, 3) into the blank. NumPad6 then slides 18 right from
			// (3, 3), so the blank ends at (3, 3).
			m_game.KeyDown(new KeyEventArgs(Keys.NumPad8));
			m_game.KeyDown(new KeyEventArgs(Keys.NumPad6));
			CGameSerializable board = Board(m_game);
			Assert.Equal(new Point(3, 3), board.m_ptBlank);
			Assert.Equal(19, board.m_matrixTileNumbers[2, 4]);
			Assert.Equal(18, board.m_matrixTileNumbers[3, 4]);
		}

		[Fact]
		public void AClickSlidesTheTilesBetweenItAndTheBlank()
		{
			Open(new Point(3, 1));
			// Tile 6 sits at (0, 1), three cells left of the blank, so 6, 7 and 8 all shift right.
			Click(6);
			int[,] aiBoard = Board(m_game).m_matrixTileNumbers;
			Assert.Equal(new int[] { 0, 6, 7, 8, 9 }, Enumerable.Range(0, 5).Select(j => aiBoard[1, j]));
			// Tile 20 is in the blank's column, now column 0, so 10, 15 and 20 shift up, and the
			// blank ends at (0, 4).
			Click(20);
			aiBoard = Board(m_game).m_matrixTileNumbers;
			Assert.Equal(new int[] { 1, 10, 15, 20, 0 }, Enumerable.Range(0, 5).Select(i => aiBoard[i, 0]));

			// off the blank's row and column, or below the board in its column: nothing more moves
			Click(7);
			// Row 5 lies below the 5x5 board in column 0.
			m_game.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, 10, m_rectClient.Bottom + 2, 0));
			Assert.Equal(new Point(0, 4), Board(m_game).m_ptBlank);
		}

		[Fact]
		public void TheLastMoveEndsTheGameAndStopsTheTime()
		{
			// Row 4 reads 21 22 23 0 24, so one click on 24 solves the board. The 40 seconds must
			// not grow after that.
			Open(new Point(3, 4), 40);
			Assert.False(m_game.IsGameOver());

			Click(24);
			Assert.True(m_game.IsGameOver());
			m_game.IncreaseTime();
			Assert.Equal(40, m_game.GetTime());
			Assert.False(m_game.IsGameActive());
		}

		[Fact]
		public void SaveThenOpenGivesBackTheGame()
		{
			COptions options = new COptions();
			options.SetPlayerName("Ann");
			options.SaveGameSettings();
			m_game.OnNewGame(m_form, m_rectClient);
			m_game.IncreaseTime();
			m_game.KeyDown(new KeyEventArgs(Keys.NumPad8));
			m_game.KeyDown(new KeyEventArgs(Keys.NumPad4));
			m_game.Save("saved.jdt");
			CGameSerializable saved = CGameSerializable.DeSerialize("saved.jdt");

			options.SetPlayerName("Bob");
			// Options changed after saving must be replaced by the saved game's player and level.
			options.SetLevel(COptions.Level.Hard);
			options.SaveGameSettings();
			m_game.RestoreJeuDeTaquin(m_form, "saved.jdt", m_rectClient);

			CGameSerializable board = Board(m_game);
			Assert.Equal(saved.m_matrixTileNumbers, board.m_matrixTileNumbers);
			Assert.Equal(saved.m_ptBlank, board.m_ptBlank);
			// The one IncreaseTime before saving.
			Assert.Equal(1, board.m_iTime);
			Assert.Equal("Ann", board.m_strPName);
			Assert.Equal(COptions.Level.Easy, new COptions().GetLevel());
			// 24 means the restored tiles replace the old ones rather than being added to them.
			Assert.Equal(24, m_form.Controls.Count);
		}
	}
}
