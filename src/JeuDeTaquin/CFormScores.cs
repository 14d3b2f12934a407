/*
 * Dialog that lists the saved best times for one difficulty level at a time and lets the user
 * select and delete entries. When the control is created it reads the level and the score limit
 * from COptions, selects the matching tab and fills the list from the CScore object; switching
 * tabs changes m_levelSelected and reloads the list the same way. Actions that change the items or
 * the selection end with EnableListControls, so the Select All, Unselect All and Delete buttons
 * follow the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JeuDeTaquin
{
	/// <summary>
	/// Summary for FormScores.
	/// </summary>
	public class CFormScores : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView m_lstViewScores;
		private System.Windows.Forms.ColumnHeader m_chIndex;
		private System.Windows.Forms.ColumnHeader m_chName;
		private System.Windows.Forms.ColumnHeader m_chScore;
		private System.Windows.Forms.TabControl m_tabCtrlLevel;
		private System.Windows.Forms.TabPage m_tabPageEasy;
		private System.Windows.Forms.TabPage m_tabPageModerate;
		private System.Windows.Forms.TabPage m_tabPageHard;
		private System.Windows.Forms.Button m_btnUnselAll;
		private System.Windows.Forms.Button m_btnDelete;
		private System.Windows.Forms.Button m_btnRefresh;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnSelAll;
		//
		private CScore				m_Score;
		/// <summary>
		/// Level read from the saved options; it decides which tab is shown first.
		/// </summary>
		private COptions.Level		m_levelScore = COptions.Level.Unknown;
		/// <summary>
		/// Level of the tab being shown; its integer value is passed to CScore.Load to pick the
		/// score list.
		/// </summary>
		private COptions.Level		m_levelSelected = COptions.Level.Unknown;
		/// <summary>
		/// Upper bound on how many score entries are loaded and shown.
		/// </summary>
		private int					m_iMaxScores;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CFormScores()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These are defaults only; OnCreateControl replaces the level and the limit with the
			// saved options before the list is first filled.
			m_Score = new CScore();
			m_levelScore = COptions.Level.Unknown;
			m_levelSelected = COptions.Level.Unknown;
			m_iMaxScores = (int)COptions.MaxScore.MaxScoresSuggested;
			
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

			LoadDefaultOptions();

			// explicitly set the focus to the m_listScore
			m_lstViewScores.Focus();
			//
			// set the focus to current level
			SetupTabLevel();
			//
			RefreshListView();
			//
			EnableListControls();
		}

		private void OnListSelectionChanged(object sender, System.EventArgs e)
		{
			EnableListControls();
		}
		private void OnTabSelectionChanged(object sender, System.EventArgs e)
		{
			// Indices 0, 1 and 2 map to Easy, Moderate and Hard, the order in which
			// InitializeComponent adds the pages; any other index leaves m_levelSelected
			// unchanged.
			switch(m_tabCtrlLevel.SelectedIndex)
			{
			case 0:
				m_levelSelected = COptions.Level.Easy;
				break;
			case 1:
				m_levelSelected = COptions.Level.Moderate;
				break;
			case 2:
				m_levelSelected = COptions.Level.Hard;
				break;
			}
			//
			RefreshListView();
			//
			EnableListControls();
		}
		private void m_btnSelAll_Click(object sender, System.EventArgs e)
		{
			// explicitly write it on the list
			for(int i = 0; i < m_lstViewScores.Items.Count; i ++)
			{
				m_lstViewScores.Items[i].Selected = true;
			}
			// Update paints the pending changes now, so the new selection shows before focus moves
			// to the list.
			Update();
			//
			m_lstViewScores.Focus();
			//
			EnableListControls();
		}

		private void m_btnUnselAll_Click(object sender, System.EventArgs e)
		{
			// explicitly unselect all selected items
			for(int i = 0; i < m_lstViewScores.Items.Count; i ++)
			{
				m_lstViewScores.Items[i].Selected = false;
			}
			Update();
			//
			EnableListControls();
		}


		private void m_btnDelete_Click(object sender, System.EventArgs e)
		{
			#region Clear List's Confirmation
			string strMessage = CFormJeuDeTaquin.m_resourcer.GetString("IDS_DLGSCORE_CLEARBODY");
			string strCaption = CFormJeuDeTaquin.m_resourcer.GetString("IDS_DLGSCORE_CLEARTITLE");

			if(DialogResult.Yes == MessageBox.Show(
				this, 
				strMessage,
				strCaption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question))
			#endregion
				// delete all selected items
			{
				// Walks SelectedItems from the end so removing an item does not shift positions
				// still to be visited; Index is read before removal because it is the position
				// handed to DeleteScore.
				for(int i = m_lstViewScores.SelectedItems.Count-1; 0 <= i; --i)
				{
					ListViewItem lvItem = m_lstViewScores.SelectedItems[i];
					int index = lvItem.Index;
					//
					// remove from ListView
					m_lstViewScores.Items.Remove(lvItem);
					// do not delete the file
					// mark the score as null;
					//
					m_Score.DeleteScore(index);
				}
				//
				RefreshListView();
				//
				EnableListControls();
			}
			Update();
		}

		private void m_btnRefresh_Click(object sender, System.EventArgs e)
		{
			
		}
		
		private void LoadDefaultOptions()
		{
			COptions opt = new COptions();
			//
			// read the SimpleGame's options
			opt.Load();
			//
			m_levelScore = opt.GetLevel();
			//
			m_iMaxScores = opt.GetMaxScores();
		}

		private void SetupTabLevel()
		{
			// For a level other than Easy, Moderate or Hard, the tab index stays as it is while
			// m_levelSelected still takes that level.
			m_levelSelected = m_levelScore;
			//
			switch(m_levelSelected)
			{
			case COptions.Level.Easy:
				m_tabCtrlLevel.SelectedIndex = 0;
				break;
			case COptions.Level.Moderate:
				m_tabCtrlLevel.SelectedIndex = 1;
				break;
			case COptions.Level.Hard:
				m_tabCtrlLevel.SelectedIndex = 2;
				break;
			}
		}

		/// <summary>
		/// Rebuilds the list from scratch: reloads the scores for m_levelSelected, then adds rows
		/// until m_iMaxScores rows or the first entry with score zero, which ends the used entries.
		/// An entry at index 0 with score 125 gives the row "1.", the name and "2:05".
		/// </summary>
		private void RefreshListView()
		{
			// clear all items
			m_lstViewScores.Items.Clear();
			//
			// load / reload the scores
			m_Score.Load((int)m_levelSelected, m_iMaxScores);
			//
			// iterate the scores
			for(int i = 0; i < m_iMaxScores; i ++)
			{
				// get the score item
				CScore.ScoreItem item = m_Score.GetScore(i);
				//
				// if this the last player
				if(0 == item.iScore)
				{
					break;
				}
				//
				// create a new list item
				ListViewItem lvItem = new ListViewItem((i + 1).ToString() + ".");
				lvItem.SubItems.Add(item.strName);
				lvItem.SubItems.Add(CGame.GetTimeStr(item.iScore));
				//
				//
				// add it to the list
				m_lstViewScores.Items.Add(lvItem);
			}
		}
		/// <summary>
		/// With 3 items all selected, Select All is off and the other two are on; with 3 items and
		/// none selected, only Select All is on; with an empty list all three are off.
		/// </summary>
		private void EnableListControls()
		{
			int nItemCount =m_lstViewScores.Items.Count;
			int nSelectedItemCount = m_lstViewScores.SelectedItems.Count;
			//
			if(0 < nSelectedItemCount)
			{
				// allow select all
				if(nSelectedItemCount == nItemCount)
				{
					// disable the select all
					m_btnSelAll.Enabled = false;
				}
				else
				{
					// enable the select all
					m_btnSelAll.Enabled = true;
				}
				//
				// enable the unselect all
				m_btnUnselAll.Enabled = true;
				//
				// enable the delete
				m_btnDelete.Enabled = true;
			}
			else
			{
				//
				// allow select all
				if(0 < nItemCount)
				{
					// enable the select all
					m_btnSelAll.Enabled = true;
				}
				else
				{
					// disable the select all
					m_btnSelAll.Enabled = false;
				}
				//
				// disable the unselect all
				m_btnUnselAll.Enabled = false;
				//
				// disable the delete
				m_btnDelete.Enabled = false;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tabCtrlLevel = new System.Windows.Forms.TabControl();
			this.m_tabPageEasy = new System.Windows.Forms.TabPage();
			this.m_tabPageModerate = new System.Windows.Forms.TabPage();
			this.m_tabPageHard = new System.Windows.Forms.TabPage();
			this.m_btnUnselAll = new System.Windows.Forms.Button();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_btnRefresh = new System.Windows.Forms.Button();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_lstViewScores = new System.Windows.Forms.ListView();
			this.m_chIndex = new System.Windows.Forms.ColumnHeader();
			this.m_chName = new System.Windows.Forms.ColumnHeader();
			this.m_chScore = new System.Windows.Forms.ColumnHeader();
			this.m_btnSelAll = new System.Windows.Forms.Button();
			this.m_tabCtrlLevel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabCtrlLevel
			// 
			this.m_tabCtrlLevel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.m_tabPageEasy,
																						 this.m_tabPageModerate,
																						 this.m_tabPageHard});
			this.m_tabCtrlLevel.Location = new System.Drawing.Point(16, 13);
			this.m_tabCtrlLevel.Name = "m_tabCtrlLevel";
			this.m_tabCtrlLevel.SelectedIndex = 0;
			this.m_tabCtrlLevel.Size = new System.Drawing.Size(144, 100);
			this.m_tabCtrlLevel.TabIndex = 13;
			this.m_tabCtrlLevel.SelectedIndexChanged += new System.EventHandler(this.OnTabSelectionChanged);
			// 
			// m_tabPageEasy
			// 
			this.m_tabPageEasy.Location = new System.Drawing.Point(4, 22);
			this.m_tabPageEasy.Name = "m_tabPageEasy";
			this.m_tabPageEasy.Size = new System.Drawing.Size(136, 74);
			this.m_tabPageEasy.TabIndex = 0;
			this.m_tabPageEasy.Text = "Easy";
			// 
			// m_tabPageModerate
			// 
			this.m_tabPageModerate.Location = new System.Drawing.Point(4, 22);
			this.m_tabPageModerate.Name = "m_tabPageModerate";
			this.m_tabPageModerate.Size = new System.Drawing.Size(136, 74);
			this.m_tabPageModerate.TabIndex = 1;
			this.m_tabPageModerate.Text = "Moderate";
			// 
			// m_tabPageHard
			// 
			this.m_tabPageHard.Location = new System.Drawing.Point(4, 22);
			this.m_tabPageHard.Name = "m_tabPageHard";
			this.m_tabPageHard.Size = new System.Drawing.Size(136, 74);
			this.m_tabPageHard.TabIndex = 2;
			this.m_tabPageHard.Text = "Hard";
			// 
			// m_btnUnselAll
			// 
			this.m_btnUnselAll.Location = new System.Drawing.Point(96, 236);
			this.m_btnUnselAll.Name = "m_btnUnselAll";
			this.m_btnUnselAll.TabIndex = 12;
			this.m_btnUnselAll.Text = "Unselect All";
			this.m_btnUnselAll.Click += new System.EventHandler(this.m_btnUnselAll_Click);
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.Location = new System.Drawing.Point(214, 236);
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.TabIndex = 11;
			this.m_btnDelete.Text = "Delete";
			this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
			// 
			// m_btnRefresh
			// 
			this.m_btnRefresh.Location = new System.Drawing.Point(214, 8);
			this.m_btnRefresh.Name = "m_btnRefresh";
			this.m_btnRefresh.TabIndex = 10;
			this.m_btnRefresh.Text = "Refresh";
			this.m_btnRefresh.Visible = false;
			this.m_btnRefresh.Click += new System.EventHandler(this.m_btnRefresh_Click);
			// 
			// m_btnClose
			// 
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.Location = new System.Drawing.Point(214, 290);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.TabIndex = 9;
			this.m_btnClose.Text = "Close";
			// 
			// m_lstViewScores
			// 
			this.m_lstViewScores.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.m_chIndex,
																							   this.m_chName,
																							   this.m_chScore});
			this.m_lstViewScores.FullRowSelect = true;
			this.m_lstViewScores.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.m_lstViewScores.HideSelection = false;
			this.m_lstViewScores.Location = new System.Drawing.Point(16, 32);
			this.m_lstViewScores.Name = "m_lstViewScores";
			this.m_lstViewScores.Size = new System.Drawing.Size(272, 200);
			this.m_lstViewScores.TabIndex = 8;
			this.m_lstViewScores.View = System.Windows.Forms.View.Details;
			this.m_lstViewScores.SelectedIndexChanged += new System.EventHandler(this.OnListSelectionChanged);
			// 
			// m_chIndex
			// 
			this.m_chIndex.Text = "#";
			this.m_chIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_chIndex.Width = 30;
			// 
			// m_chName
			// 
			this.m_chName.Text = "Player Name";
			this.m_chName.Width = 176;
			// 
			// m_chScore
			// 
			this.m_chScore.Text = "Score";
			this.m_chScore.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_chScore.Width = 45;
			// 
			// m_btnSelAll
			// 
			this.m_btnSelAll.Location = new System.Drawing.Point(16, 236);
			this.m_btnSelAll.Name = "m_btnSelAll";
			this.m_btnSelAll.TabIndex = 14;
			this.m_btnSelAll.Text = "Select All";
			this.m_btnSelAll.Click += new System.EventHandler(this.m_btnSelAll_Click);
			// 
			// CFormScores
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(302, 319);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_btnSelAll,
																		  this.m_lstViewScores,
																		  this.m_btnClose,
																		  this.m_btnRefresh,
																		  this.m_btnDelete,
																		  this.m_btnUnselAll,
																		  this.m_tabCtrlLevel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormScores";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Scores";
			this.m_tabCtrlLevel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
