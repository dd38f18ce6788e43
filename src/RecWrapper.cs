/*
 * Offers a recording and posting interface in which every instance member is empty or returns a
 * constant. IsSupported, isPause and isRecording report false, hasExID reports true, and
 * createMetaData returns an empty string, so callers see recording as unavailable. The only member
 * with real work is the static ConvertEncoding helper.
 */
using UnityEngine;
using System;

public class RecWrapper
{
	/// <summary>
	/// MAX comes last, with value 2, which equals the number of members before it.
	/// </summary>
	public enum RecordType
	{
		Battle,
		BlackSmith,
		MAX,
	}
	public RecWrapper()
	{
	}

	public bool IsSupported()
	{
		return false;
	}

	public void StartRecoding( bool commentary, int frame )
	{
	}

	public void StopRecoding()
	{
	}
	
	public void StopRecoding(string gameObject, string callback)
	{
	}
	
	public bool isPause()
	{
		return false;
	}
	
	public void Pause()
	{
	}

	public void ResumeRecording()
	{
	}

	public void DismissingPost(string name)
	{
	}
	
	public void PresentLobiPost( RecordType type = RecordType.Battle )
	{
	}
	
	public void PresentLobiPlay( string userExid, string category, bool letsplay, string metaJson )
	{
	}
	
	public void PresentLobiPlay()
	{
	}
	
	public void PresentReference( TowerSelectedInfo towerSelectedInfo )
	{
	}

	public void PresentReference( UzuSelectedInfo uzuSelectedInfo )
	{
	}

	public void PresentReference( TotalWarTargetInfo totalWarTargetInfo )
	{
	}

	public void PresentReference( RaidInfo raidInfo )
	{
	}

	public void PresentReference( QuestDigest questDigest )
	{
	}
	
	public void PresentReference(string questName)
	{
	}
	
	public bool isRecording()
	{
		return false;
	}
	
	
	
	private string createMetaData(string[] memberName, QuestDigest quest, int continueCnt, bool isUseItem, bool isGiveUp)
	{
		return string.Empty;
	}
	
	public bool hasExID()
	{
		return true;
	}
	
	public void BindLobi ()
	{
	}
	
	public void CheckBindLobi()
	{
	}

	/// <summary>
	/// The text first passes through ASCII, so a non-ASCII character in src becomes '?' before
	/// conversion; "abc" converted to UTF-8 comes back as "abc".
	/// </summary>
	public static string ConvertEncoding(string src, System.Text.Encoding destEnc)
	{	//文字コードの変更(ASCII to UTF-8など).
		byte[] srcData = System.Text.Encoding.ASCII.GetBytes(src);  //文字をASCIIコードに変換する.
		byte[] destData = System.Text.Encoding.Convert(System.Text.Encoding.ASCII, destEnc, srcData);  //文字コードを変換する.
		string destText = destEnc.GetString(destData);  //バイト列を文字列に変換する.
		return destText;  //結果を戻り値で戻す.
	}
}
