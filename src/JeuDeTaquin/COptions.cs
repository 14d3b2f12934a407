/*
 * Holds the game's user preferences (level, tile color and image, background color, player name,
 * number of scores) and persists them under a current-user registry key. The constructor calls
 * Load, which resets the fields to built-in defaults and then overlays any stored values. Setters
 * only change memory. SaveGameSettings writes the level, name and score count, and SaveColors
 * writes the color and image values; each creates the key if needed.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace JeuDeTaquin
{
    /// <summary>
    /// Summary description for COptions.
    /// </summary>
    public class COptions
    {
        /// <summary>
        /// These values are what gets stored in the registry, so Easy is saved as 5; Unknown falls
        /// outside the range Load accepts.
        /// </summary>
        public enum Level { Unknown = -1, Easy = 5, Moderate = 10, Hard = 15 };
        public const int m_ciMaxNameLength = 40;

        private Level   m_eLevel = Level.Easy;
        private Color   m_colorTile = Color.Cornsilk;
        private String  m_strTileImageFile;
        private Color   m_colorBkgrnd = Color.SkyBlue;
        private String  m_strPlayerName = "Player";
        private int     m_iMaxScores;
        public static String strOptionsRegKey = "Software\\Tortavio Software\\Jeu De Taquin\\Options";

        /// <summary>
        /// Exposes the name-length constant as an enum member.
        /// </summary>
        public enum MaxNameLength { MaxNameLen = m_ciMaxNameLength }
        /// <summary>
        /// MaxScoresAllowed also sizes the score arrays in CScore, which always hold 40 entries
        /// however many are shown.
        /// </summary>
        public enum MaxScore { MaxScoresSuggested = 8, MaxScoresAllowed = 40 };


        public COptions()
        {
            Load();
        }


        public bool Load()
        {
            // Defaults apply first, so a missing key leaves the built-in values and returns false.
            Init();

            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strOptionsRegKey);
            if (null == regKey) 
            {
                return false;
            }

            try
            {
                // These fallbacks apply only when the key exists but a value is missing, and they
                // differ from Init: a missing Level becomes Moderate and a missing tile color
                // becomes Aqua.
                m_eLevel = (Level)regKey.GetValue("Level", (int)Level.Moderate);
                m_colorTile = System.Drawing.Color.FromArgb(
                                    (int)regKey.GetValue("ColorTile", Color.Aqua.ToArgb()));

                m_strTileImageFile = (String)regKey.GetValue("ImageTile", "");

                m_colorBkgrnd = System.Drawing.Color.FromArgb(
                                    (int)regKey.GetValue("ColorBkgrnd", Color.SkyBlue.ToArgb()));

                m_strPlayerName = (String)regKey.GetValue("PName", "Player");
                m_iMaxScores = (int)regKey.GetValue("MaxScores", (int)MaxScore.MaxScoresSuggested);
            }
            catch
            {
                // A value of the wrong type makes a cast throw; fields read before it keep their
                // new values, and the rest keep Init's defaults.
                return false;
            }
            finally
            {
                // finally closes the key on both the normal and the failure path.
                regKey.Close();
            }

            // Only 5 to 15 pass; a stored 7 is kept in m_eLevel, but Load still reports false.
            if (Level.Easy > m_eLevel || m_eLevel > Level.Hard)
                return false;

            return true;
        }


        public bool   SaveGameSettings()
        {
            // Saves into "SOftware\Tortavio Software\Jeu de Taquin\Options"
            //  current level, player's name
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strOptionsRegKey, true);
            if (null == regKey) 
            {
                // CreateSubKey builds any missing parent keys; a null result means the key could
                // not be created.
                regKey = Registry.CurrentUser.CreateSubKey(strOptionsRegKey);
                if (null == regKey)
                    return false;
            }
        
            try
            {
                regKey.SetValue("Level", (int)m_eLevel);
                regKey.SetValue("PName", m_strPlayerName);
                regKey.SetValue("MaxScores", m_iMaxScores);
            }
            catch
            {
                return false;
            }
            finally
            {
                regKey.Close();
            }

            return true;
        }


        public bool   SaveColors()
        {
            // Saves into "SOftware\Tortavio Software\Jeu de Taquin\Options"
            //  color of tiles, tile image, background color
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strOptionsRegKey, true);
            if (null == regKey) 
            {
                regKey = Registry.CurrentUser.CreateSubKey(strOptionsRegKey);
                if (null == regKey)
                    return false;
            }
        
            try
            {
                regKey.SetValue("ColorTile", m_colorTile.ToArgb());
                // Null is stored as an empty string, which Load then reads back as the image path.
                regKey.SetValue("ImageTile", null == m_strTileImageFile ? "" : m_strTileImageFile);
                regKey.SetValue("ColorBkgrnd", m_colorBkgrnd.ToArgb());
            }
            catch
            {
                return false;
            }
            finally
            {
                regKey.Close();
            }

            return true;
        }


        // Gets
        public Level   GetLevel()
        {
            return m_eLevel;
        }

        public Color   GetColorTiles()
        {
            return m_colorTile;
        }

        public String  GetImageTileFile()
        {
            return m_strTileImageFile;
        }
        
        public Color   GetColorBkgrnd()
        {
            return m_colorBkgrnd;
        }

        public String  GetPlayerName()
        {
            return m_strPlayerName;
        }
        
        public int GetMaxScores()
        {
            return m_iMaxScores;
        }

        // Sets
        public void    SetLevel(Level eLevel)
        {
            m_eLevel = eLevel;
        }

        public void    SetColorTile(Color color)
        {
            m_colorTile = color;
        }

        public void    SetImageTileFile(String strImageFileName)
        {
            m_strTileImageFile = strImageFileName;
        }

        public void    SetColorBkgrnd(Color color)
        {
            m_colorBkgrnd = color;
        }

        public void    SetPlayerName(String strPName)
        {
            m_strPlayerName = strPName;
        }
        
        public void SetMaxScores(int iMaxScores)
        {
            m_iMaxScores = iMaxScores;
        }


        // Local functions
        private void Init()
        {
          // Init leaves the tile image path alone, so a reload without a stored key keeps the
          // previous path.
          m_eLevel = Level.Easy;
          m_colorTile = Color.Cornsilk;
          m_colorBkgrnd = Color.SkyBlue;
          m_strPlayerName = "Player";
          m_iMaxScores = (int)MaxScore.MaxScoresSuggested;
        }
    }
}
