using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The alchemy top: the alchemist, the slots of the chosen materials and the button that runs the
/// alchemy. The materials are the ones chosen in the owner's AlchemySelectWeapon.
/// </summary>
public class PanelAlchemyTop : MonoBehaviour
{
	private const string CharaBundleName = "Bundle/Alchemy";
	private const string CharaTextureName = "AlchemyChara";

	[SerializeField] private GameObject _character = null;
	[SerializeField] private GameObject _usable = null;
	[SerializeField] private GameObject _materials = null;
	[SerializeField] private GameObject _result = null;
	[SerializeField] private GameObject _webView = null;
	[SerializeField] private GameObject _recipeDialog = null;
	[SerializeField] private UILabel _money = null;

	private GameObject _owner;
	private PanelCommonEdge _edge;
	private AlchemySelectWeapon _selectWeapon;
	private AlchemyEventData _eventData;

	/// <summary>
	/// The gold the alchemy costs.
	/// </summary>
	public int NeedMoney
	{
		get { return DataManager.alchemy.need_money; }
	}

	private void Awake()
	{
		_character.SetActive( false );
		_webView.SetActive( false );
		_recipeDialog.SetActive( false );
	}

	private void Start()
	{
		AssetBundleManager.Get().LoadRequest( typeof( Texture2D ), CharaBundleName, CharaTextureName );
	}

	public bool IsAssetBundleReady()
	{
		return AssetBundleManager.Get().GetObject( typeof( Texture2D ), CharaTextureName ) != null;
	}

	public void Initialize( GameObject owner, PanelCommonEdge edge, PartyManager partyManager, CardResourceManager resourceManager, Texture2D background )
	{
		_owner = owner;
		_edge = edge;
		_selectWeapon = owner.GetComponentInChildren<AlchemySelectWeapon>( true );
	}

	public void SetEventData( AlchemyEventData data )
	{
		_eventData = data;
	}

	/// <summary>
	/// The event the alchemy runs in; 0 outside events.
	/// </summary>
	public int GetEventId()
	{
		return _eventData != null ? _eventData.event_id : 0;
	}

	public void SetUsableActive( bool active )
	{
		_usable.SetActive( active );
	}

	/// <summary>
	/// Starts the top; the alchemist comes in when charaEnter is set.
	/// </summary>
	public void StartExec( bool charaEnter )
	{
		_character.SetActive( charaEnter );
	}

	/// <summary>
	/// Keeps the alchemist standing, without coming in again.
	/// </summary>
	public void StayCharacter()
	{
		_character.SetActive( true );
	}

	public void ResetAlchemyPanelDisplay( bool clearResult )
	{
		if ( clearResult ) {
			_result.SetActive( false );
		}
	}

	public void BringIn()
	{
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.Close, true );
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.Back, false );
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.Sort, false );
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.SwitchState, false );
		_owner.SendMessage( "DoneTweenCharaList" );
	}

	/// <summary>
	/// Puts a card in a slot for each chosen material card.
	/// </summary>
	public void SetCardTexture()
	{
		foreach ( Transform child in _materials.transform ) {
			Destroy( child.gameObject );
		}
		int slot = 0;
		foreach ( PanelArcanaBox.SelectedArcana arcana in GetSelectedArcana() ) {
			for ( int i = 0; i < arcana.selectedNum; ++i ) {
				GameObject go = new GameObject( "Material" + slot++ );
				go.transform.SetParent( _materials.transform, false );
				go.AddComponent<ArcanaItem>().Initialize( gameObject, arcana.arcana, 1 );
			}
		}
		daPlayer player = DataManager.user.player;
		_money.text = "消費金幣：" + NeedMoney.ToString( "#,0" ) + "G　所持：" + player.gold.ToString( "#,0" ) + "G　卡片：" + player.card.Length + "張";
	}

	private List<PanelArcanaBox.SelectedArcana> GetSelectedArcana()
	{
		return _selectWeapon != null ? _selectWeapon.GetSelectedArcana() : new List<PanelArcanaBox.SelectedArcana>();
	}

	/// <summary>
	/// The material slots lead to the weapon selection.
	/// </summary>
	private void OnClickMaterial()
	{
		_owner.SendMessage( "ChangeToSelectWeapon" );
	}

	private void OnClickArcana( ArcanaItem item )
	{
		OnClickMaterial();
	}

	private void ShowCardInfo( ArcanaItem item )
	{
		_owner.SendMessage( "ShowCardInfo", item );
	}

	/// <summary>
	/// The alchemy button: with every material chosen, asks the owner to confirm.
	/// </summary>
	private void OnClickExec()
	{
		List<PanelArcanaBox.SelectedArcana> selected = GetSelectedArcana();
		int total = 0;
		foreach ( PanelArcanaBox.SelectedArcana arcana in selected ) {
			total += arcana.selectedNum;
		}
		if ( total == AlchemySelectWeapon.MaterialNum ) {
			_owner.SendMessage( "ConfirmAlchemy", selected );
		}
	}

	public bool IsWebOpen()
	{
		return _webView.activeSelf;
	}

	private void OnClickWeb()
	{
		_webView.SetActive( true );
	}

	private void OnClickWebClose()
	{
		_webView.SetActive( false );
	}

	public bool IsRecipeDialogOpen()
	{
		return _recipeDialog.activeSelf;
	}

	private void OnClickRecipe()
	{
		_recipeDialog.SetActive( true );
	}

	private void OnClickRecipeClose()
	{
		_recipeDialog.SetActive( false );
	}
}
