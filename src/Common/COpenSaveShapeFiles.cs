/*
 * Drives the open and save file dialogs for game files and remembers the path the user picked,
 * taking the dialog text by key from a resourcer. ReadFile and WriteFile each clear the remembered
 * path and set it only on success, so a caller checks their bool result first and only then reads
 * the path through GetSelectedFile. ReadFile may call WriteFile itself to save the running game
 * before asking which file to open.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Summary description for COpenSaveShapeFiles.
	/// </summary>
	public class COpenSaveShapeFiles
	{
		/// <summary>
		/// Passed to both dialogs as DefaultExt, so a name typed without an extension gets this one
		/// appended.
		/// </summary>
		private String	m_strFileExtension;
		private String   m_strFileSelected;

		public	COpenSaveShapeFiles( String strFileExtension )
		{
            m_strFileExtension = strFileExtension;
		}


		public bool ReadFile( IGameBase game, CAbstractResourcer resourcer )
		{
            // Cleared first, but if the user saves the current game and then cancels the open
            // dialog, this still holds the save path while the method returns false.
            m_strFileSelected = "";

			// If there's an active game, save it first. Do it here so if user cancels the read
			//	operation after saving the current game it will look better.
			if ( game.IsGameActive() )
			{
                String strGameName = resourcer.GetString("IDS_GAME_NAME"),
                       strMsg = resourcer.GetString("IDS_OPENSAVE_SAVEGAME");
                DialogResult res = MessageBox.Show(strMsg, strGameName,
                                                   MessageBoxButtons.YesNo,
                                                   MessageBoxIcon.Question);
                
                if (DialogResult.Yes == res)
                {
				    // An empty name forces the save dialog; cancelling it aborts the whole open
				    // before anything is saved.
				    if ( WriteFile("", resourcer) == false)
                    {
                        return false;
                    }
                    game.Save(m_strFileSelected);
				}
			}

			// Now open the new game
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Filter   = resourcer.GetString("IDS_OPENSAVE_FILTER");
			dlg.Title    = resourcer.GetString("IDS_OPENSAVE_OPENTITLE");
			dlg.FileName = resourcer.GetString("IDS_OPENSAVE_TEMPFNAME");
			dlg.CheckFileExists = true;
			dlg.InitialDirectory = @"C:\";
            dlg.DefaultExt = m_strFileExtension;

			if (DialogResult.OK == dlg.ShowDialog())
			{
                m_strFileSelected = dlg.FileName;
				return true;
            }
			return false;
		}

        public bool WriteFile(String strFName, CAbstractResourcer resourcer)
		{
			SaveFileDialog saveDlg;
            m_strFileSelected = "";

            // A non-empty name skips the dialog and becomes the selected path unchanged.
            if (strFName.Length == 0)
			{
				saveDlg = new SaveFileDialog();

				saveDlg.Filter   = resourcer.GetString("IDS_OPENSAVE_FILTER");
				saveDlg.Title    = resourcer.GetString("IDS_OPENSAVE_SAVETITLE");
				saveDlg.FileName = resourcer.GetString("IDS_OPENSAVE_TEMPFNAME");
				saveDlg.CheckFileExists = false;
				saveDlg.InitialDirectory = @"C:\";
                saveDlg.DefaultExt = m_strFileExtension;

				if ( DialogResult.OK == saveDlg.ShowDialog())
				{
				    m_strFileSelected = saveDlg.FileName;
                }
				else
					return false;
			}
			else
				m_strFileSelected = strFName;

			return true;
		}

        public String GetSelectedFile()
        {
            return m_strFileSelected;
        }
    }
}
