/*
 * Keeps one static drama description for the drama sequence to read through GetDramaInfo.
 */
using UnityEngine;

/// <summary>
/// The drama screen's statics; the screen is not in this source.
/// </summary>
public class SeqEvent : MonoBehaviour
{
	private static DramaInfo _dramaInfo;

	public static DramaInfo GetDramaInfo()
	{
		return _dramaInfo;
	}

	public static void SetDramaInfo( int dramaID, int chapter, bool isBattleAfter, daDrama dramaData )
	{
		SetDramaInfo( dramaID, chapter, isBattleAfter, dramaData, null );
	}

	public static void SetDramaInfo( int dramaID, int chapter, bool isBattleAfter, daDrama dramaData, string nextSequence )
	{
		// Each call replaces the whole record, so the shorter overload always leaves nextSequence
		// null and never carries over an earlier value.
		_dramaInfo = new DramaInfo();
		_dramaInfo.chapter = chapter;
		_dramaInfo.isBattleAfter = isBattleAfter;
		_dramaInfo.dramaData = dramaData;
		_dramaInfo.nextSequence = nextSequence;
	}
}
