/// <summary>
/// Contract for a shop panel covering web view display and reload, touch filtering, the access bar,
/// player data refresh and handling a missing shop.
/// </summary>
public interface IEventShopPanel
{
	GameObjectBinder Binder { get; }

	void ShowWebView(bool show, bool reload = false);

	void SendCommonAccessBarActive(bool active);

	void SetTouchFilter(bool active);

	void UpdatePlayerData();

	void OnShopDoesNotExist();
}
