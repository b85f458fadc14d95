/*
 * Holds two banned-word tables, one for chat and one for account and character names, which Load
 * fills through LoadTable. Load must run before the check and filter methods, because they read
 * the static arrays. Each chat word gets a replacement made of asterisks, which ChageChatText
 * substitutes into the message. Name checking first allows only ASCII letters, ASCII digits and
 * precomposed Hangul syllables, and then rejects any name that contains a word from the create
 * table.
 */
using UnityEngine;

public partial class BannedStringManager
{
    private static string mLanguage;
    /// <summary>
    /// One banned entry, holding the word to search for and, for chat entries, the text that
    /// replaces it.
    /// </summary>
    private sealed class cTextData
    {
        public int Index;
        public string Text = string.Empty;
        public string ChangeText = string.Empty;
    }
    private static cTextData[] m_cChat;            // 채팅 Banned String
    private static cTextData[] m_cCreate;        // 계정, 캐릭명 생성시 Banned String

   // Public Method
    public static void Load()
    {
        m_cChat = LoadTable( "banned_string_chat", true );
        m_cCreate = LoadTable( "banned_string_create", false );        
        // Overwrites the chat table's ChangeText values, so it has to run after m_cChat is filled.
        SetChangeText();
    }

    private static void SetChangeText()
    {
        for( int i=0; i<m_cChat.Length; ++i )
        {
            m_cChat[i].ChangeText = string.Empty;
            // Builds one asterisk per character, so a three-character word becomes *** and masking
            // keeps the message length.
            for( int j = 0; j < m_cChat[i].Text.Length; ++j )
            {
                m_cChat[i].ChangeText += "*";
            }
        }
    }

    /// <summary>
    /// An empty name skips both loops and returns true, unlike the string CheckString_ methods,
    /// which reject an empty string.
    /// </summary>
    public static bool CheckCreateAccountName( string cName )
    {
        // 사용할 수 있는  캐릭기본 등록 문자 체크
        for( int i = 0; i < cName.Length; ++i )
        {
            if( CheckString_English( cName[i] ) || CheckString_Number( cName[i] ) || CheckString_Korea( cName[i] ) )
            {
                continue;
            }
            else
            {
                return false;
            }
        }

        // 사용할 수 없는 캐릭 등록 문자 체크
        for( int i = 0; i < m_cCreate.Length; ++i )
        {
            // Contains is an ordinal, case-sensitive substring search, so a banned word anywhere
            // inside the name rejects it.
            if( cName.Contains( m_cCreate[i].Text ) )
            {
                return false;
            }
        }

        return true;
    }

    public static void ChageChatText( ref string cText )
    {
        // Entries are applied in table order, so later words are matched against text that earlier
        // entries have already masked.
        for( int i = 0; i < m_cChat.Length; ++i )
        {
            if( cText.Contains( m_cChat[i].Text ) )
            {
                // Replace swaps every occurrence of the word, not just the first.
                cText = cText.Replace( m_cChat[i].Text, m_cChat[i].ChangeText );
            }
        }
    }

    /// <summary>
    /// Returns true only for a non-empty string in which every character passes the matching char
    /// test.
    /// </summary>
    public static bool CheckString_English( string strData )
    {
        int cLength = strData.Length;

        if( cLength == 0 )
            return false;

        for( int i=0; i<cLength; ++i )
        {
            if( CheckString_English( strData[i] ) )
                continue;
            else
                return false;
        }

        return true;
    }

    public static bool CheckString_Number( string strData )
    {
        int cLength = strData.Length;

        if( cLength == 0 )
            return false;

        for( int i=0; i<cLength; ++i )
        {
            if( CheckString_Number( strData[i] ) )
                continue;
            else
                return false;
        }

        return true;
    }

    public static bool CheckString_Korea( string strData )
    {
        int cLength = strData.Length;

        if( cLength == 0 )
            return false;

        for( int i=0; i<cLength; ++i )
        {
            if( CheckString_Korea( strData[i] ) )
                continue;
            else
                return false;
        }

        return true;
    }

    private static bool CheckString_English( char charData )
    {
        if( charData == 0 )
            return false;

        // 97 to 122 covers a to z and 65 to 90 covers A to Z, so accented or full-width letters
        // fail.
        if( 97 <= charData && 122 >= charData || 65 <= charData && 90 >= charData )
            return true;

        return false;
    }

    private static bool CheckString_Number( char charData )
    {
        if( charData == 0 )
            return false;

        // The range 48 to 57 covers the characters 0 to 9 only.
        if( 48 <= charData && 57 >= charData )
            return true;

        return false;
    }

    private static bool CheckString_Korea( char charData )
    {
        if( charData == 0 )
            return false;

        // The range from 가 to 힣 is the precomposed Hangul syllable block, so standalone jamo such
        // as ㄱ fail.
        char cStart = '가';
        char cEnd = '힣';

        if( cStart <= charData && cEnd >= charData )
            return true;

        return false;
    }
}
