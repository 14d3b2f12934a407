using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common.License;
using Xunit;

namespace JeuDeTaquin.Tests
{
	public class StartTests : FreshInstall
	{
		/// <summary>
		/// Exposes the form's mouse handler, as a click on the window calls it.
		/// </summary>
		class MainForm : CFormJeuDeTaquin
		{
			public void ClickAt(MouseEventArgs mea)
			{
				OnMouseDown(mea);
			}
		}

		ProductLicense m_license = new ProductLicense(LicenseConstants.EnumProductLine.eplJeuDeTaquin);

		[Fact]
		public void StartsBehindATrialWithAGameRunning()
		{
			Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrial, m_license.IsValidLicense());
			using(MainForm form = new MainForm())
			{
				form.Show();
				StatusBar statusBar = form.Controls.OfType<StatusBar>().Single();
				Assert.Equal(24, form.Controls.OfType<CTileControl>().Count());
				Assert.Equal("Player", statusBar.Panels[1].Text);

				// Game > Close, then a click on the window
				form.Menu.MenuItems[0].MenuItems[3].PerformClick();
				form.ClickAt(new MouseEventArgs(MouseButtons.Left, 1, 20, 60, 0));
				Assert.Empty(form.Controls.OfType<CTileControl>());
				Assert.Equal("No game is running", statusBar.Panels[0].Text);
			}
		}

		[Fact]
		public void AClickOnATileInTheWindowMovesThatTile()
		{
			m_license.IsValidLicense();
			using(MainForm form = new MainForm())
			{
				form.Show();
				Application.DoEvents();
				CTileControl[] tiles = form.Controls.OfType<CTileControl>().ToArray();
				int[] aiX = tiles.Select(t => t.Left).Distinct().OrderBy(x => x).ToArray();
				int[] aiY = tiles.Select(t => t.Top).Distinct().OrderBy(y => y).ToArray();
				// the blank is the one cell that no tile covers
				Point ptBlank = (from x in aiX from y in aiY
								 where !tiles.Any(t => t.Location == new Point(x, y))
								 select new Point(x, y)).Single();
				int iCol = Array.IndexOf(aiX, ptBlank.X);
				CTileControl tile = tiles.Single(t => t.Top == ptBlank.Y && t.Left == aiX[0 < iCol ? iCol - 1 : 1]);

				Cursor.Position = tile.PointToScreen(new Point(tile.Width / 2, tile.Height / 2));
				form.ClickAt(new MouseEventArgs(MouseButtons.Left, 1, tile.Width / 2, tile.Height / 2, 0));
				Assert.Equal(ptBlank, tile.Location);
			}
		}

		/// <summary>
		/// Runs show. While it runs, a timer hands the modal window on top to answer, which must
		/// close it. The answer runs from the message queue, so a window that it opens gets its turn.
		/// </summary>
		void Answer(Action show, Action<Form> answer)
		{
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += (sender, ea) =>
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
				if(null != form)
				{
					form.BeginInvoke(answer, form);
				}
			};
			timer.Start();
			show();
			timer.Stop();
		}

		/// <summary>
		/// A window without that button, such as an error message, is closed, so no test waits on it.
		/// </summary>
		static void Click(Form form, string strButton)
		{
			Button button = form.Controls.OfType<Button>().SingleOrDefault(b => strButton == b.Text);
			if(null == button)
				form.Close();
			else
				button.PerformClick();
		}

		/// <summary>
		/// Runs show, which opens a modal dialog T: setWrong and OK; strAnswer to the message that
		/// follows; then tells whether the dialog stayed open after it, and cancels it.
		/// </summary>
		bool StaysOpenAfterAWrongOk<T>(Action<T> setWrong, Action show, string strAnswer = "OK") where T : Form
		{
			bool bOk = false, bMessage = false, bStayed = false;
			Answer(show, form =>
			{
				if(!(form is T))
				{
					bMessage = true;
					Click(form, strAnswer);
				}
				else if(!bOk)
				{
					bOk = true;
					setWrong((T)form);
					Click(form, "OK");
				}
				else
				{
					bStayed = bMessage;
					Click(form, "Cancel");
				}
			});
			return bStayed;
		}

		[Fact]
		public void AWrongKeyShowsAMessageAndTheDialogStays()
		{
			FormLicense formLicense = new FormLicense(LicenseConstants.EnumProductLine.eplJeuDeTaquin, false, null);
			Assert.True(StaysOpenAfterAWrongOk<FormLicense>(
				dialog => dialog.Controls.OfType<TextBox>().First().Text = "wrong",
				() => Assert.Equal(DialogResult.Cancel, formLicense.ShowDialog())));
			Assert.False(m_license.LicenseFNameExist());
		}

		[Fact]
		public void GameSettingsStayOpenAndSaveNothingOnOver40TimesOrNoToANewLevel()
		{
			m_license.IsValidLicense();
			using(MainForm form = new MainForm())
			{
				form.Show();
				// Options > Game Settings
				Assert.True(StaysOpenAfterAWrongOk<CFormPreferences>(
					dialog => dialog.Controls.OfType<GroupBox>().Single(g => "Game Best Times" == g.Text)
						.Controls.OfType<TextBox>().Single().Text = "41",
					() => form.Menu.MenuItems[2].MenuItems[2].PerformClick()));
				Assert.Equal((int)COptions.MaxScore.MaxScoresSuggested, new COptions().GetMaxScores());

				// Hard while a game runs, and No to "Level changed"
				Assert.True(StaysOpenAfterAWrongOk<CFormPreferences>(
					dialog => dialog.Controls.OfType<GroupBox>().Single(g => "Game Levels" == g.Text)
						.Controls.OfType<RadioButton>().Single(r => r.Text.StartsWith("Hard")).Checked = true,
					() => form.Menu.MenuItems[2].MenuItems[2].PerformClick(), "No"));
				Assert.Equal(COptions.Level.Easy, new COptions().GetLevel());
			}
		}

		/// <summary>
		/// The Save and Open dialogs' file name box starts with the resourcer's temporary name. A
		/// dialog that comes back, after an error message, is cancelled.
		/// </summary>
		static void Choose(Form formFileDialog, string strFile, string strButton)
		{
			ComboBox comboFileName = formFileDialog.Controls.OfType<ComboBox>().SingleOrDefault(c => "JdtFile1" == c.Text);
			if(null == comboFileName)
			{
				strButton = "Cancel";
			}
			else
			{
				comboFileName.Text = strFile;
			}
			Click(formFileDialog, strButton);
		}

		[Fact]
		public void OpenSavesTheRunningGameWhenAskedThenOpensTheChosenFile()
		{
			m_license.IsValidLicense();
			using(MainForm form = new MainForm())
			{
				form.Show();
				string strFile = Path.GetFullPath("running.jdt");
				// Game > Open: Yes to "Save current game?", save it, then open that file
				Answer(() => form.Menu.MenuItems[0].MenuItems[1].PerformClick(), window =>
				{
					if(window.Text.StartsWith("Save "))
						Choose(window, strFile, "Save");
					else if(window.Text.StartsWith("Open "))
						Choose(window, strFile, "Open");
					else
						Click(window, "Yes");
				});
				Assert.Equal(24, CGameSerializable.DeSerialize(strFile).m_matrixTileNumbers.Cast<int>().Count(n => 0 != n));
				Assert.Equal(24, form.Controls.OfType<CTileControl>().Count());
			}
		}

		[Fact]
		public void ATilePictureThatIsNotAPictureOrIsGoneLeavesTheNumbers()
		{
			m_license.IsValidLicense();
			File.WriteAllText("notapicture.png", "text");
			COptions options = new COptions();
			options.SetImageTileFile(Path.GetFullPath("notapicture.png"));
			options.SaveColors();
			options.SaveGameSettings();
			CGame game = new CGame();
			game.OnNewGame(new Form(), new Rectangle(0, 0, 200, 200));
			game.Save(Path.GetFullPath("withpicture.jdt"));

			using(MainForm form = new MainForm())
			{
				form.Show();
				// View > Image
				form.Menu.MenuItems[1].MenuItems[3].PerformClick();
				// Options > Colors: Tile Image and OK
				Answer(() => form.Menu.MenuItems[2].MenuItems[0].PerformClick(), colors =>
				{
					colors.Controls.OfType<GroupBox>().Single().Controls.OfType<RadioButton>()
						.Single(r => "Tile Image" == r.Text).Checked = true;
					Click(colors, "OK");
				});
				// Game > Open: No to "Save current game?", then the saved game with that picture
				Answer(() => form.Menu.MenuItems[0].MenuItems[1].PerformClick(), window =>
				{
					if(window.Text.StartsWith("Open "))
						Choose(window, Path.GetFullPath("withpicture.jdt"), "Open");
					else
						Click(window, "No");
				});
				Assert.Equal(24, form.Controls.OfType<CTileControl>().Count());

				options.SetImageTileFile(Path.GetFullPath("gone.png"));
				options.SaveColors();
				form.Menu.MenuItems[1].MenuItems[3].PerformClick();
				Assert.True(form.OwnedForms.OfType<FormSelectedPicture>().Single().Visible);
			}
		}

		[Fact]
		public void ATrialOf30DaysHasExpired()
		{
			m_license.IsValidLicense();
			m_license.UpdateLicenseData(DateTime.Now, DateTime.Now, LicenseConstants.TRIAL_NUMBER_OF_DAYS, LicenseConstants.DUMMY_LICENSE_KEY);
			Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrialExpired, m_license.IsValidLicense());
		}

		[Fact]
		public void ExitAddsTheDaysSinceTheLastUse()
		{
			m_license.IsValidLicense();
			m_license.UpdateLicenseData(DateTime.Now.AddDays(-10), DateTime.Now.AddDays(-3), 5, LicenseConstants.DUMMY_LICENSE_KEY);
			m_license.UpdateLicenseDataOnExit();

			// the record's own reader gives "first use@last use@days@key@"
			string strLine = (string)typeof(ProductLicense)
				.GetMethod("GetLicenseLine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_license, null);
			Assert.Equal("8", strLine.Split('@')[2]);
		}
	}
}
