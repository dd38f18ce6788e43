// Placeholders until the real SoundManager, AssetBundleManager, NGUIFontColorTag and
// UnityObjectExtensions arrive; each will be replaced by its own file.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	private static readonly BgmPlayer _bgm = new BgmPlayer();
	private static readonly SePlayer _se = new SePlayer();

	public static BgmPlayer GetBgmPlayer()
	{
		return _bgm;
	}

	public static SePlayer GetSePlayer()
	{
		return _se;
	}
}

public class BgmPlayer
{
	public void Play( string name )
	{
	}

	public void FadeOut( float seconds )
	{
	}
}

public class SePlayer
{
	public void PlaySE( string name )
	{
	}
}

public class AssetBundleManager : MonoBehaviour
{
	private static AssetBundleManager _instance;
	private readonly Dictionary<string, UnityEngine.Object> _objects = new Dictionary<string, UnityEngine.Object>();

	public static AssetBundleManager Get()
	{
		if ( _instance == null ) {
			_instance = new GameObject( "AssetBundleManager" ).AddComponent<AssetBundleManager>();
		}
		return _instance;
	}

	public void LoadRequest( Type type, string path, string name )
	{
		_objects[ type.Name + "/" + name ] = Resources.Load( path + "/" + name, type );
	}

	public UnityEngine.Object GetObject( Type type, string name )
	{
		UnityEngine.Object obj;
		return _objects.TryGetValue( type.Name + "/" + name, out obj ) ? obj : null;
	}
}

public static class NGUIFontColorTag
{
	public static readonly string end = "[-]";
	public static readonly string red = "[ff0000]";
	public static readonly string green = "[00ff00]";
	public static readonly string blue = "[0000ff]";
}

public static class UnityObjectExtensions
{
	public static bool IsDestroyedWithAssert( this UnityEngine.Object obj )
	{
		return obj == null;
	}
}
