/*
 * Keeps trial and registration state in a small text file in the system directory, one line per
 * product, with each character shifted by a fixed offset. The current product's line is the one
 * whose 1-based position equals its enum value, and it holds delimited fields: first-use time,
 * last-update time, days of trial used and product key. IsValidLicense reads that line and returns
 * licensed when the key matches the product's key; otherwise it checks the trial days, and it
 * creates the file when it is missing or empty. UpdateLicenseDataOnExit adds the days since the
 * last update and rewrites the whole file through UpdateLicenseData.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace Common.License
{
	/// <summary>
	/// Summary description for ProductLicense.
	/// </summary>
	public class ProductLicense
	{
		private LicenseConstants.EnumProductLine _enumCurrLic;
		/// <summary>
		/// Every character is moved by this amount: with 24, 'A' (code 65) is written as code 89
		/// and is shifted back when read.
		/// </summary>
		private	int						OFFSET = 24;
		public ProductLicense( LicenseConstants.EnumProductLine enumProdLic)
		{
			_enumCurrLic = enumProdLic;
		}
		
		/// <summary>
		/// Overwrites any existing file (FileMode.Create) with ten template lines, of which only
		/// the fifth gets a fresh trial record, and only for the product the switch statements
		/// know; any exception returns false. Disposing the writer also closes the FileStream it
		/// wraps.
		/// </summary>
		public bool CreateFNameLicense()
		{
			try
			{
				string strLicFname = GetLicenseFName();
				FileStream aFile = new FileStream(strLicFname, FileMode.Create, FileAccess.Write);
				using( StreamWriter aWriter = new StreamWriter(aFile) )
				{
					string strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_1, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_2, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_3, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_4, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_5, 
						(LicenseConstants.EnumProductLine.eplJeuDeTaquin == _enumCurrLic) );
					aWriter.WriteLine( GetString( strLineCreated, !! true) );
                    
					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_6, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_7, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_8, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_9, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );

					strLineCreated = GetLineOnCreation( LicenseConstants.LIC_FILE_LINE_10, !! false);
					aWriter.WriteLine( GetString( strLineCreated, !! true) );
				}
				return true;
			}
			catch(Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Builds the shifted copy one character at a time; null or empty input gives an empty
		/// string, and encoding then decoding returns the original text.
		/// </summary>
		private string GetString( string source, bool isEncryption)
		{
			string strTransformed = string.Empty;
			if ( ( null != source) &&
				 ( 0<source.Length) )
			{
				foreach( char chItem in source)
				{
					char chNew = ( isEncryption) ? (char)(chItem+OFFSET) : (char)(chItem-OFFSET);
					strTransformed += chNew;
				}
			}
			return strTransformed;
		}

		public bool LicenseFNameExist()
		{
			string  licFname = GetLicenseFName();
			if ( File.Exists( licFname) )
			{
				return true;
			}
			return false;
		}

		public LicenseConstants.EnumLicenseExistence IsValidLicense()
		{
			// An empty file is handled like a missing one and gets recreated as a new trial.
			if( (LicenseFNameExist() ) &&
				( 0 < GetProdFileSize() ) )
			{
				string	strLine = GetLicenseLine();

				// test to see if it is the registered version
				bool	isRegistered = LicenseExists( strLine);
				if(isRegistered)
				{
					return LicenseConstants.EnumLicenseExistence.eleLicensed;
				}

				// Reached only for unregistered lines; a line with too few fields passes this
				// check as a valid trial.
				bool	isValidPeriod = IsValidLicensePeriod( strLine);
				if ( !isValidPeriod )
				{
					return LicenseConstants.EnumLicenseExistence.eleTrialExpired;
				}
			
				return LicenseConstants.EnumLicenseExistence.eleTrial;
			}
			
			// it doesn't exist, create it, and return as a trial
			bool isCreated = CreateFNameLicense();
			// eleNoFile is returned only when the file could not be written.
			if (!isCreated)
				return LicenseConstants.EnumLicenseExistence.eleNoFile;

			return LicenseConstants.EnumLicenseExistence.eleTrial;
		}

		/// <summary>
		/// Rebuilds the file in memory: the current product's line is replaced with freshly
		/// formatted fields, every other line is decoded as read, then all lines are re-encoded and
		/// written back. Exceptions are swallowed, so a failure while reading leaves the file
		/// untouched.
		/// </summary>
		public void UpdateLicenseData( System.DateTime dateInit
									, System.DateTime dateLastModif
									, int trialElapsed
									, string prodKey)
		{
			try
			{
				StringCollection aColl = new StringCollection();
			
				string strLicFname = GetLicenseFName();

				StreamReader	aStreamReader = new StreamReader( strLicFname);
				string			strLine = string.Empty;
				int				icont = 1;
				while( (strLine=aStreamReader.ReadLine()) != null)
				{
					if( _enumCurrLic == (LicenseConstants.EnumProductLine)icont)
					{
						// Month, day, year, hour, minute, second is the order GetParsedTime reads
						// the fields back in.
						string	strInit = string.Format(
										  LicenseConstants.STR_DATETIME_FORMAT
										, dateInit.Month
										, dateInit.Day
										, dateInit.Year
										, dateInit.Hour
										, dateInit.Minute
										, dateInit.Second);

						string	strLastModif = string.Format(
										  LicenseConstants.STR_DATETIME_FORMAT
										, dateLastModif.Month
										, dateLastModif.Day
										, dateLastModif.Year
										, dateLastModif.Hour
										, dateLastModif.Minute
										, dateLastModif.Second);

						string	strConcat = string.Format(
										  LicenseConstants.STR_LINE_FORMAT
										, strInit
										, strLastModif
										, trialElapsed
										, prodKey
										);
						
						aColl.Add( strConcat);
					}
					else
					{
						aColl.Add( GetString( strLine, !! false) );
					}
					icont++;
				}
				aStreamReader.Close();

				StreamWriter aSW = new StreamWriter( strLicFname);
				for(int i =0;i<aColl.Count;i++)
				{
					string str = aColl[i];
					aSW.WriteLine( GetString( str, !! true) );
				}
				aSW.Close();
			}
			catch( Exception )
			{
			}
		}

		public void UpdateLicenseDataOnExit()
		{
			string strLine = GetLicenseLine();
			// Fields are first-use time, last-update time, days used and key, at indexes 0 to 3; a
			// short or empty line, as returned when the file can't be read, leaves the file
			// untouched.
			string[] aryLine = strLine.Split( LicenseConstants.STR_DELIMITER.ToCharArray() );
			if( LicenseConstants.NUM_PARAMS <= aryLine.Length)
			{
				string prodKey = (string)aryLine.GetValue(3);
				int trialElapsed = Convert.ToInt32( (string)aryLine.GetValue(2));
			
				System.DateTime dateInit = GetParsedTime( (string)aryLine.GetValue(0) );
				System.DateTime dateLastTime = GetParsedTime((string)aryLine.GetValue(1));
				System.DateTime dateNow = System.DateTime.Now;

				// Only whole days count, and Abs makes a clock moved backwards still add time: a
				// last update 3 days ago with 4 days stored gives 7.
				System.TimeSpan timeDiff = dateNow - dateLastTime;
				trialElapsed += (int)System.Math.Abs(timeDiff.Days);

				UpdateLicenseData( dateInit, dateNow, trialElapsed, prodKey);
			}
		}

		/// <summary>
		/// Decodes lines in order and returns the one at the position equal to the product's enum
		/// value, or an empty string when the file is shorter or can't be read.
		/// </summary>
		private string GetLicenseLine()
		{
			try
			{
				string licFname = GetLicenseFName();
				using( StreamReader aStreamReader = new StreamReader( licFname) )
				{
					string			strLine = string.Empty;
					int				icont = 1;
					while ( (strLine=aStreamReader.ReadLine()) != null)
					{
						string strTransformed = GetString( strLine, !! false);
						if( ( LicenseConstants.EnumProductLine)icont == _enumCurrLic)
						{
							return strTransformed;
						}
						icont++;
					}
				}
			}
			catch ( Exception )
			{
			}
			return string.Empty;
		}


		/// <summary>
		/// True when the key field of the line equals this product's built-in key.
		/// </summary>
		private bool LicenseExists(string line)
		{
			string   strProdLicense = GetProductLicense();
			string   strParsedLicense = ParseProductLicense(line);

			return ( strProdLicense == strParsedLicense);
		}


		/// <summary>
		/// Zero both for an empty file and for one that can't be found or read.
		/// </summary>
		public int GetProdFileSize()
		{
			try
			{
				string	licFname = GetLicenseFName();

				FileInfo fileInfo = new FileInfo( licFname );
				return (int)fileInfo.Length;
			}
			catch ( Exception )
			{
			}
			return 0;
		}

		
		/// <summary>
		/// Example: 10 days stored plus 5 days since the last update gives 15, which expires the
		/// trial if the limit is 15 or less. If either stored time is later than now, both times
		/// are reset to now and the key to the dummy key, with the day count kept.
		/// </summary>
		private bool IsValidLicensePeriod(string line)
		{
			string[] aryLine = line.Split( LicenseConstants.STR_DELIMITER.ToCharArray() );
			if ( LicenseConstants.NUM_PARAMS <= aryLine.Length)
			{
				// A stored count already at the limit expires the trial without looking at the
				// dates.
				int trialElapsed = Convert.ToInt32(aryLine[2]);
				if ( LicenseConstants.TRIAL_NUMBER_OF_DAYS <= trialElapsed)
				{
					return false;
				}

				System.DateTime dtNow = System.DateTime.Now;
				System.DateTime dateInit = System.DateTime.Parse( aryLine[0] );
				System.DateTime dateLastModif = System.DateTime.Parse( aryLine[1] );
				System.TimeSpan timeDiff = dtNow.Subtract(dateLastModif);
				if ( LicenseConstants.TRIAL_NUMBER_OF_DAYS <= trialElapsed + timeDiff.Days )
				{
					return false;
				}

				if( ( dateInit>dtNow) ||
					( dateLastModif>dtNow) )
				{
					UpdateLicenseData( dtNow, dtNow, trialElapsed,
										LicenseConstants.DUMMY_LICENSE_KEY);
				}
			}
			return (true);
		}

		private string GetLicenseFName()
		{
			// Falls back to the root of C: only when the system directory string is empty.
			string	licFname = @"C:\" + GetFileName();
			if( 0<System.Environment.SystemDirectory.Length)
				licFname = System.Environment.SystemDirectory+ @"\" + GetFileName();
			return licFname;
		}

		/// <summary>
		/// Returns the template line unchanged unless this is the current product's slot, which
		/// becomes a new record: the creation time twice, zero days used and the dummy key.
		/// </summary>
		private string GetLineOnCreation( string line, bool isCurrProdLic)
		{
			string strLine = line;
			System.DateTime dateNow = System.DateTime.Now;
			string strCreation = string.Format(
					  LicenseConstants.STR_DATETIME_FORMAT
					, dateNow.Month
					, dateNow.Day
					, dateNow.Year
					, dateNow.Hour
					, dateNow.Minute
					, dateNow.Second);
			if( isCurrProdLic)
			{
				strLine = string.Format(
						  LicenseConstants.STR_LINE_FORMAT
						, strCreation
						, strCreation
						, 0
						, LicenseConstants.DUMMY_LICENSE_KEY
						);
			}
			return strLine;
		}

		/// <summary>
		/// Only one product line has a key and a file name here; any other product gets an empty
		/// string from both switches.
		/// </summary>
		private string GetProductLicense()
		{
			string  strProductLicense = string.Empty;
			switch(_enumCurrLic)
			{
				case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
					strProductLicense = LicenseConstants.JEUDETAQUIN_LICENCE_KEY;
						break;
			}
			return strProductLicense;
		}
		private string GetFileName()
		{
			string strLicFileName = string.Empty;
			switch(_enumCurrLic)
			{
				case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
					strLicFileName = LicenseConstants.STR_CAPTURER_LIC_FILE_NAME;
						break;
			}
			return strLicFileName;
		}

		private String ParseProductLicense(string line)
		{
			String strParsedLicense = string.Empty;
			string[] aryLine = line.Split( LicenseConstants.STR_DELIMITER.ToCharArray() );
			if( LicenseConstants.NUM_PARAMS <= aryLine.Length)
			{
				 strParsedLicense = aryLine[3];
			}
			return strParsedLicense;
		}

		/// <summary>
		/// Splits at the date-time delimiter, then reads month, day and year on the left and hour,
		/// minute and second on the right; a missing part or a bad number returns the fixed
		/// fallback value instead.
		/// </summary>
		private System.DateTime GetParsedTime(string line)
		{
			System.DateTime dateTime = new System.DateTime( 1963, 4, 5);
			if( null!=line && 0!=line.Length)
			{
				string strSeparator = LicenseConstants.STR_DELIM_DATETIME;
				int indSeparator = line.IndexOf( strSeparator );
				if( -1!=indSeparator )
				{
					try
					{
						string[] aryLeftSide = line.Substring(0, indSeparator).Split( LicenseConstants.STR_DELIM_DATE.ToCharArray() );
						string[] aryRightSide= line.Substring(indSeparator+strSeparator.Length).Split( LicenseConstants.STR_DELIM_TIME.ToCharArray() );
						System.DateTime dt = new System.DateTime( Convert.ToInt32(aryLeftSide[2])
																, Convert.ToInt32(aryLeftSide[0])
																, Convert.ToInt32(aryLeftSide[1])
																, Convert.ToInt32(aryRightSide[0])
																, Convert.ToInt32(aryRightSide[1])
																, Convert.ToInt32(aryRightSide[2])
																);
						dateTime = dt;
					}
					catch(Exception){}
				}
			}
			return dateTime;
		}

	}
}
