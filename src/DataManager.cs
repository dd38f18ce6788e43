using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data: what the server sends and the master tables.
/// </summary>
public static class DataManager
{
	public static DataAccessor accessor = new DataAccessor();

	public static daSession session = new daSession();
	public static daClientData clientData = new daClientData();
	public static daUser user = new daUser();
	public static daTower tower = new daTower();
	public static daUzu Uzu = new daUzu();
	public static daMap map = new daMap();
	public static daQuest quest = new daQuest();
	public static daEpisode episode = new daEpisode();
	public static daVarious various = new daVarious();
	public static daRaid raid = new daRaid();
	public static daItem item = new daItem();
	public static daCover cover = new daCover();
	public static daConquest conquest = new daConquest();
	public static daCharaFavorLv charaFavorLv = new daCharaFavorLv();
	public static daVignette vignette = new daVignette();
	public static daBattle battle = new daBattle();
	public static daRune rune = new daRune();
	public static daConfig config = new daConfig();
	public static daStory story = new daStory();
	public static daTips tips = new daTips();
	public static daChara chara = new daChara();
	public static daHome home = new daHome();
	public static daGameInfo gameinfo = new daGameInfo();
	public static daAlchemy alchemy = new daAlchemy();
	public static daAlchemyEvent alchemyEvent = new daAlchemyEvent();

	private static bool _initialize;

	/// <summary>
	/// True once the server has sent the player's data.
	/// </summary>
	public static bool isInitialize()
	{
		return _initialize;
	}

	/// <summary>
	/// The server's clock, in seconds.
	/// </summary>
	public static int getServerTime()
	{
		return (int)session.GetServerTime();
	}

	public static long getServerTimeMsec()
	{
		return session.GetServerTime() * 1000;
	}

	/// <summary>
	/// A server time as the player reads it, to the minute or to the second.
	/// </summary>
	public static string getTimeString( int time, bool seconds )
	{
		return System.DateTimeOffset.FromUnixTimeSeconds( time ).ToLocalTime().ToString( seconds ? "yyyy/MM/dd HH:mm:ss" : "yyyy/MM/dd HH:mm" );
	}

	public static void SetInitialize()
	{
		_initialize = true;
	}

	/// <summary>
	/// Drops everything the server sent; the master tables stay.
	/// </summary>
	public static void ClearAll()
	{
		_initialize = false;
		session = new daSession();
		clientData = new daClientData();
		user = new daUser();
		tower = new daTower();
		Uzu = new daUzu();
		map = new daMap();
		quest = new daQuest();
		episode = new daEpisode();
		various = new daVarious();
		raid = new daRaid();
		item = new daItem();
		cover = new daCover();
		conquest = new daConquest();
		charaFavorLv = new daCharaFavorLv();
		vignette = new daVignette();
		battle = new daBattle();
		rune = new daRune();
		config = new daConfig();
		gameinfo = new daGameInfo();
		alchemy = new daAlchemy();
		alchemyEvent = new daAlchemyEvent();
	}

	/// <summary>
	/// Drops the progress of a play: the battle and the client's marks.
	/// </summary>
	public static void ClearProgress()
	{
		battle = new daBattle();
		clientData.Clear();
	}

	public static void loadStoryData( TextAsset text )
	{
		story.storyList = new List<string>( text.text.Split( new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries ) );
	}

	public static void loadTipsData( TextAsset text )
	{
		tips.tipsList = new List<string>( text.text.Split( new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries ) );
	}
}
