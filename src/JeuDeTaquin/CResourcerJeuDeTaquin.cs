/*
 * Writes the game's string table to a binary .resources file at the path given to the base class,
 * where GetString and GetInteger later look entries up by key. Generate must run before those
 * lookups can find anything. Entries with {0}, {1} and {2} are format strings that callers fill in
 * with String.Format.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using Common;

namespace JeuDeTaquin
{
	/// <summary>
	/// Summary description for CResourcerJeuDeTaquin.
	/// </summary>
	public class CResourcerJeuDeTaquin : CAbstractResourcer
	{
        public CResourcerJeuDeTaquin(String strFileName ) : base( strFileName )
        {
        }

        public override void Generate()
        {
            // ResourceWriter creates or replaces the file, but nothing reaches it until Close.
            ResourceWriter resWriter = new ResourceWriter( m_strFileName );

            // Add some game messages
            resWriter.AddResource( "IDS_GAMEOVER_NOTINLIST"
                , "Congratulation, {0}!\nYou solved the puzzle in {1}, " +
                    "but unfortunately you are not in the lowest times list.\nDo you want to see the list?");
            resWriter.AddResource( "IDS_GAMEOVER_INLIST"
                , "Congratulation, {0}!\nYou solved the puzzle in {1} " +
                    "and you currently are in position #{2} of the lowest times list.\nDo you want to see the list?");
            // Used as the caption of the save prompt in COpenSaveShapeFiles.ReadFile.
            resWriter.AddResource( "IDS_GAME_NAME", "Jeu de Taquin" );
		    
            // Save Game Dialogs Text
            resWriter.AddResource( "IDS_OPENSAVE_SAVEGAME", "Save current game?" );
            resWriter.AddResource( "IDS_OPENSAVE_SAVETITLE", "Save Jeu de Taquin file" );
            resWriter.AddResource( "IDS_OPENSAVE_OPENTITLE", "Open Shapes file" );
            resWriter.AddResource( "IDS_OPENSAVE_TEMPFNAME", "JdtFile1" );
            // FileDialog filters take description|pattern pairs, so both dialogs in
            // COpenSaveShapeFiles list only files with this extension.
            resWriter.AddResource( "IDS_OPENSAVE_FILTER", "Jeu de Taquin files (*.jdt)|*.jdt" );

            // Status Bar
            resWriter.AddResource( "IDS_SCORE_TEXT", "Time:   " );

            // Dialog Clear Text
            resWriter.AddResource( "IDS_DLGSCORE_CLEARBODY", "Do you really want to delete selected time scores?");
            resWriter.AddResource( "IDS_DLGSCORE_CLEARTITLE", "Delete selected time scores");

            // errors
            resWriter.AddResource( "IDS_GAME_SERIALIZATIONERROR", "The serialization process failed. Error:\n\n{0}");

            
            // Preferences dialog
            resWriter.AddResource( "IDS_DLGPREFERENCES_LEVELCHANGED", "Level changed and required a new game. Do you want to continue?" );
            resWriter.AddResource( "IDS_DLGPREFERENCES_INVALIDNBOFGAMES", "\tNumber of times is bigger then the maximum number allowed ({0}). Please correct." );

            
            // Close writes the collected resources; without it the file would not contain them.
            resWriter.Close();
        }
    }
}
