using System;
using System.Drawing;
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
		/// Runs show, which opens a modal dialog T. While it is up: setWrong and OK; a second timer,
		/// which runs while the message that follows is up, closes the message, then tells whether
		/// the dialog stayed open and cancels it.
		/// </summary>
		bool StaysOpenAfterAWrongOk<T>(Action<T> setWrong, Action show) where T : Form
		{
			T dialog = null;
			Form formMessage = null;
			bool bStayed = false;
			Timer timerOk = new Timer(), timerCheck = new Timer();
			timerOk.Interval = 100;
			timerOk.Tick += (sender, ea) =>
			{
				timerOk.Stop();
				dialog = Application.OpenForms.OfType<T>().Single();
				setWrong(dialog);
				dialog.Controls.OfType<Button>().Single(b => "OK" == b.Text).PerformClick();
			};
			timerCheck.Interval = 500;
			timerCheck.Tick += (sender, ea) =>
			{
				if(null == formMessage)
				{
					formMessage = Application.OpenForms.Cast<Form>().First(f => !(f is T) && !(f is CFormJeuDeTaquin));
					formMessage.Close();
				}
				else
				{
					timerCheck.Stop();
					bStayed = dialog.Visible;
					dialog.Controls.OfType<Button>().Single(b => "Cancel" == b.Text).PerformClick();
				}
			};
			timerOk.Start();
			timerCheck.Start();
			show();
			timerCheck.Stop();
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
		public void GameSettingsRefuseOver40RecordedTimesAndStayOpen()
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
