/*
 * Modal dialog for editing the game settings. The constructor builds the controls and then fills
 * them from the loaded options. The OK handler checks the chosen level and the score count, saves
 * everything and sets DialogResult to OK. If a check fails, DialogResult is reset to None so the
 * dialog stays open. After it closes, callers can ask whether the level or the player name
 * changed. Cancel closes the dialog through its button's DialogResult and saves nothing.
 */
using JeuDeTaquin;

namespace JeuDeTaquin
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Dialog for editing the game settings.
	/// </summary>
	public class CFormPreferences : Form
	{
		private GroupBox m_grpPName;
		private TextBox m_txtPName;
		private GroupBox m_grpLevel;
		private RadioButton m_radioEasy;
		private RadioButton m_radioModerate;
		private RadioButton m_radioHard;
		private GroupBox m_grpScore;
		private Label m_lblScore;
		private TextBox m_txtScore;
		private Button m_btnOk;
		private Button m_btnCancel;
		/// <summary>
		/// Set only by the OK handler, which clears it at the start of each click, so it reflects
		/// the last accepted OK.
		/// </summary>
		private bool m_bLevelChanged ;
		private bool m_bPlayerNameChanged ;
		private bool m_bGameRunning ;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		/// <summary>
		/// bGameRunning decides whether a level change must be confirmed. Init runs after
		/// InitializeComponent because it writes into the controls that method creates.
		/// </summary>
		public CFormPreferences( bool bGameRunning )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_bLevelChanged = false ;
			m_bPlayerNameChanged = false ;
			m_bGameRunning = bGameRunning;
			Init();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void m_btnOk_Click(object sender, EventArgs e)
		{
			COptions opt = new COptions();
			// Moderate is the fallback if no radio button is checked.
			COptions.Level new_level = COptions.Level.Moderate;
			
			//
			//  Get the level
			//
			if (this.m_radioEasy.Checked)
				new_level = COptions.Level.Easy;
			else if (this.m_radioModerate.Checked)
				new_level = COptions.Level.Moderate;
			else if (this.m_radioHard.Checked)
				new_level = COptions.Level.Hard;
			
			//
			//  Check if level has been changed
			//
			this.m_bLevelChanged = false;
			// A level change during a running game needs the user's Yes, because the new level
			// needs a new game.
			if (new_level != opt.GetLevel())
			{
				// If game is running, warn user that we need a new game..
				if (this.m_bGameRunning)
				{
					String strMsg = CFormJeuDeTaquin.m_resourcer.GetString("IDS_DLGPREFERENCES_LEVELCHANGED");
					String strTitle = CFormJeuDeTaquin.m_resourcer.GetString("IDS_GAME_NAME");
					if (DialogResult.No == MessageBox.Show(this, strMsg, strTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						// The dialog stays open: only saved settings set DialogResult to OK (under
						// Mono an OK, even when reset to None later, closes the dialog).
						this.DialogResult = DialogResult.None;
						return;
					}
				}
				
				this.m_bLevelChanged = true;
			}

			//
			// Check that max score is ok
			//
			int nScore;
			// Empty or non-numeric text fails TryParse. A parsed value above MaxScoresAllowed is
			// also rejected.
			if (!Int32.TryParse(this.m_txtScore.Text, out nScore) || (int)COptions.MaxScore.MaxScoresAllowed < nScore)
			{
				String strMsg = CFormJeuDeTaquin.m_resourcer.GetString("IDS_DLGPREFERENCES_INVALIDNBOFGAMES");
				String strTitle = CFormJeuDeTaquin.m_resourcer.GetString("IDS_GAME_NAME");
				// The limit is passed as the first format argument of the resource message.
				strMsg = String.Format(strMsg, (int)COptions.MaxScore.MaxScoresAllowed);

				MessageBox.Show(this, strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Focus goes back to the faulty field and DialogResult becomes None, so the user
				// can correct it.
				m_txtScore.Focus();
				this.DialogResult = DialogResult.None;
				return;
			}

			
			//
			// Check if player name has been changed
			//
			this.m_bPlayerNameChanged = false ;
			// Plain string comparison, so a change only in letter case still counts as a new name.
			if( this.m_txtPName.Text != opt.GetPlayerName() )
			{
				this.m_bPlayerNameChanged = true ;
			}

			//
			//  Save the settings
			//
			opt.SetLevel(new_level);
			// All three settings are written and saved, even unchanged ones. The change flags were
			// set beforehand, so callers can still react to them.
			opt.SetPlayerName(this.m_txtPName.Text);
			opt.SetMaxScores(nScore);
			opt.SaveGameSettings();	
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Meaningful only after the dialog was closed with OK.
		/// </summary>
		public bool IsLevelChanged()
		{
			return m_bLevelChanged;
		}

		public bool IsPlayerNameChanged()
		{
			return m_bPlayerNameChanged;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Init the dialog from the settings file
		/// </summary>
		private void Init()
		{
			COptions opt = new COptions();
			opt.Load();
			// A level that matches no case leaves every radio button unchecked, and OK then falls
			// back to Moderate.
			switch (opt.GetLevel())
			{
				case COptions.Level.Easy :
					this.m_radioEasy.Checked = true;
					break;
				case COptions.Level.Hard :
					this.m_radioHard.Checked = true;
					break;
				case COptions.Level.Moderate :
					this.m_radioModerate.Checked = true;
					break;
			}
			this.m_txtPName.Text = opt.GetPlayerName();
			this.m_txtScore.Text = opt.GetMaxScores().ToString();			
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpPName = new GroupBox();
			this.m_txtPName = new TextBox();
			this.m_grpLevel = new GroupBox();
			this.m_radioHard = new RadioButton();
			this.m_radioModerate = new RadioButton();
			this.m_radioEasy = new RadioButton();
			this.m_grpScore = new GroupBox();
			this.m_txtScore = new TextBox();
			this.m_lblScore = new Label();
			this.m_btnOk = new Button();
			this.m_btnCancel = new Button();

			this.m_grpPName.SuspendLayout();
			this.m_grpLevel.SuspendLayout();
			this.m_grpScore.SuspendLayout();
			this.SuspendLayout();

			//
			//  m_grpPName
			//
			this.m_grpPName.Controls.Add(this.m_txtPName);
			this.m_grpPName.Location = new Point(16, 8);
			this.m_grpPName.Name = "m_grpPName";
			this.m_grpPName.Size = new Size(264, 48);
			this.m_grpPName.TabIndex = 0;
			this.m_grpPName.TabStop = false;
			this.m_grpPName.Text = "Player Name";

			//
			//  m_txtPName
			//
			this.m_txtPName.Location = new Point(8, 16);
			this.m_txtPName.Name = "m_txtPName";
			this.m_txtPName.Size = new Size(248, 20);
			this.m_txtPName.TabIndex = 1;
			this.m_txtPName.Text = "";

			//
			//  m_grpLevel
			//
			this.m_grpLevel.Controls.Add(this.m_radioHard);
			this.m_grpLevel.Controls.Add(this.m_radioModerate);
			this.m_grpLevel.Controls.Add(this.m_radioEasy);
			this.m_grpLevel.Location = new Point(16, 72);
			this.m_grpLevel.Name = "m_grpLevel";
			this.m_grpLevel.Size = new Size(264, 96);
			this.m_grpLevel.TabIndex = 1;
			this.m_grpLevel.TabStop = false;
			this.m_grpLevel.Text = "Game Levels";

			//
			//  m_radioHard
			//
			this.m_radioHard.Location = new Point(16, 64);
			this.m_radioHard.Name = "m_radioHard";
			this.m_radioHard.Size = new Size(232, 24);
			this.m_radioHard.TabIndex = 4;
			this.m_radioHard.Text = "Hard (15x15 matrix)";

			//
			//  m_radioModerate
			//
			this.m_radioModerate.Location = new Point(16, 40);
			this.m_radioModerate.Name = "m_radioModerate";
			this.m_radioModerate.Size = new Size(232, 24);
			this.m_radioModerate.TabIndex = 3;
			this.m_radioModerate.Text = "Moderate (10x10 matrix)";

			//
			//  m_radioEasy
			//
			this.m_radioEasy.Location = new Point(16, 16);
			this.m_radioEasy.Name = "m_radioEasy";
			this.m_radioEasy.Size = new Size(232, 24);
			this.m_radioEasy.TabIndex = 2;
			this.m_radioEasy.Text = "Easy (5x5 matrix)";
			
			//
			//  m_grpScore
			//
			this.m_grpScore.Controls.Add(this.m_txtScore);
			this.m_grpScore.Controls.Add(this.m_lblScore);
			this.m_grpScore.Location = new Point(16, 184);
			this.m_grpScore.Name = "m_grpScore";
			this.m_grpScore.Size = new Size(264, 48);
			this.m_grpScore.TabIndex = 3;
			this.m_grpScore.TabStop = false;
			this.m_grpScore.Text = "Game Best Times";

			//
			//  m_txtScore
			//
			this.m_txtScore.Location = new Point(216, 16);
			this.m_txtScore.MaxLength = 2;
			this.m_txtScore.Name = "m_txtScore";
			this.m_txtScore.RightToLeft = RightToLeft.Yes;
			this.m_txtScore.Size = new Size(40, 20);
			this.m_txtScore.TabIndex = 1;
			this.m_txtScore.Text = "";
			
			//
			//  m_lblScore
			//
			this.m_lblScore.Location = new Point(16, 16);
			this.m_lblScore.Name = "m_lblScore";
			this.m_lblScore.Size = new Size(192, 23);
			this.m_lblScore.TabIndex = 0;
			this.m_lblScore.Text = "Number of recorded times (max 40):";

			//
			//  m_btnOk
			//
			this.m_btnOk.Location = new Point(64, 240);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 4;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new EventHandler(this.m_btnOk_Click);

			//
			//  m_btnCancel
			//
			this.m_btnCancel.DialogResult = DialogResult.Cancel;
			this.m_btnCancel.Location = new Point(152, 240);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 5;
			this.m_btnCancel.Text = "Cancel";
			
			//
			//  this
			//
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(292, 271);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_grpScore);
			this.Controls.Add(this.m_grpLevel);
			this.Controls.Add(this.m_grpPName);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormPreferences";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Game Settings";
			this.m_grpPName.ResumeLayout(false);
			this.m_grpLevel.ResumeLayout(false);
			this.m_grpScore.ResumeLayout(false);
			this.ResumeLayout(false);			
		}		
		#endregion
	}
}
