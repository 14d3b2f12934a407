using System;
using System.Collections;
using System.Resources;

namespace Common
{
	/// <summary>
	/// Summary description for CAbstractResourcer.
	/// </summary>
	public abstract class CAbstractResourcer
	{
		protected String m_strFileName;

		public abstract void Generate();

		public CAbstractResourcer( String strFileName )
		{
			m_strFileName = strFileName;
		}

		/// <summary>
		/// Reopens and scans the whole resource file on every call. A missing key returns an empty
		/// string. The cast throws if the matching value is not a string.
		/// </summary>
		public String GetString( String strKey )
		{
			// retrieve the resources from the file, find the item asked, and sent it back
			String strVal = "";
			ResourceReader resReader = new ResourceReader( m_strFileName );
			IDictionaryEnumerator resEnum = resReader.GetEnumerator();

			while (resEnum.MoveNext() )
			{
				if( strKey == (String) resEnum.Key )
				{
					strVal = (String) resEnum.Value;
					resReader.Close();
					return strVal;
				}
			}		
			resReader.Close();
			return strVal;
		}

		/// <summary>
		/// A missing key returns 0, the same as a stored 0. The unboxing cast throws unless the
		/// value is an int.
		/// </summary>
		public int GetInteger( String strKey )
		{
			// retrieve the resources from the file, find the item asked, and sent it back
			int iVal = 0;
			ResourceReader resReader = new ResourceReader( m_strFileName );
			IDictionaryEnumerator resEnum = resReader.GetEnumerator();

			while (resEnum.MoveNext() )
			{
				if( strKey == (String) resEnum.Key )
				{
					iVal = (int) resEnum.Value;
					resReader.Close();
					return iVal;
				}
			}		
			resReader.Close();
			return iVal;
		}

	}
}
