/*
 * Declares the operations a game offers its host: starting, resizing, drawing, click handling,
 * undo and redo, saving and restoring, and an active-state query.
 */
using System.Drawing;

namespace Common
{
	/// <summary>
	/// Interface for all games
	/// </summary>
	public interface IGameBase
	{ 
		bool NewGame(Rectangle rectClient);
		void EndOfGame();
		void Size(Rectangle rectClient);
		void OnDraw(Graphics grfx);
		bool LButtonUp(Point point);
		void Undo();
		void Redo();
		bool CanUndo();
		bool CanRedo();
		void Save(string strFileName);
		void Restore(string strFileName, Rectangle rectClient);
		bool IsGameActive();	
	}
}
