/*
 * Holds license-related values as public static fields: key strings, the fixed text lines of a
 * license file, enums for license state and product, delimiters and the format strings built from
 * them, the trial length and display names. Callers read the fields through the type name.
 */
using Common.License;

namespace Common.License
{
	public class LicenseConstants
	{
		/// <summary>
		/// The private constructor prevents instances, so members are used only through the type
		/// name.
		/// </summary>
		private LicenseConstants()
		{
		}

		#region Static values
		public static string CRYTPO_KEY = "CRYPTO_KEY_PLACEHOLDER";
		public static string JEUDETAQUIN_LICENCE_KEY = "LICENCE_KEY_PLACEHOLDER";
		public static string DUMMY_LICENSE_KEY = "Silly!";

		public static string LIC_FILE_LINE_1 = "Creation Date: ";
		public static string LIC_FILE_LINE_2 = "This is the first line in the license file.";
		public static string LIC_FILE_LINE_3 = "Line reserved for some other data.";
		public static string LIC_FILE_LINE_4 = "Another line reserved for some other data.";
		public static string LIC_FILE_LINE_5 = "This line is reserved for current Jeu de Taquin's license key.";
		public static string LIC_FILE_LINE_6 = "From this line below, the other products key will appear.";
		public static string LIC_FILE_LINE_7 = "Product encrypted key # ...";
		public static string LIC_FILE_LINE_8 = "Line 8 reserved for another key license.";
		public static string LIC_FILE_LINE_9 = "Today's April, 7th, 2004; I worked on the license key!";
		public static string LIC_FILE_LINE_10 = "Last line in the license key file.";

		/// <summary>
		/// The values count up from zero in declared order, so eleNoFile is 0 and eleLicensed is 3.
		/// </summary>
		public enum EnumLicenseExistence {eleNoFile, eleTrial, eleTrialExpired, eleLicensed}
		public enum EnumProductLine {eplJeuDeTaquin = 5}

		public static string STR_CAPTURER_LIC_FILE_NAME = "jtsysa25.nsl";

		public static string STR_DELIMITER = "@";
		public static string STR_DELIM_DATE = "/";
		public static string STR_DELIM_DATETIME = " ";
		public static string STR_DELIM_TIME = ":";

		/// <summary>
		/// Static initializers run in textual order, so STR_DELIMITER must stay above this line.
		/// The result is "{0}@{1}@{2}@{3}@", with a trailing delimiter.
		/// </summary>
		public static string STR_LINE_FORMAT =	"{0}"+STR_DELIMITER+
			"{1}"+STR_DELIMITER+
			"{2}"+STR_DELIMITER+
			"{3}"+STR_DELIMITER;

		/// <summary>
		/// Formatting with 1 through 6 gives "1/2/3 4:5:6".
		/// </summary>
		public static string STR_DATETIME_FORMAT =	"{0}"+STR_DELIM_DATE+
			"{1}"+STR_DELIM_DATE+
			"{2}"+STR_DELIM_DATETIME+
			"{3}"+STR_DELIM_TIME+
			"{4}"+STR_DELIM_TIME+
			"{5}";

		/// <summary>
		/// Matches the four placeholders in STR_LINE_FORMAT.
		/// </summary>
		public static int NUM_PARAMS = 4;

		public static int TRIAL_NUMBER_OF_DAYS = 30;

		public static string URL_LICENSE_PAGE = "http://www.mirizo.com/License.htm";

		public static string TORTAVIO_JEUDETAQUIN = "Tortavio Jeu de Taquin";
		public static string JEUDETAQUIN_SRC_NAME = "Jeu de Taquin";

		#endregion
    }
}
