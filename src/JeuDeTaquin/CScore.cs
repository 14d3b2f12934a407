using System;
using Microsoft.Win32;

namespace JeuDeTaquin
{
    /// <summary>
    /// Summary description for CScore.
    /// </summary>
    public class CScore
    {
        private int          m_iLevel  = 0;
        private int          m_iMaxScores = 0;
        /// <summary>
        /// Always MaxScoresAllowed long; only the first m_iMaxScores slots are used. Slots are kept
        /// ascending by score, and a score of 0 marks an empty slot.
        /// </summary>
        private ScoreItem[]  m_asi;

        public struct ScoreItem
        {
            public String strName;
            public int   iScore;
            public int   iTimeStamp;
            public bool  bImported;

            public void  Copy( ScoreItem si )
            {
                strName = si.strName;
                iScore = si.iScore;
                iTimeStamp = si.iTimeStamp;
                bImported = si.bImported;
            }
        }

        public CScore()
        {
            InitScoreItemArray();
        }

        /// <summary>
        /// iMaxScores must not exceed MaxScoresAllowed. Each value name is the slot index, and a
        /// missing value leaves its slot empty. A value shorter than 18 characters returns false,
        /// keeping the slots already read.
        /// </summary>
        public bool Load(int iLevel, int iMaxScores)
        {
            m_iLevel  = iLevel;
            m_iMaxScores = iMaxScores;
            InitScoreItemArray();

            // gets scores from registry "SOftware\Tortavio Software\Jeu de Taquin\Score\Level
            //  asi[MaxNumberOfScores], where Level would be 5 or 10 or 15
            String  strScorePath = String.Format( "Software\\Tortavio Software\\Jeu de Taquin\\Score\\{0}"
                    , m_iLevel );
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(strScorePath);
            if (null == reg )
            {
                InitScoreItemArray();
                return false;
            }
            for(int i = 0; i < m_iMaxScores; i++)
            {
                String valName = String.Format( "{0}", i );
                String strValue = "";
                try
                {
                    strValue = (String)reg.GetValue( valName );
                }
                catch
                {
                    reg.Close();
                    return false;
                }

                if( null != strValue )
                {
                    if( 18 > strValue.Length )
                    {
                        reg.Close();
                        return false;
                    }

                    // format is
                    // 0x: if entry is 0, it was not imported, 1 if it was imported (must be no gaps in 
                    //                             scores, if one time score has imported 1, then all the
                    //                             previous ones should have had it too)
                    // xx123456: time stamp                   - 9 digits  
                    // xx987654: score - in number of moves   - 8 digits
                    // xxx: the name
                    // total of 18 characters before the name
                    m_asi[i].bImported = (strValue.Substring(0,1)!="0");
                    // Columns are char 0 flag, chars 1-9 time stamp, chars 10-17 score, the rest
                    // name. Convert.ToInt32 accepts the padding spaces Save writes.
                    m_asi[i].iTimeStamp = System.Convert.ToInt32( strValue.Substring(1,9) );
                    m_asi[i].iScore = System.Convert.ToInt32( strValue.Substring(10,8) );
                    m_asi[i].strName = strValue.Substring(18);
                }
            }
            reg.Close();
            return true;
        }

        public bool	Save()
        {
            // Writes to registry "SOftware\Tortavio Software\Jeu de Taquin\Score\Level
            //  asi[MaxNumberOfScores], where Level would be 5 or 10 or 15
            String  strScorePath = String.Format( "Software\\Tortavio Software\\Jeu de Taquin\\Score\\{0}"
                                                , m_iLevel );

            RegistryKey reg = Registry.CurrentUser.OpenSubKey( strScorePath, true );
            if ( null == reg )
            {
                reg = Registry.CurrentUser.CreateSubKey(strScorePath);
                if ( null == reg )
                    return false;
            }


            int i;
            // Stops at the first empty slot, so registry values past it are left as they were.
            // That is why DeleteScore clears the key first.
            for(i = 0; i < m_iMaxScores && 0 < m_asi[i].iScore; i++)
            {
                // format is
                // 0x: if entry is 0, it was not imported, 1 if it was imported (must be no gaps in 
                //             scores, if one time score has imported 1, then all the
                //             previous ones should have had it too)
                // xx123456: time stamp                   - 9 digits, the last ones of a longer one
                // xx987654: score - in number of moves   - 8 digits
                // xxx: the name
                String strValue = String.Format("{0}{1,9}{2,8}{3}",
                                                m_asi[i].bImported ? 1 : 0, 
                                                m_asi[i].iTimeStamp % 1000000000,
                                                m_asi[i].iScore, 
                                                m_asi[i].strName );
            
                String valName = String.Format( "{0}", i );
                try
                {
                    reg.SetValue(valName, strValue);
                }
                catch
                {
                    reg.Close();
                    return false;
                }
            }
            reg.Close();
            return true;
        }

        public bool Clear()
        {
            String  strScorePath = "Software\\Tortavio Software\\Jeu de Taquin\\Score";
            String  strKeyName = String.Format( "{0}", m_iLevel );

            RegistryKey reg = Registry.CurrentUser.OpenSubKey( strScorePath, true );
            if ( null == reg )
                return false;
            
            // DeleteSubKeyTree throws when the level subkey does not exist.
            reg.DeleteSubKeyTree( strKeyName );
            
            reg.Close();
            return true;
        }

        /// <summary>
        /// Copies every slot except iIndex, moving later ones up one place, so the last slot
        /// becomes an empty default.
        /// </summary>
        public void DeleteScore(int iIndex)
        {
            int i = 0, iSrc = 0;

            // Line that needs deletion
            ScoreItem[] aTempSi = new ScoreItem[(int)COptions.MaxScore.MaxScoresAllowed];
            for( i = 0; i < (int)COptions.MaxScore.MaxScoresAllowed; i++ )
            {
                if( iIndex != i )
                {
                    aTempSi[iSrc] = m_asi[i];
                    iSrc++;
                }
            }

            // Remove the stored scores of the level
            this.Clear();
            for( i = 0; i < (int)COptions.MaxScore.MaxScoresAllowed; i++ )
            {
                m_asi[i] = aTempSi[i];
            }
            
            // Save
            this.Save();
            return;
        }
        
        /// <summary>
        /// Returns the first slot holding a larger score or an empty one, so a tie goes after the
        /// existing equal scores. m_iMaxScores means the score would not make the list.
        /// </summary>
        public int GetScoreIndex(int iScore)
        {
            for(int i=0;i<m_iMaxScores;i++)
            {
                if(iScore<m_asi[i].iScore || (0 == m_asi[i].iScore))
                {
                    return(i);
                }
            }
            return(m_iMaxScores);
        }

        public bool AddScore(int iScore, String strName)
        {
            // Set Item
            System.DateTime  dateTimeNow = System.DateTime.Now;
            // Each unit of Year-2000 adds 53,568,000, so the int overflows once Year-2000 passes
            // 40. Save keeps only the last 9 digits.
            int iTimeStamp = (((((dateTimeNow.Year-2000)*100+dateTimeNow.Month)*12+dateTimeNow.Day)*31+dateTimeNow.Hour)*24+dateTimeNow.Minute)*60+dateTimeNow.Second;
            
            if( false == this.InsertScore( iScore, strName, iTimeStamp, false) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Equal scores always sit before the insertion point, so every existing score and stamp
        /// pair is checked for a duplicate first. A full list drops its last entry. Returns false
        /// on a duplicate or when no slot beats the score.
        /// </summary>
        public bool InsertScore(int iScore, String strName, int iTimeStamp , bool bImported )
        {
            for(int i=0; i<m_iMaxScores; i++)
            {
                if( iScore == m_asi[i].iScore && iTimeStamp == m_asi[i].iTimeStamp )
                {
                    return false;
                }
            
                if(iScore<m_asi[i].iScore || (0 == m_asi[i].iScore) )
                {
                    // Shift data
                    for(int j=(m_iMaxScores-1);j>i;j--)
                    {
                        m_asi[j] = m_asi[j-1];
                    }

                    // Set info
		            m_asi[i].iScore = iScore;
		            m_asi[i].iTimeStamp = iTimeStamp;
		            m_asi[i].bImported = bImported;
		            m_asi[i].strName = strName;

                    return true;
                }
            }
            return false;
        }

        public ScoreItem GetScore(int iIndex)
        {
            return m_asi[iIndex];
        }
        
        public void SetScore(int iIndex, ScoreItem si)
        {
            m_asi[iIndex] = si;
        }

        private void InitScoreItemArray()
        {
            m_asi = new ScoreItem[(int)COptions.MaxScore.MaxScoresAllowed];
            for(int i = 0; i<(int)COptions.MaxScore.MaxScoresAllowed; i++)
            {
                m_asi[i].iScore = 0;
                m_asi[i].iTimeStamp = 0;
                m_asi[i].bImported = false;
                m_asi[i].strName = "";
            }
        }
    }
}
