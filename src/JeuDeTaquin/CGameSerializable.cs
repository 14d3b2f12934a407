/*
 * Saved-game record written and read as a fixed sequence of binary values: signature, grid size,
 * an optional tile matrix with its own dimensions, blank position, player name, time, level and
 * image file. Strings and the matrix are each preceded by a flag so null survives the round trip.
 * Errors arriving as SerializationException are shown in a message box, and DeSerialize then
 * returns null.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace JeuDeTaquin
{
	/// <summary>
	/// Group all the fields to be serialized
	/// </summary>
	[Serializable()]
		public class CGameSerializable
	{
		// marks a saved game file
		private const int FILE_SIGNATURE = 0x54514744;

		public int m_iRows;
		public int m_iColumns;
		public int[,] m_matrixTileNumbers;
		public Point m_ptBlank;
		//
		public string m_strPName;
		public int m_iTime;
		//
		// commom
		public COptions.Level	m_eLevel;
		public string m_strImageFile;

		public void Serialize(string  strFileName)
		{
			try
			{
				// Other exceptions, such as an IOException creating the file, reach the caller;
				// closing the writer also closes the stream.
				FileStream s = new FileStream(strFileName, FileMode.Create);
				BinaryWriter f = new BinaryWriter(s);
				try
				{
					WriteFields(f);
				}
				finally
				{
					f.Close();
				}
			}
			catch(System.Runtime.Serialization.SerializationException ex)
			{
				string strSerializationError = CFormJeuDeTaquin.m_resourcer.GetString("IDS_GAME_SERIALIZATIONERROR");
				string error = string.Format(strSerializationError, ex.Message);
				MessageBox.Show(error);
			}
		}

		public static CGameSerializable DeSerialize(string strFileName)
		{
			CGameSerializable gData = null;

			try
			{
				// An IOException while reading, including running out of data, becomes a
				// SerializationException and is reported below; failing to open the file is
				// outside that handler and propagates.
				FileStream s = new FileStream(strFileName, FileMode.Open);
				BinaryReader f = new BinaryReader(s);
				try
				{
					// read the object
					gData = ReadFields(f);
				}
				catch(IOException ex)
				{
					throw new System.Runtime.Serialization.SerializationException(ex.Message, ex);
				}
				finally
				{
					f.Close();
				}
			}
			catch(System.Runtime.Serialization.SerializationException ex)
			{
				string strSerializationError = CFormJeuDeTaquin.m_resourcer.GetString("IDS_GAME_SERIALIZATIONERROR");
				string error = string.Format(strSerializationError, ex.Message);
				MessageBox.Show(error);
			}

			return gData;
		}

		private void WriteFields(BinaryWriter w)
		{
			w.Write(FILE_SIGNATURE);
			w.Write(m_iRows);
			w.Write(m_iColumns);
			//
			w.Write(null != m_matrixTileNumbers);
			if(null != m_matrixTileNumbers)
			{
				int iRows = m_matrixTileNumbers.GetLength(0);
				int iCols = m_matrixTileNumbers.GetLength(1);
				w.Write(iRows);
				w.Write(iCols);
				for(int i = 0; i < iRows; i ++)
				{
					for(int j = 0; j < iCols; j ++)
					{
						w.Write(m_matrixTileNumbers[i, j]);
					}
				}
			}
			//
			w.Write(m_ptBlank.X);
			w.Write(m_ptBlank.Y);
			WriteString(w, m_strPName);
			w.Write(m_iTime);
			w.Write((int)m_eLevel);
			WriteString(w, m_strImageFile);
		}

		private static CGameSerializable ReadFields(BinaryReader r)
		{
			if(FILE_SIGNATURE != r.ReadInt32())
			{
				throw new System.Runtime.Serialization.SerializationException();
			}
			//
			CGameSerializable gData = new CGameSerializable();
			gData.m_iRows = r.ReadInt32();
			gData.m_iColumns = r.ReadInt32();
			//
			if(r.ReadBoolean())
			{
				int iRows = r.ReadInt32();
				int iCols = r.ReadInt32();
				long lRemaining = r.BaseStream.Length - r.BaseStream.Position;
				// Each tile number takes 4 bytes, so a 3x3 matrix needs 36 bytes left; negative
				// sizes or a larger claim are rejected before allocating, and the long product
				// avoids int overflow.
				if(0 > iRows || 0 > iCols || (long)iRows * iCols * 4 > lRemaining)
				{
					throw new System.Runtime.Serialization.SerializationException();
				}
				gData.m_matrixTileNumbers = new int[iRows, iCols];
				for(int i = 0; i < iRows; i ++)
				{
					for(int j = 0; j < iCols; j ++)
					{
						gData.m_matrixTileNumbers[i, j] = r.ReadInt32();
					}
				}
			}
			//
			int iBlankX = r.ReadInt32();
			int iBlankY = r.ReadInt32();
			gData.m_ptBlank = new Point(iBlankX, iBlankY);
			gData.m_strPName = ReadString(r);
			gData.m_iTime = r.ReadInt32();
			gData.m_eLevel = (COptions.Level)r.ReadInt32();
			gData.m_strImageFile = ReadString(r);

			return gData;
		}

		private static void WriteString(BinaryWriter w, string str)
		{
			// BinaryWriter then writes the string with a length prefix, which ReadString reads
			// back.
			w.Write(null != str);
			if(null != str)
			{
				w.Write(str);
			}
		}

		private static string ReadString(BinaryReader r)
		{
			if(r.ReadBoolean())
			{
				return r.ReadString();
			}
			return null;
		}
	}
}
