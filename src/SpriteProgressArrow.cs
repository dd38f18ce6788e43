/*
 * Switches between a near arrow and a far arrow and plays a one-shot effect. PlayEffect loads the
 * effect prefab as a child. Each Update then polls the effect's particle systems and animations.
 * When none of them is playing, the effect is destroyed and the near arrow is shown.
 */
using UnityEngine;


/// <summary>
/// クエスト進行状況を示す矢印 ( SpriteProgressArrow )
/// </summary>
public class SpriteProgressArrow : MonoBehaviour
{
	public GameObject[]				_nullArrow;

	private GameObject				_nullEffect;
	private ParticleSystem[]		_particleEffect;
	private Animation[]				_animationEffect;



	void Start()
	{
	}

	void Update()
	{
		UpdateEffect();
	}


	/// <summary>
	/// SpriteProgressArrowの初期化
	/// </summary>
	public void Initialize( GameObject owner, bool active )
	{
		SetArrowActive( active );
	}

	/// <summary>
	/// 矢印をON/OFFする
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetArrowActive( bool active )
	{
		// Index 0 and index 1 are always set to opposite states, so exactly one of them is shown,
		// and the array needs at least two entries.
		_nullArrow[ 0 ].SetActive( active );		// Near
		_nullArrow[ 1 ].SetActive( !active );		// Far
	}

	/// <summary>
	/// 合流エフェクトを再生する
	/// </summary>
	public void PlayEffect()
	{
		// While an effect still exists, repeated calls do nothing; UpdateEffect clears the field
		// once playback ends.
		if ( _nullEffect == null )
		{
			CommonTag townSpriteTag = gameObject.GetComponent <CommonTag>();

			// A tagNum of 0 picks the first prefab name, and any other value picks the L variant.
			string prefabPath = string.Format( "2D/Prefab/Map/Ver3/Town/{0}", ( townSpriteTag.tagNum == 0 ) ? "SpriteProgressArrowClear01" : "SpriteProgressArrowClear01L" );
			_nullEffect = NGUITools.AddChild( gameObject, (Resources.Load( prefabPath ) as GameObject) );

			_particleEffect = _nullEffect.GetComponentsInChildren<ParticleSystem>();
			_animationEffect = _nullEffect.GetComponentsInChildren<Animation>();
		}
	}

	/// <summary>
	/// 合流エフェクトが再生中かを返す
	/// </summary>
	/// <returns><c>true</c>, if the effect is still playing, <c>false</c> otherwise.</returns>
	public bool IsPlayEffect()
	{
		if ( _particleEffect != null )
		{
			for ( int i = 0; i < _particleEffect.Length; ++i )
			{
				if ( _particleEffect[ i ] != null && _particleEffect[ i ].isPlaying )
				{
					return true;
				}
			}
		}

		if ( _animationEffect != null )
		{
			for ( int i = 0; i < _animationEffect.Length; ++i )
			{
				if ( _animationEffect[ i ] != null && _animationEffect[ i ].isPlaying )
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 表示を更新する ( 再生終了確認 )
	/// </summary>
	public void UpdateEffect()
	{
		if ( _nullEffect != null )
		{
			if ( !IsPlayEffect() )
			{
				NGUITools.Destroy( _nullEffect );
				_nullEffect = null;

				SetArrowActive( true );
			}
		}
	}
}
