using UnityEngine;

/// <summary>
/// The world map: its areas, the event banner, the present box and the event's opening drama. A tap
/// becomes the state the map sequence reads.
/// </summary>
public class PanelHome : MonoBehaviour
{
	public enum HomeState
	{
		SelectArea,
		SelectBanner,
		SelectPresent,
		CoverOpeningDrama,
		Update,
	}

	[SerializeField] private GameObject _areaList = null;
	[SerializeField] private UILabel _banner = null;
	[SerializeField] private GameObject _coverDrama = null;

	private HomeState _state = HomeState.Update;
	private int _selectedArea = -1;

	public void Initialize()
	{
		foreach ( daAreaInfo area in DataManager.map.getAreas() ) {
			if ( IsOpen( area ) ) {
				UILabel label = NGUITools.AddChild<UILabel>( _areaList );
				label.name = "Area" + area.areaId;
				label.text = area.name;
			}
		}
		// The banner and the opening drama belong to the running event.
		bool cover = DataManager.gameinfo.cover.area_id > 0;
		_banner.text = DataManager.gameinfo.cover.name;
		_banner.cachedGameObject.SetActive( cover );
		_coverDrama.SetActive( cover );
	}

	public HomeState GetState()
	{
		return _state;
	}

	public int GetSelectedArea()
	{
		return _selectedArea;
	}

	public void DestroyWorldMap()
	{
		NGUITools.Destroy( gameObject );
	}

	private void OnSelectArea( int areaId )
	{
		daAreaInfo area = DataManager.map.getAreaInfo( areaId );
		if ( _state == HomeState.Update && area != null && IsOpen( area ) ) {
			_selectedArea = areaId;
			_state = HomeState.SelectArea;
		}
	}

	// An area opens once its chapter is released and the player has its level, as the map's notices say.
	private static bool IsOpen( daAreaInfo area )
	{
		return area.enable && area.open >= 0 && area.open <= DataManager.getServerTime() && area.rank <= DataManager.user.player.lv;
	}

	// The banner leads to the event's area, or to its town.
	private void OnSelectBanner()
	{
		if ( _state == HomeState.Update && _banner.cachedGameObject.activeSelf ) {
			SeqMap._currentAreaID = DataManager.gameinfo.cover.area_id;
			SeqMap._currentTownID = DataManager.gameinfo.cover.town_id;
			_state = HomeState.SelectBanner;
		}
	}

	private void OnSelectPresent()
	{
		if ( _state == HomeState.Update ) {
			_state = HomeState.SelectPresent;
		}
	}

	private void OnSelectCoverDrama()
	{
		if ( _state == HomeState.Update && _coverDrama.activeSelf ) {
			_state = HomeState.CoverOpeningDrama;
		}
	}
}
