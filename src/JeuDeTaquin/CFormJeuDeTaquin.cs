namespace JeuDeTaquin
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;

	internal class CFormJeuDeTaquin : System.Windows.Forms.Form
	{
		public static CResourcerJeuDeTaquin m_resourcer;		// Only one instance, accessible globally

		private System.Windows.Forms.MainMenu m_mainMenu;
		private System.Windows.Forms.MenuItem m_mPopGame;
		private System.Windows.Forms.MenuItem m_miNewGame;
		private System.Windows.Forms.MenuItem m_miOpenGame;
		private System.Windows.Forms.MenuItem m_miSaveGame;
		private System.Windows.Forms.MenuItem m_miCloseGame;
		private System.Windows.Forms.MenuItem m_miExitGame;
		private System.Windows.Forms.MenuItem m_miSeparatorGame;
		private System.Windows.Forms.MenuItem m_mPopOptions;
		private System.Windows.Forms.MenuItem m_miColors;
		private System.Windows.Forms.MenuItem m_miTimes;
		private System.Windows.Forms.MenuItem m_miSettings;
		private System.Windows.Forms.MenuItem m_mPopHelp;
		private System.Windows.Forms.MenuItem m_miHowToPlay;
		private System.Windows.Forms.MenuItem m_miAbout;
		private System.Windows.Forms.Panel m_panelTbar;
		private System.Windows.Forms.ToolBar m_toolBarMain;
		private System.Windows.Forms.ImageList m_imageListTbar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBarButton m_tbBtnNew;
		private System.Windows.Forms.ToolBarButton m_tbBtnOpen;
		private System.Windows.Forms.ToolBarButton m_tbBtnSave;
		private System.Windows.Forms.Timer m_timerScore;
		private System.Windows.Forms.MenuItem m_mPopView;
		private System.Windows.Forms.MenuItem m_miToolbar;
		private System.Windows.Forms.MenuItem m_miStatusBar;
		private System.Windows.Forms.MenuItem m_miSeparatorView;
		private System.Windows.Forms.MenuItem m_miPicture;
		private System.Windows.Forms.StatusBar m_statusBar;
		private System.Windows.Forms.StatusBarPanel m_sBarPanelScore;
		private System.Windows.Forms.StatusBarPanel m_sBarPanelName;
		private System.Windows.Forms.ToolBarButton m_tbBtnClose;

		private CGame m_game = null;		// One game at the time

		private FormSelectedPicture formPicture = null;

		// Check valid license
		private static bool	_isLicenseValid = true;
		Common.License.LicenseConstants.EnumLicenseExistence _enumLicExistence = Common.License.LicenseConstants.EnumLicenseExistence.eleNoFile;


		public static string		strAppPath = "";

#if !WEM_DEBUG
		public static void Main()
		{
			CFormJeuDeTaquin		aForm = new CFormJeuDeTaquin();

			if (IsLicenseValid())
			{
				System.Windows.Forms.Application.Run(aForm);
			}
		}

#endif

		private static bool IsLicenseValid()
		{
			return(_isLicenseValid);
		}

		public CFormJeuDeTaquin()
		{
			if (CheckLicenseOnInit())
			{
				InitializeComponent();

				COptions			aOptions = new COptions();
				this.BackColor = aOptions.GetColorBkgrnd();

				int nIndex = System.Windows.Forms.Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar);
				strAppPath = System.Windows.Forms.Application.ExecutablePath.Substring(0, nIndex);
				m_resourcer = new CResourcerJeuDeTaquin(Path.Combine(strAppPath, "JeuDeTaquinRes.txt"));
				m_resourcer.Generate();

				m_game = new CGame();
			}
			else
			{
				_isLicenseValid = false;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			m_panelTbar.Width = this.Width;
			m_toolBarMain.Width = this.Width;

			if (m_game == null)
			{
				m_game = new CGame();
			}
			
			m_game.Size(GetClientRect());

			this.Invalidate();
			this.Update();
		}

		protected override void OnLoad(EventArgs ea)
		{
			NewGame();
		}

		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			m_game.KeyDown(e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs mea)
		{
			// Mono hands on a click on a (disabled) tile in the tile's coordinates
			Point ptClient = PointToClient(Control.MousePosition);
			m_game.MouseDown(new MouseEventArgs(mea.Button, mea.Clicks, ptClient.X, ptClient.Y, mea.Delta));

			if (m_game.IsGameActive() && m_game.IsGameOver())		// if game is over
			{
				int nTime = m_game.GetTime();
				COptions aOptions = new COptions();
				CScore aScore = new CScore();

				aScore.Load((int)aOptions.GetLevel(), aOptions.GetMaxScores());
				aScore.AddScore(nTime, aOptions.GetPlayerName());
				aScore.Save();

				int nPos = aScore.GetScoreIndex(nTime);
				string		strTitle = m_resourcer.GetString("IDS_GAME_NAME");
				string		strGameOverMsg;

				if (nPos == aOptions.GetMaxScores())
				{
					string		strText = m_resourcer.GetString("IDS_GAMEOVER_NOTINLIST");
					strGameOverMsg = String.Format(strText,
									aOptions.GetPlayerName(), CGame.GetTimeStr(nTime));
				}
				else
				{
					string		strText = m_resourcer.GetString("IDS_GAMEOVER_INLIST");
					strGameOverMsg = String.Format(strText,
									aOptions.GetPlayerName(),
									CGame.GetTimeStr(nTime), nPos);
				}


				if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(this,
					strGameOverMsg,
					strTitle,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question))
				{
					CFormScores		aScoresForm = new CFormScores();

					aScoresForm.ShowDialog(this);
				}

				NewGame();
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			SaveFormPosition();
			UpdateLicense();

			base.OnClosed(e);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			RestoreFormPosition();
		}

		private void m_miNewGame_Click(object sender, System.EventArgs e)
		{
			NewGame();
		}

		private void m_miOpenGame_Click(object sender, System.EventArgs e)
		{
			OpenGame();
		}

		private void m_miSaveGame_Click(object sender, System.EventArgs e)
		{
			SaveGame();
		}

		private void m_miCloseGame_Click(object sender, System.EventArgs e)
		{
			CloseGame();
		}

		private void m_miExitGame_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void m_miColors_Click(object sender, System.EventArgs e)
		{
			CFormColors		aForm = new CFormColors();

			if (System.Windows.Forms.DialogResult.OK == aForm.ShowDialog(this))
			{
				COptions	aOptions = new COptions();

				this.BackColor = aOptions.GetColorBkgrnd();

				Image image = null;

				if (aForm.IsTileImage() && System.IO.File.Exists(aForm.GetImageFileName()))
				{
					try
					{
						image = Image.FromFile(aForm.GetImageFileName());
					}
					catch (OutOfMemoryException)
					{
						// not an image file: the tiles show their numbers
					}
					m_game.SetTilesBackgroundImage(image);
					m_game.RefreshTiles();
				}
				else
				{
					m_game.SetTilesBackgroundImage(null);
					m_game.SetTilesBackgroundColor(aOptions.GetColorTiles());
				}

				RefreshFormPicture(image);
				this.Invalidate();
			}
		}

		private void RefreshFormPicture(System.Drawing.Image image)
		{
			if (null != formPicture)
			{
				if (null != image && formPicture.Visible)
				{
					formPicture.Refresh(image);
				}
				else
				{
					formPicture.Dispose();
					formPicture = null;
				}
			}
		}

		private void m_miTimes_Click(object sender, System.EventArgs e)
		{
			CFormScores		aForm = new CFormScores();

			aForm.ShowDialog(this);
		}

		private void m_miSettings_Click(object sender, System.EventArgs e)
		{
			CFormPreferences		aForm = new CFormPreferences(m_game.IsGameActive());

			if (System.Windows.Forms.DialogResult.OK == aForm.ShowDialog(this) && m_game.IsGameActive())
			{
				if (aForm.IsLevelChanged())
				{
					NewGame();
				}
				else if (aForm.IsPlayerNameChanged())
				{
					SetStatusBarPlayerName();
				}
			}
		}

		private void m_miPicture_Click(object sender, System.EventArgs e)
		{
			COptions	aOptions = new COptions();
			string		strPictureFile = aOptions.GetImageTileFile();
			Image		image = null;

			if (File.Exists(strPictureFile))
			{
				try
				{
					image = Image.FromFile(strPictureFile);
				}
				catch (OutOfMemoryException)
				{
					// not an image file: the window shows no picture
				}
			}

			if (null != formPicture && formPicture.Visible)
			{
				formPicture.Refresh(image);
			}
			else
			{
				if (null != formPicture)
				{
					formPicture.Dispose();
				}
				formPicture = new FormSelectedPicture(image,
													RectangleToScreen(ClientRectangle));
				formPicture.Owner = this;
				formPicture.Text += 0 < strPictureFile.Length ? strPictureFile : "Picture's file name missing.";
				formPicture.Show();
			}
		}

		private void m_miHowToPlay_Click(object sender, System.EventArgs e)
		{
			int		nIndex = System.Windows.Forms.Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar);
			string	strHelpFile = Path.Combine(System.Windows.Forms.Application.ExecutablePath.Substring(0, nIndex), "Help.htm");

			System.Diagnostics.Process.Start("IExplore.exe", "\"" + strHelpFile + "\"");
		}

		private void m_miAbout_Click(object sender, System.EventArgs e)
		{
			FormAbout		aForm = new FormAbout();

			aForm.ShowDialog(this);
		}

		private void OnTbarBtnClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Equals(m_tbBtnClose))
			{
				CloseGame();
			}
			else if (e.Button.Equals(m_tbBtnNew))
			{
				NewGame();
			}
			else if (e.Button.Equals(m_tbBtnOpen))
			{
				OpenGame();
			}
			else if (e.Button.Equals(m_tbBtnSave))
			{
				SaveGame();
			}
		}

		private void OnViewPopup(object sender, System.EventArgs e)
		{
			COptions	aOptions = new COptions();

			if (null == aOptions.GetImageTileFile() ||
				aOptions.GetImageTileFile().Length == 0)
			{
				m_miPicture.Enabled = false;
			}
			else
			{
				m_miPicture.Enabled = true;
			}

			if (m_toolBarMain.Visible)
			{
				m_miToolbar.Checked = true;
			}
			else
			{
				m_miToolbar.Checked = false;
			}

			if (m_statusBar.Visible)
			{
				m_miStatusBar.Checked = true;
			}
			else
			{
				m_miStatusBar.Checked = false;
			}
		}

		private void m_miToolbar_Click(object sender, System.EventArgs e)
		{
			if (m_miToolbar.Checked)
			{
				m_toolBarMain.Visible = false;
				m_panelTbar.Visible = false;
			}
			else
			{
				m_panelTbar.Visible = true;
				m_toolBarMain.Visible = true;
			}

			if (null != m_game)
			{
				m_game.Size(GetClientRect());
			}
		}

		private void m_miStatusBar_Click(object sender, System.EventArgs e)
		{
			if (m_miStatusBar.Checked)
			{
				m_statusBar.Visible = false;
			}
			else
			{
				m_statusBar.Visible = true;
			}

			if (null != m_game)
			{
				m_game.Size(GetClientRect());
			}
		}

		private void OnTimerScoreTick(object sender, System.EventArgs e)
		{
			if (null != m_game && !m_game.IsTimerRandomize())
			{
				m_game.IncreaseTime();
				SetStatusBarScore(CGame.GetTimeStr(m_game.GetTime()));
			}
		}

		private void NewGame()
		{
			CloseGame();

			m_game.OnNewGame(this, GetClientRect());
			SetStatusBarPlayerName();
			SetStatusBarScore(CGame.GetTimeStr(m_game.GetTime()));

			EnableTbMenuItems(true);
		}

		private void CloseGame()
		{
			m_game.Close();

			EnableTbMenuItems(false);

			SetStatusBarScore("");

			this.Invalidate();
		}

		private void OpenGame()
		{
			Common.COpenSaveShapeFiles		aOpenSaveShape = new Common.COpenSaveShapeFiles(".jdt");

			if (aOpenSaveShape.ReadFile(m_game, m_resourcer))
			{
				m_game.RestoreJeuDeTaquin(this, aOpenSaveShape.GetSelectedFile(), GetClientRect());

				EnableTbMenuItems(true);
				this.Invalidate();
				this.Update();

				COptions	aOptions = new COptions();
				Image image = null;

				if (System.IO.File.Exists(aOptions.GetImageTileFile()))
				{
					try
					{
						image = Image.FromFile(aOptions.GetImageTileFile());
					}
					catch (OutOfMemoryException)
					{
						// not an image file: no picture
					}
				}
				RefreshFormPicture(image);

				SetStatusBarPlayerName();
			}
		}

		private void SaveGame()
		{
			if (null != m_game)
			{
				Common.COpenSaveShapeFiles		aOpenSaveShape = new Common.COpenSaveShapeFiles(".jdt");

				if (aOpenSaveShape.WriteFile("", m_resourcer))
				{
					m_game.Save(aOpenSaveShape.GetSelectedFile());
				}
			}
		}

		private void SaveFormPosition()
		{
			Microsoft.Win32.RegistryKey		aKeyOptions = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(COptions.strOptionsRegKey, true);

			if (null == aKeyOptions)
			{
				// Create application key
				aKeyOptions = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(COptions.strOptionsRegKey);
			}

			if (null != aKeyOptions)
			{
				try
				{
					aKeyOptions.SetValue("FrmLeft", Left);
					aKeyOptions.SetValue("FrmTop", Top);
					aKeyOptions.SetValue("FrmWidth", Width);
					aKeyOptions.SetValue("FrmHeight", Height);
				}
				catch
				{
					// Do nothing
				}
				aKeyOptions.Close();
			}
		}

		private void RestoreFormPosition()
		{
			Microsoft.Win32.RegistryKey		aKeyOptions = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(COptions.strOptionsRegKey);

			if (null != aKeyOptions)
			{
				try
				{
					Left   = (int)aKeyOptions.GetValue("FrmLeft", 200);
					Top    = (int)aKeyOptions.GetValue("FrmTop", 200);
					Width  = (int)aKeyOptions.GetValue("FrmWidth", 500);
					Height = (int)aKeyOptions.GetValue("FrmHeight", 520);
				}
				catch
				{
					// Do nothing
				}
				aKeyOptions.Close();
			}
		}

		private Rectangle GetClientRect()
		{
			// Get this client coordinates
			Rectangle	aClientRect = new Rectangle(this.ClientRectangle.X,
													this.ClientRectangle.Y,
													this.ClientRectangle.Width,
													this.ClientRectangle.Height);

			Rectangle	aRectToolbar = new Rectangle(0, 0, 0, 0);

			if (m_toolBarMain.Visible)
			{
				// Get client coordinates of the ToolBar control
				aRectToolbar = new Rectangle(this.m_toolBarMain.ClientRectangle.X,
											this.m_toolBarMain.ClientRectangle.Y,
											this.m_toolBarMain.ClientRectangle.Width,
											this.m_toolBarMain.ClientRectangle.Height);
			}

			Rectangle	aRectStatusBar = new Rectangle(0, 0, 0, 0);

			if (m_statusBar.Visible)
			{
				// Get client coordinates of the StatusBar control
				aRectStatusBar = new Rectangle(this.m_statusBar.ClientRectangle.X,
											this.m_statusBar.ClientRectangle.Y,
											this.m_statusBar.ClientRectangle.Width,
											this.m_statusBar.ClientRectangle.Height);
			}

			// Adjust this client area for tollbar
			aClientRect.X += 5;
			aClientRect.Y += aRectToolbar.Height + 5;

			// Adjust this client area for tollbar and status
			aClientRect.Height -= (aRectToolbar.Height + aRectStatusBar.Height + 5);

			return aClientRect;
		}

		private void EnableTbMenuItems(bool bEnable)
		{
			m_tbBtnSave.Enabled = bEnable;
			m_tbBtnClose.Enabled = bEnable;
			m_miSaveGame.Enabled = bEnable;
			m_miCloseGame.Enabled = bEnable;
		}

		private void SetStatusBarPlayerName()
		{
			if (m_game.IsGameActive())
			{
				COptions		aOptions = new COptions();

				m_sBarPanelName.Text = aOptions.GetPlayerName();
			}
			else
			{
				m_sBarPanelName.Text = "No game is running";
			}
		}

		private void SetStatusBarScore(string strScore)
		{
			if (m_game.IsGameActive())
			{
				string		strText = m_resourcer.GetString("IDS_SCORE_TEXT");

				m_sBarPanelScore.Text = strText + strScore;
			}
			else
			{
				m_sBarPanelScore.Text = "No game is running";
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFormJeuDeTaquin));
			this.m_mainMenu = new System.Windows.Forms.MainMenu();
			this.m_mPopGame = new System.Windows.Forms.MenuItem();
			this.m_miNewGame = new System.Windows.Forms.MenuItem();
			this.m_miOpenGame = new System.Windows.Forms.MenuItem();
			this.m_miSaveGame = new System.Windows.Forms.MenuItem();
			this.m_miCloseGame = new System.Windows.Forms.MenuItem();
			this.m_miSeparatorGame = new System.Windows.Forms.MenuItem();
			this.m_miExitGame = new System.Windows.Forms.MenuItem();
			this.m_mPopView = new System.Windows.Forms.MenuItem();
			this.m_miToolbar = new System.Windows.Forms.MenuItem();
			this.m_miStatusBar = new System.Windows.Forms.MenuItem();
			this.m_miSeparatorView = new System.Windows.Forms.MenuItem();
			this.m_miPicture = new System.Windows.Forms.MenuItem();
			this.m_mPopOptions = new System.Windows.Forms.MenuItem();
			this.m_miColors = new System.Windows.Forms.MenuItem();
			this.m_miTimes = new System.Windows.Forms.MenuItem();
			this.m_miSettings = new System.Windows.Forms.MenuItem();
			this.m_mPopHelp = new System.Windows.Forms.MenuItem();
			this.m_miHowToPlay = new System.Windows.Forms.MenuItem();
			this.m_miAbout = new System.Windows.Forms.MenuItem();
			this.m_panelTbar = new System.Windows.Forms.Panel();
			this.m_toolBarMain = new System.Windows.Forms.ToolBar();
			this.m_tbBtnNew = new System.Windows.Forms.ToolBarButton();
			this.m_tbBtnOpen = new System.Windows.Forms.ToolBarButton();
			this.m_tbBtnSave = new System.Windows.Forms.ToolBarButton();
			this.m_tbBtnClose = new System.Windows.Forms.ToolBarButton();
			this.m_imageListTbar = new System.Windows.Forms.ImageList(this.components);
			this.m_timerScore = new System.Windows.Forms.Timer(this.components);
			this.m_statusBar = new System.Windows.Forms.StatusBar();
			this.m_sBarPanelScore = new System.Windows.Forms.StatusBarPanel();
			this.m_sBarPanelName = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.m_sBarPanelScore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_sBarPanelName)).BeginInit();
			this.SuspendLayout();
			// 
			// m_mainMenu
			// 
			this.m_mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_mPopGame,
																					   this.m_mPopView,
																					   this.m_mPopOptions,
																					   this.m_mPopHelp});
			// 
			// m_mPopGame
			// 
			this.m_mPopGame.Index = 0;
			this.m_mPopGame.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_miNewGame,
																					   this.m_miOpenGame,
																					   this.m_miSaveGame,
																					   this.m_miCloseGame,
																					   this.m_miSeparatorGame,
																					   this.m_miExitGame});
			this.m_mPopGame.Text = "&Game";
			// 
			// m_miNewGame
			// 
			this.m_miNewGame.Index = 0;
			this.m_miNewGame.Text = "&New\tCtrl+N";
			this.m_miNewGame.Click += new System.EventHandler(this.m_miNewGame_Click);
			// 
			// m_miOpenGame
			// 
			this.m_miOpenGame.Index = 1;
			this.m_miOpenGame.Text = "&Open\tCtrl+O";
			this.m_miOpenGame.Click += new System.EventHandler(this.m_miOpenGame_Click);
			// 
			// m_miSaveGame
			// 
			this.m_miSaveGame.Index = 2;
			this.m_miSaveGame.Text = "&Save\tCtrl+S";
			this.m_miSaveGame.Click += new System.EventHandler(this.m_miSaveGame_Click);
			// 
			// m_miCloseGame
			// 
			this.m_miCloseGame.Index = 3;
			this.m_miCloseGame.Text = "&Close\tCtrl+C";
			this.m_miCloseGame.Click += new System.EventHandler(this.m_miCloseGame_Click);
			// 
			// m_miSeparatorGame
			// 
			this.m_miSeparatorGame.Index = 4;
			this.m_miSeparatorGame.Text = "-";
			// 
			// m_miExitGame
			// 
			this.m_miExitGame.Index = 5;
			this.m_miExitGame.Text = "&Exit";
			this.m_miExitGame.Click += new System.EventHandler(this.m_miExitGame_Click);
			// 
			// m_mPopView
			// 
			this.m_mPopView.Index = 1;
			this.m_mPopView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_miToolbar,
																					   this.m_miStatusBar,
																					   this.m_miSeparatorView,
																					   this.m_miPicture});
			this.m_mPopView.Text = "&View";
			this.m_mPopView.Popup += new System.EventHandler(this.OnViewPopup);
			// 
			// m_miToolbar
			// 
			this.m_miToolbar.Index = 0;
			this.m_miToolbar.Text = "&Toolbar";
			this.m_miToolbar.Click += new System.EventHandler(this.m_miToolbar_Click);
			// 
			// m_miStatusBar
			// 
			this.m_miStatusBar.Index = 1;
			this.m_miStatusBar.Text = "&Status Bar";
			this.m_miStatusBar.Click += new System.EventHandler(this.m_miStatusBar_Click);
			// 
			// m_miSeparatorView
			// 
			this.m_miSeparatorView.Index = 2;
			this.m_miSeparatorView.Text = "-";
			// 
			// m_miPicture
			// 
			this.m_miPicture.Index = 3;
			this.m_miPicture.Text = "&Image";
			this.m_miPicture.Click += new System.EventHandler(this.m_miPicture_Click);
			// 
			// m_mPopOptions
			// 
			this.m_mPopOptions.Index = 2;
			this.m_mPopOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.m_miColors,
																						  this.m_miTimes,
																						  this.m_miSettings});
			this.m_mPopOptions.Text = "&Options";
			// 
			// m_miColors
			// 
			this.m_miColors.Index = 0;
			this.m_miColors.Text = "&Colors\tCtrl+C";
			this.m_miColors.Click += new System.EventHandler(this.m_miColors_Click);
			// 
			// m_miTimes
			// 
			this.m_miTimes.Index = 1;
			this.m_miTimes.Text = "Best &Times\tCtrl+T";
			this.m_miTimes.Click += new System.EventHandler(this.m_miTimes_Click);
			// 
			// m_miSettings
			// 
			this.m_miSettings.Index = 2;
			this.m_miSettings.Text = "&Game Settings\tCtrl+G";
			this.m_miSettings.Click += new System.EventHandler(this.m_miSettings_Click);
			// 
			// m_mPopHelp
			// 
			this.m_mPopHelp.Index = 3;
			this.m_mPopHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_miHowToPlay,
																					   this.m_miAbout});
			this.m_mPopHelp.Text = "&Help";
			// 
			// m_miHowToPlay
			// 
			this.m_miHowToPlay.Index = 0;
			this.m_miHowToPlay.Text = "How To &Play...";
			this.m_miHowToPlay.Click += new System.EventHandler(this.m_miHowToPlay_Click);
			// 
			// m_miAbout
			// 
			this.m_miAbout.Index = 1;
			this.m_miAbout.Text = "&About...";
			this.m_miAbout.Click += new System.EventHandler(this.m_miAbout_Click);
			// 
			// m_panelTbar
			// 
			this.m_panelTbar.BackColor = System.Drawing.SystemColors.Menu;
			this.m_panelTbar.Name = "m_panelTbar";
			this.m_panelTbar.Size = new System.Drawing.Size(288, 26);
			this.m_panelTbar.TabIndex = 0;
			// 
			// m_toolBarMain
			// 
			this.m_toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.m_tbBtnNew,
																							 this.m_tbBtnOpen,
																							 this.m_tbBtnSave,
																							 this.m_tbBtnClose});
			this.m_toolBarMain.ButtonSize = new System.Drawing.Size(16, 16);
			this.m_toolBarMain.DropDownArrows = true;
			this.m_toolBarMain.ImageList = this.m_imageListTbar;
			this.m_toolBarMain.Name = "m_toolBarMain";
			this.m_toolBarMain.ShowToolTips = true;
			this.m_toolBarMain.Size = new System.Drawing.Size(292, 25);
			this.m_toolBarMain.TabIndex = 1;
			this.m_toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnTbarBtnClick);
			// 
			// m_tbBtnNew
			// 
			this.m_tbBtnNew.ImageIndex = 0;
			this.m_tbBtnNew.ToolTipText = "New Game";
			// 
			// m_tbBtnOpen
			// 
			this.m_tbBtnOpen.ImageIndex = 1;
			this.m_tbBtnOpen.ToolTipText = "Open Existing Game";
			// 
			// m_tbBtnSave
			// 
			this.m_tbBtnSave.ImageIndex = 2;
			this.m_tbBtnSave.ToolTipText = "Save Current Game";
			// 
			// m_tbBtnClose
			// 
			this.m_tbBtnClose.ImageIndex = 3;
			this.m_tbBtnClose.ToolTipText = "Close Current Game";
			// 
			// m_imageListTbar
			// 
			this.m_imageListTbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.m_imageListTbar.ImageSize = new System.Drawing.Size(16, 16);
			this.m_imageListTbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListTbar.ImageStream")));
			this.m_imageListTbar.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// m_timerScore
			// 
			this.m_timerScore.Enabled = true;
			this.m_timerScore.Interval = 1000;
			this.m_timerScore.Tick += new System.EventHandler(this.OnTimerScoreTick);
			// 
			// m_statusBar
			// 
			this.m_statusBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_statusBar.Location = new System.Drawing.Point(0, 280);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						   this.m_sBarPanelScore,
																						   this.m_sBarPanelName});
			this.m_statusBar.ShowPanels = true;
			this.m_statusBar.Size = new System.Drawing.Size(292, 25);
			this.m_statusBar.TabIndex = 2;
			// 
			// m_sBarPanelScore
			// 
			this.m_sBarPanelScore.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.m_sBarPanelScore.MinWidth = 140;
			this.m_sBarPanelScore.Width = 140;
			// 
			// m_sBarPanelName
			// 
			this.m_sBarPanelName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.m_sBarPanelName.MinWidth = 1000;
			this.m_sBarPanelName.Width = 1000;
			// 
			// CFormJeuDeTaquin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 305);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_statusBar,
																		  this.m_toolBarMain,
																		  this.m_panelTbar});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.m_mainMenu;
			this.MinimumSize = new System.Drawing.Size(300, 320);
			this.Name = "CFormJeuDeTaquin";
			this.Text = "Jeu de Taquin";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			((System.ComponentModel.ISupportInitialize)(this.m_sBarPanelScore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_sBarPanelName)).EndInit();
			this.ResumeLayout(false);

		}

		// License methods
		private bool CheckLicenseOnInit()
		{
	
			// First, check whether the license file exists
			Common.License.ProductLicense aProductLicense = new Common.License.ProductLicense(Common.License.LicenseConstants.EnumProductLine.eplJeuDeTaquin);
			bool bLicExists = false;
			bLicExists = aProductLicense.LicenseFNameExist();

			// Second, check whether the product software exists. If the file exists but its size is zero,
			// it means someone touched it, so don't trust it.
			if (0 >= aProductLicense.GetProdFileSize())
			{
				bLicExists = false;
			}

			if (bLicExists)
			{
				UpdateLicense();		// update license data in the license file

			}
			else									// license file does not exist
			{
				FormLicense		aFormLicense = new FormLicense(Common.License.LicenseConstants.EnumProductLine.eplJeuDeTaquin, false, this);

				aFormLicense.ShowDialog();
			}

			return(CheckLicense());

		}

		private bool CheckLicense()
		{
			Common.License.ProductLicense aProductLicense = new Common.License.ProductLicense(Common.License.LicenseConstants.EnumProductLine.eplJeuDeTaquin);
			_enumLicExistence = aProductLicense.IsValidLicense();

			if (_enumLicExistence == Common.License.LicenseConstants.EnumLicenseExistence.eleTrialExpired)
			{

				FormLicense		aFormLicense = new FormLicense(Common.License.LicenseConstants.EnumProductLine.eplJeuDeTaquin, true, this);

				if (System.Windows.Forms.DialogResult.OK != aFormLicense.ShowDialog())
				{
					return(false);					// terminate
				}
			} 
			else if (_enumLicExistence == Common.License.LicenseConstants.EnumLicenseExistence.eleNoFile)
			{
				System.Windows.Forms.MessageBox.Show("A fatal error occurred. Please contact Tortavio Software support. Sorry for the inconvenience.", "Jeu de Taquin", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return(false);
			}

			return(true);
		}

		private void UpdateLicense()
		{
			// Update license on exit from this app.
			if (Common.License.LicenseConstants.EnumLicenseExistence.eleTrial == _enumLicExistence)
			{			
				Common.License.ProductLicense aProductLicense = new Common.License.ProductLicense(Common.License.LicenseConstants.EnumProductLine.eplJeuDeTaquin);
				aProductLicense.UpdateLicenseDataOnExit();
			}
		}	

	}
}
