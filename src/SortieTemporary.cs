/// <summary>
/// Singleton holding sortie state for later readers: master data from SetMasterData, battle values
/// stored together by SetValues, and a result entry; only result has a public setter.
/// </summary>
public class SortieTemporary : Singleton<SortieTemporary> {

	// マスタデータ
	private SortieInfo _sortieInfo;
	private SortieInfo.ThemeSetting _themeSetting;

	// バトル開始時に保存
	private SortieCharaInfo[] _attendCharaList;
	private int[] _cutinOrderList;

	// 結果演出時に使うもの
	private int _totalParamSum;
	private int _totalDamage;
	private int _chainNum;
	private int _chainBonusDamage;

	public SortieInfo sortieInfo
	{
		get { return _sortieInfo; }
	}
	public SortieInfo.ThemeSetting themeSetting
	{
		get { return _themeSetting; }
	}
	public SortieCharaInfo[] attendCharaList
	{
		get { return _attendCharaList; }
	}
	public int[] cutinOrderList
	{
		get { return _cutinOrderList; }
	}
	public int totalParamSum
	{
		get { return _totalParamSum; }
	}
	public int totalDamage
	{
		get { return _totalDamage; }
	}
	public int chainNum
	{
		get { return _chainNum; }
	}
	public int chainBonusDamage
	{
		get { return _chainBonusDamage; }
	}
	/// <summary>
	/// Unlike the other members, any caller can set this.
	/// </summary>
	public ResponseSortieEntry result { get; set; }

	/// 情報設定
	public void SetMasterData(SortieInfo _sortieInfo, SortieInfo.ThemeSetting _themeSetting)
	{
		// The parameter names shadow the fields, hence this.
		this._sortieInfo = _sortieInfo;
		this._themeSetting = _themeSetting;
	}

	/// 制圧戦の情報(戦闘に出るキャラなど)
	public void SetValues(SortieCharaInfo[] _attendCharaList, int[] _cutinOrderList, int _totalParamSum, int _totalDamage, int _chainNum, int _chainBonusDamage)
	{
		// Stores the arrays by reference, so later changes the caller makes to them show through
		// these properties.
		this._cutinOrderList = _cutinOrderList;
		this._attendCharaList = _attendCharaList;
		this._totalParamSum = _totalParamSum;
		this._totalDamage = _totalDamage;
		this._chainNum = _chainNum;
		this._chainBonusDamage = _chainBonusDamage;
	}
}
