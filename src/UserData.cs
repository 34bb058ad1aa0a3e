/*
 * Holds player progress in static fields backed by PlayerPrefs. Init must run first: it clears
 * gold listeners, loads the saved score, layer and gold, and sets the language. Each setter writes
 * through to PlayerPrefs at once, and gold changes also raise GoldChange. The other keys are plain
 * flags or strings, read and written on demand.
 */
using UnityEngine;

public static class UserData  {
    public static int maxScore;

    public static int maxLayer;

    /// <summary>
    /// Starting gold while no "Glod" key is saved.
    /// </summary>
    public static int glod = 100;

    public static event Callback GoldChange;

    public static void Init() {
        // Clears every GoldChange subscriber, so listeners must subscribe after Init.
        UserData.GoldChange = null;
        if ( PlayerPrefs.HasKey ( "maxScore" ) ) {
            maxScore = PlayerPrefs.GetInt ( "maxScore" );
        }
        if ( PlayerPrefs.HasKey ( "maxLayer" ) ) {
            maxLayer = PlayerPrefs.GetInt ( "maxLayer" );
        }
        if ( PlayerPrefs.HasKey ( "Glod" ) ) {
            glod = PlayerPrefs.GetInt ( "Glod" );
        }

        Debug.Log ( "GetLang()=" + GetLang () );
        // With no saved language (-1), a Japanese system language picks jp and any other picks en;
        // a saved value is cast back to LangType. The result is saved either way, so later
        // launches take the saved branch.
        if ( GetLang () == -1 ) {
            if ( Application.systemLanguage == SystemLanguage.Japanese ) {
                Global.langType = LangType.jp;
            } else {
                Global.langType = LangType.en;
            }
        } else {
            Global.langType = ( LangType )GetLang ();
        }
        SaveLang ( ( int )Global.langType );
    }

    //存储语言
    public static void SaveLang( int value ) {
        Debug.Log ( "SaveLang() " + value );
        PlayerPrefs.SetInt ( "Language", value );
    }

    public static int GetLang() {
        if ( PlayerPrefs.HasKey ( "Language" ) ) {
            return PlayerPrefs.GetInt ( "Language" );
        }
        return -1;
    }

    public static void SaveGuide( int value ) {
        Debug.Log ( "SaveGuide() " + value );
        PlayerPrefs.SetInt ( "Guide", value );
    }

    public static int GetGuide() {
        // The first read with no key stores 1 and returns it.
        if ( PlayerPrefs.HasKey ( "Guide" ) ) {
            return PlayerPrefs.GetInt ( "Guide" );
        }
        SaveGuide(1);
        return 1;
    }

    public static void consumeGlod( int count ) {
        Debug.Log ( "consumeGlod() " + count );
        glod -= count;
        PlayerPrefs.SetInt ( "Glod", glod );
        // Gold is stored before listeners run, so they see the new value.
        if ( UserData.GoldChange != null ) {
            UserData.GoldChange ();
        }
    }

    public static void AddGlod( int count ) {
        Debug.Log ( "AddGlod() " + count );
        glod += count;
        PlayerPrefs.SetInt ( "Glod", glod );
        if ( UserData.GoldChange != null ) {
            UserData.GoldChange ();
        }
    }

    public static void SetScore(int value) {
        // Stores value even when it is lower than the current best; no comparison is made here,
        // nor in SetLayer.
        maxScore = value;
        PlayerPrefs.SetInt ( "maxScore", value );
    }

    public static void SetLayer( int value ) {
        maxLayer = value;
        PlayerPrefs.SetInt ( "maxLayer", value );
    }

    //游戏初始化
    public static bool GetIsFirst() {
        // True until SaveIsFirst has stored the key.
        return !PlayerPrefs.HasKey ( "IsFirst" );
    }

    //保存游戏已经不是第一次启动
    public static void SaveIsFirst() {
        PlayerPrefs.SetInt ( "IsFirst", 1 );
    }

    //游戏评分
    public static bool GetIsNeverFeedback() {
        // True once SaveIsFeedback has stored the "Feedback" key, false before that.
        return PlayerPrefs.HasKey ( "Feedback" );
    }

    public static void SaveIsFeedback() {
        PlayerPrefs.SetInt ( "Feedback", 1 );
    }

    //存储成就版本
    public static int GetAchievementVersion() {
        // -1 means no version has been saved.
        if ( PlayerPrefs.HasKey ( "AchievementVersion" ) ) {
            return PlayerPrefs.GetInt ( "AchievementVersion" );
        } else {
            return -1;
        }
    }

    public static void SaveAchievementVersion( int version ) {
        PlayerPrefs.SetInt ( "AchievementVersion", version );
    }

    public static void SaveAchievementData( string str ) {
        PlayerPrefs.SetString ( "AchievementData", str );
    }

    public static string GetAchievementData() {
        return PlayerPrefs.GetString ( "AchievementData" );
    }

    public static void SaveGetedItemsData( string str ) {
        PlayerPrefs.SetString ( "GetedItems", str );
    }

    public static string GetGetedItems() {
        return PlayerPrefs.GetString ( "GetedItems" );
    }

    public static void SaveNowBuyId( string str ) {
        PlayerPrefs.SetString ( "NowBuyId", str );
    }

    public static string GetNowBuyId() {
        return PlayerPrefs.GetString ( "NowBuyId" );
    }
}
