using UnityEngine;

public class DataManager {
	public static int INFINITY = 50000 ;
	public static int MAXPRICE = 100000000 ;
	public static int ENEMY_ORDER_IN_LAYER_INVOKE_COUNT = 100 ;
	public static double PI = 3.14159 ;
	public static float BASECAMERASIZE = 10.0f ;
	public static int MainLevelUpCount = 4 ;
	public static string ButtonAniamtorPath = "Animator/Button" ;
	public static string NormalButtonName = "StartButton" ;

	public static string HEALTH_HPBAR_COLOR = "C1C44CFF" ;
	public static string UNHEALTH_HPBAR_COLOR = "C24C00FF" ;

	public static int TargetFrameRate = 60 ;

	public static float MaxButtleCount = 100 ;
/// <summary> 重力加速度=20 </summary>
	public static float G = 20 ;
/// <summary> 重力加速度縮放比 </summary>
	public static float GScale = 2 ;

	public static float V0 = 0 ;

	/// <summary> 尸體永遠存放時間時間 </summary>
	public static float EnemyDeleteTime = 30 ;
	/// <summary> 低FPS的尸體永遠存放時間時間 </summary>
	public static float EnemyDeleteTimeLowFPs = 5 ;

/// <summary> 等級背景循環個數</summary>
	public static int LevelUpBGTotalCount = 5 ;

/// <summary> 等級背景循環個數</summary>
	public static int StartGameNGTotalLevelCount = 5 ;

	/// <summary>
	/// Set from Application.dataPath when the class is first initialised. ReplayTextPath joins it
	/// with the two constants below, giving &lt;dataPath&gt;/Resources/Framework/Replay.txt.
	/// </summary>
	public static string ReplayTextPathPrefix = Application.dataPath + "/Resources/" ;
	public const string ReplayTextPathMiddlefix = "Framework/Replay" ;
	public const string ReplayTextPathPostfix = ".txt" ;

	public static string ReplayXmlPart = Application.dataPath + "/Resource/Framework/gameVideo_user.xml" ;


	public static string ReplayTextPath {
		get {
			return ReplayTextPathPrefix + ReplayTextPathMiddlefix + ReplayTextPathPostfix ;
		}
	}



	/// <summary>
	/// Builds the path under Application.streamingAssetsPath, reads it as text, and returns the
	/// text without a leading byte order mark.
	/// </summary>
	public static string LoadFile ( string filePath ) {
		string path = Application.streamingAssetsPath + "/" + filePath ;
		WWW www = new WWW ( path ) ;
		// The empty loop never yields, so the current frame stalls until the read finishes.
		while ( ! www.isDone ) { }
		string data = www.text ;
		www.Dispose ( ) ;
		// Re-encodes the text with Encoding.Default to look at its first three bytes. On a match
		// it copies everything after them into a new buffer and decodes that again, so text
		// shorter than three bytes comes back unchanged.
		byte [ ] bytes = System.Text.Encoding.Default.GetBytes ( data ) ;
		if ( bytes.Length >= 3 && bytes [ 0 ] == 239 && bytes [ 1 ] == 187 && bytes [ 2 ] == 191 )//EF BB BF (239,187,191))
		{
			byte [ ] buffer = new byte [ bytes.Length - 3 ] ;
			for ( int i = 0 ;
			i < buffer.Length	;
			i ++ ) {
				buffer [ i ] = bytes [ i + 3 ] ;
			}
			data = System.Text.Encoding.Default.GetString ( buffer ) ;
		}
		return data ;
	}

	/// <summary>
	/// Reads from the same streaming assets location as LoadFile but returns the raw bytes, so any
	/// byte order mark is kept.
	/// </summary>
	public static byte[] LoadByteFile ( string filePath ) 
	{
		string path = Application.streamingAssetsPath + "/" + filePath ;
		byte[] bytes ;
		WWW www = new WWW ( path ) ;
		while ( ! www.isDone ) { }
		bytes = www.bytes ;
		www.Dispose ( ) ;
		return bytes ;
	}

	public static string LoadSelfFile ( string filePath ) {
		string path = Application.persistentDataPath + "/" + filePath ;
		WWW www = new WWW ( "file:///" + path ) ;
		while ( ! www.isDone ) { }
		string data = www.text ;
		www.Dispose ( ) ;
		// Empty text returns at once and skips the re-encode step.
		if ( data == string.Empty ) {
			return string.Empty ;
		}
		byte [ ] bytes = System.Text.Encoding.Default.GetBytes ( data ) ;
		if ( bytes.Length >= 3 && bytes [ 0 ] == 239 && bytes [ 1 ] == 187 && bytes [ 2 ] == 191 )//EF BB BF (239,187,191))
		{
			byte [ ] buffer = new byte [ bytes.Length - 3 ] ;
			for ( int i = 0 ;
			i < buffer.Length	;
			i ++ ) {
				buffer [ i ] = bytes [ i + 3 ] ;
			}
			data = System.Text.Encoding.Default.GetString ( buffer ) ;
		}
		return data ;
	}
}
