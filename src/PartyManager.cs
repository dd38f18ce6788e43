/*
 * Keeps each card list's sort and filter settings in PlayerPrefs and mirrors them in per-list
 * arrays indexed by the ListType value, such as _cardSortType, _cardFilterIdxList and
 * _cardFilterCategories. Keys start with PlayerPrefsFilterNameBase and the list type's name, plus
 * a suffix for each setting. Voice-actor and illustrator filters are saved as encoded names and
 * mapped back to positions in name lists rebuilt from the main party's member list. Homeland, bond
 * and ability filters are saved as names and turned back into master-data IDs on load. The file
 * also checks limited-time battle homeland conditions and decides whether the supporter feature is
 * open.
 */
using System;
using System.Linq;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Asset = MasterDataTable.Asset;

using ActionEvent = daActionEvent;

public partial class PartyManager{
	#region 定数関係
	/**
	 * 定数定義
	 */
	#region PlayerPrefs関係
	public const string PlayerPrefsFilterNameBase = "CardFilter3";
	#endregion // PlayerPrefs関係

	#region 表示リストアイテム制御用
	/// <summary>
	/// The position of each name here is what _cardFilterIdxList stores for Filter_Voice, so this
	/// list is rebuilt before saved names are resolved or indexes are written.
	/// </summary>
	private List<string> _voiceActorList;					// フィルター用の声優リスト。メニューで構築される。
	private List<string> _graphicDesignerList;				// フィルター用のイラストレーターリスト。メニューで構築される。

	private List<string> _charaHomeList;					// 世界観(ホームランド)リスト
	#endregion // 表示リストアイテム制御用

	#endregion // 定数関係

	#region メンバ変数

	#region データ保持系

	private Dictionary< MemberType, Dictionary<long, bool>> _memberDic;		// 操作メンバー辞書

	/// <summary>
	/// The entry at _mainPartyIdx is the source that the voice-actor and illustrator name lists are
	/// built from when filters are loaded or saved.
	/// </summary>
	private List<MemberData>[] _memberList;             // 表示するメンバーのリスト
	private List<MemberData>[] _towerMemberList;        // 表示するメンバーのリスト

	private CardListItem _changeTarget;
	private CardListItem _preChangeTarget;

	private bool _isPartyMemberChanged;		// メインのパーティメンバが変更されたか
	private bool _isOtherMemberChanged;		// その他のメンバが変更されたか
	private bool _isSupporterMemberChanged;	// サポートメンバが変更されたか

	private bool _needRegistParty;          // サーバーにパーティ情報を送る必要があるか？

	private int _mainPartyIdx;              // メインパーティのインデックス
	private int _uzuPartyIdx;				// 渦の巻メンバーのインデックス
	private int _towerPartyIdx;             // 塔のメンバーのインデックス
    private PartyType _partyType;

	private List<long> _curLockedCard;			// 現在錠をしているカードの情報

	private PartyForm[] _forms;

	public static bool _sortWeaponChanged;
	#endregion // データ関係

	#region サポーターキャラ関係
	private static MemberData _supporterBase = null;	// クリックイベント時に保存しておく
	#endregion // サポーターキャラ関係

	#region 錠のつけ替え時
	// 変更後にサーバーに送る情報
	private List<changeWeapon> _changeWeaponList;
	private List<changeWeaponLock> _changeWeaponLockList;

	#endregion // 錠のつけ替え時
	#region 属性フィルタ

	// 属性フィルタ用のフィルタリングのふるい
	private List<int> _curfilterList;
	
	/// <summary>
	/// Static cache of AbilityFilterInfo with one slot per list type, shared by every PartyManager
	/// and filled lazily by LoadCardFilterUnionList.
	/// </summary>
	private static AbilityFilterInfo[] _cardUnionFilterList;
	#endregion // 属性フィルタ

	#region 錠付け替え用
	private List<long> _locked;
	private List<long> _unlocked;
	#endregion // 錠付け替え用
	#endregion // メンバ変数

	/**
	 * 全般
	 */
	#region コンストラクタ等
	public PartyManager (bool isEventParty = false){
		// false builds a Normal party manager and true builds a Conquest one. Both go through
		// ConstructPartyManager, the same as the PartyType constructor.
		if (!isEventParty) {
			ConstructPartyManager (PartyType.Normal);
		}else{
			ConstructPartyManager (PartyType.Conquest);
		}
	}

	public PartyManager (PartyType type){
		ConstructPartyManager (type);
	}
	#endregion // コンストラクタ等

	#region データの保存と読み込み
	#region パーティ情報の保存と読み込み

	#endregion // パーティ情報の保存と読み込み

	#region 他リストのデータの保存と読み込み

	#region 全てのリストのソートとフィルターのロード
	/**
	 * 全リストのソートとフィルターをロードする
	 */
	public void LoadAllSortFilterData(){
		ListType lType;
		// Walks the list types with values 0 through 27 by casting the loop index, so a ListType
		// outside that range is not restored here.
		for( int i=0; i<28; i++){
			lType = (ListType)i;
			LoadCardSort( lType);
			LoadCardFilter( lType);
		}
	}
	#endregion // 全てのリストのソートとフィルターのロード

	#region ソートロジック
	/// <summary>
	/// Returns the in-memory value, which matches PlayerPrefs only after LoadCardSort or
	/// SaveCardSortType has run for this list.
	/// </summary>
	public SortType LoadCardSortType( ListType panelType)
	{
		return _cardSortType[ (int)panelType];
	}
	/// <summary>
	/// For a list named PartySelect the keys are "CardFilter3_PartySelect_CardSort" and
	/// "CardFilter3_PartySelect_CardSortOrder". A missing key leaves the current in-memory value
	/// unchanged.
	/// </summary>
	private void LoadCardSort( ListType type){
		int tIdx = (int)type;

		string key;
		key = PlayerPrefsFilterNameBase + "_" + type.ToString() + "_CardSort";
		if ( PlayerPrefs.HasKey( key)) {
			_cardSortType[ tIdx] = (SortType)PlayerPrefs.GetInt( key);
		}
		
		key = PlayerPrefsFilterNameBase + "_" + type.ToString() + "_CardSortOrder";
		if ( PlayerPrefs.HasKey( key)) {
			_cardSortOrder[ tIdx] = ( SortOrder)PlayerPrefs.GetInt( key);
		}
	}
	/// <summary>
	/// Updates memory first, then writes to the same key LoadCardSort reads and saves at once.
	/// </summary>
	public void SaveCardSortType( ListType panelType, SortType sortType)
	{
		int tIdx = (int)panelType;

		// ローカルに保存
		_cardSortType[ tIdx] = sortType;

		string key;
		key = PlayerPrefsFilterNameBase + "_" + panelType.ToString() + "_CardSort";
		PlayerPrefs.SetInt( key, (int)_cardSortType[ tIdx]);
		PlayerPrefs.Save();
	}
	public SortOrder LoadCardSortOrder( ListType panelType)
	{
		return _cardSortOrder[ (int)panelType];
	}
	public void SaveCardSortOrder( ListType panelType, SortOrder sortOrder)
	{
		int tIdx = (int)panelType;

		// ローカルに保存
		_cardSortOrder[ tIdx] = sortOrder;

		string key;
		key = PlayerPrefsFilterNameBase + "_" + panelType.ToString() + "_CardSortOrder";
		PlayerPrefs.SetInt( key, (int)_cardSortOrder[ tIdx]);
		PlayerPrefs.Save();
	}

	#endregion // ソートロジック

	#region フィルタロジック
	/**
	 * 指定パネルタイプのCardフィルターをロード
	 */
	private void LoadCardFilter( ListType type){
		// The main value is comma-separated: first a FilterCategoryType name, then entries. For
		// Filter_Normal the entries are integer indexes. For voice and illustrator filters they
		// are encoded names, turned into positions in freshly built name lists.
		int tIdx = (int)type;
		// 通常フィルタ
		_cardFilterIdxList[ tIdx].Clear();

		string key = PlayerPrefsFilterNameBase + "_" + type.ToString();
		if ( PlayerPrefs.HasKey( key)) {
			// フィルタリング情報をロードする
			string filter = PlayerPrefs.GetString( key);
			if ( filter != null && filter.Length > 0) {
				string[] filterArray = filter.Split( new char[]{ ','});
				if ( filterArray != null && filterArray.Length > 0) {
					// If this first token is not a tab name that IsValidFilterTab accepts for this
					// list, the method returns here with the index list already cleared, and the
					// homeland, bond and ability filters below are not loaded either.
					string stringValue = filterArray[0];
					// タブ情報は、読み込んだデータと画面タブと１致したか？
					if ( !IsValidFilterTab( type, stringValue)) {
						// 不一致。独自カードフィルタリングの可能性あり
						return;
					}
					int index = 0;
					string tmpStr = string.Empty;
					// 先頭は FilterCategoryType なので避けておく
					_cardFilterCategories[tIdx] = (FilterCategoryType)Enum.Parse( typeof( FilterCategoryType), stringValue);
					switch( _cardFilterCategories[tIdx]){
					case FilterCategoryType.Filter_Normal:
						for ( int i = 1; i < filterArray.Length; i++) {
							stringValue = filterArray[i];
							// A token that doesn't parse still adds 0, because TryParse sets its
							// out value to 0 on failure.
							int.TryParse(stringValue, out index);
							_cardFilterIdxList[tIdx].Add( index);
						}
						break;
					case FilterCategoryType.Filter_Voice:
						// Rebuilds the name list so that decoded names map to positions in the
						// current list. A name no longer present gives -1 and is dropped.
						CreateVoiceActorList(ref _memberList[ _mainPartyIdx]);	// ローカルにおいておきたいので、フィルタの読み込み時に
						for ( int i = 1; i < filterArray.Length; i++) {
							tmpStr = FromBase64(filterArray[i]);
							index = this._voiceActorList.IndexOf(tmpStr);
							if ( index >= 0) {
								_cardFilterIdxList[tIdx].Add( index);
							}
						}
						break;
					case FilterCategoryType.Filter_Illust:
						CreateGraphicDesignerList(ref _memberList[ _mainPartyIdx]);
						for ( int i = 1; i < filterArray.Length; i++) {
							tmpStr = FromBase64(filterArray[i]);
							index = this._graphicDesignerList.IndexOf(tmpStr);
							if ( index >= 0) {
								_cardFilterIdxList[tIdx].Add( index);
							}
						}
						break;
					// The union category keeps nothing in the index list. Its settings live in the
					// AbilityFilterInfo cache.
					case FilterCategoryType.Filter_Union:
						break;
					}
				}
			}
		}
		
		// 世界観フィルタもついでにロード
		// ※ ホーム情報の保存はCSVマスターデータのIDを使うのではなく名称にする。
		if (_cardFilterHomeIdxList[tIdx] != null)
		{
			// The homeland filter applies only to lists whose slot in _cardFilterHomeIdxList is
			// not null.
			_cardFilterHomeIdxList[tIdx].Clear();
			
			key = PlayerPrefsFilterNameBase + "_" + type.ToString() + "_Home";
			if (PlayerPrefs.HasKey(key))
			{
				// フィルタリング情報をロードする
				string filter = PlayerPrefs.GetString(key);
				if (filter != null && filter.Length > 0)
				{
					string[] filterArray = filter.Split(new char[] { ',' });
					if (filterArray.Length > 0)
					{
						string[] filterDecodeArray = new string[filterArray.Length];
						for (int i = 0; i < filterArray.Length; i++)
						{
							filterDecodeArray[i] = FromBase64(filterArray[i]);
						}
						
						Dictionary<int, string> indexNameList;
						// The whirlpool's lists read their homeland names from the whirlpool
						// table, as they are saved; every other list uses the general homeland table.
						if (tIdx == (int)PartyManager.ListType.BattleUzuHelperList || tIdx == (int)PartyManager.ListType.UzuEnemyList)
						{
							indexNameList = DataManager.Uzu.GetFilterIndexNameList();
						}
						else
						{
							indexNameList = daHome.GetIndexNameList();
						}
						
						// IDs are found again by matching names from master data against the saved
						// names. Saved names missing from the table are dropped, and the IDs come
						// out in the dictionary's order, not in the saved order.
						foreach (KeyValuePair<int, string> nameItem in indexNameList)
						{
							if (filterDecodeArray.Contains(nameItem.Value))
							{
								_cardFilterHomeIdxList[tIdx].Add(nameItem.Key);
							}
						}
					}
				}
			}
		}

		// 絆フィルタもついでにロード
		// ※ 絆情報の保存はCSVマスターデータのIDを使うのではなく名称にする。
		if (type == ListType.KizunaSelect)
		{
			// The bond filter uses one shared list that belongs only to KizunaSelect.
			_cardFilterKizunaIdxList.Clear();
			
			key = PlayerPrefsFilterNameBase + "_" + type.ToString() + "_Kizuna";
			if (PlayerPrefs.HasKey(key))
			{
				// フィルタリング情報をロードする
				string filter = PlayerPrefs.GetString(key);
				if (filter != null && filter.Length > 0)
				{
					string[] filterArray = filter.Split(new char[] { ',' });
					if (filterArray.Length > 0)
					{
						string[] filterDecodeArray = new string[filterArray.Length];
						for (int i = 0; i < filterArray.Length; i++)
						{
							filterDecodeArray[i] = FromBase64(filterArray[i]);
						}
						
						Dictionary<int, string> indexNameList = skillParameter.GetKizunaFilterIndexNameList();
						
						foreach (KeyValuePair<int, string> nameItem in indexNameList)
						{
							if (filterDecodeArray.Contains(nameItem.Value))
							{
								_cardFilterKizunaIdxList.Add(nameItem.Key);
							}
						}
					}
				}
			}
		}
		// 特性フィルタもついでにロード
		// ※ 特性情報の保存はCSVマスターデータのIDを使うのではなく名称にする。
		if (_cardFilterAbilityIdxList[tIdx] != null)
		{
			// Restored the same way as homelands: decoded names are matched against the ability
			// table, and only matching IDs are kept.
			_cardFilterAbilityIdxList[tIdx].Clear();
			
			key = PlayerPrefsFilterNameBase + "_" + type.ToString() + "_Ability";
			if (PlayerPrefs.HasKey(key))
			{
				// フィルタリング情報をロードする
				string filter = PlayerPrefs.GetString(key);
				if (filter != null && filter.Length > 0)
				{
					string[] filterArray = filter.Split(new char[] { ',' });
					if (filterArray.Length > 0)
					{
						string[] filterDecodeArray = new string[filterArray.Length];
						for (int i = 0; i < filterArray.Length; i++)
						{
							filterDecodeArray[i] = FromBase64(filterArray[i]);
						}
						
						Dictionary<int, string> indexNameList = skillParameter.GetAbilityFilterIndexNameList();
						
						foreach (KeyValuePair<int, string> nameItem in indexNameList)
						{
							if (filterDecodeArray.Contains(nameItem.Value))
							{
								_cardFilterAbilityIdxList[tIdx].Add(nameItem.Key);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only these list types get the "_Ability" preference key written by SaveCardFilterList.
	/// </summary>
	private bool IsNeedAbilityFilter(ListType type){
		if (ListType.AdvKaBoard == type
			||ListType.ArcanaList == type
			||ListType.CharaReinList == type
			||ListType.WeaponEvoList == type
			||ListType.WeaponReinList == type
			||ListType.CharaComposeBase == type
			||ListType.WeaponComposeBase == type
			||ListType.WeaponEvoBase == type
			||ListType.WeaponSkinBase == type
			||ListType.LimitBreakBase == type
			||ListType.SellChara == type
			||ListType.SellCharaRein == type
			||ListType.SellWeaponEvo == type
			||ListType.SellWeaponRein == type
			||ListType.BattleHelperList == type
			||ListType.BattleUzuHelperList == type
			||ListType.BattleTowerHelperList == type
			){
			return true;
		}
		return false;
	}

	/**
	 * カードフィルタリングリストのロードを行う。
	 * カードリストタイプからフィルタリングリストのインデックス or カテゴリタイプを取得
	 */
	public List<int> LoadCardFilterList( ListType panelType){
		// For any category other than Normal, the filter is reloaded from PlayerPrefs on each call
		// so that indexes follow the current name lists. The live list is returned, not a copy.
		FilterCategoryType ft = _cardFilterCategories[ (int)panelType ];
		if ( ft != FilterCategoryType.Filter_Normal) {
			LoadCardFilter( panelType);
		}
		return _cardFilterIdxList[ (int)panelType ];
	}
	/// <summary>
	/// Homeland filters count only while the list's category is Filter_Normal. Otherwise, or when
	/// the list has no homeland slot, a new empty list is returned.
	/// </summary>
	public List<int> LoadCardFilterHomeList( ListType panelType){
		if (_cardFilterHomeIdxList[(int)panelType] != null)
		{
			FilterCategoryType ft = _cardFilterCategories[(int)panelType];
			if (ft == FilterCategoryType.Filter_Normal)
			{
				return _cardFilterHomeIdxList[(int)panelType];
			}
		}
		return new List<int>();
	}
	public List<int> LoadCardFilterKizunaAbi( ListType panelType)
	{
		if ( panelType == ListType.KizunaSelect)
		{
			FilterCategoryType ft = _cardFilterCategories[(int)panelType];
			if (ft == FilterCategoryType.Filter_Normal)
			{
				return _cardFilterKizunaIdxList;
			}
		}
		return new List<int>();
	}
	public List<int> LoadCardFilterAbilityList( ListType panelType)
	{
		if (_cardFilterAbilityIdxList[(int)panelType] != null)
		{
			FilterCategoryType ft = _cardFilterCategories[(int)panelType];
			if (ft == FilterCategoryType.Filter_Normal)
			{
				return _cardFilterAbilityIdxList[(int)panelType];
			}
		}
		return new List<int>();
	}

	/// <summary>
	/// Creates the cache array on first use. Each slot is built once with new
	/// AbilityFilterInfo(listType, true) and reused after that.
	/// </summary>
	public static AbilityFilterInfo LoadCardFilterUnionList( ListType listType){
		if (_cardUnionFilterList == null)
		{
			_cardUnionFilterList = new AbilityFilterInfo[FilterIdxMax];
		}
		// ローカルから読み込む
		int tIdx = (int)listType;
		if ( _cardUnionFilterList[tIdx] != null) {
			return _cardUnionFilterList[tIdx];
		}
		_cardUnionFilterList[tIdx] = new AbilityFilterInfo( listType, true);
		return _cardUnionFilterList[tIdx];
	}

	#region 期間限定チャレンジ判定

	/// <summary>
	/// 期間限定のチャレンジ条件を精査し、「出撃人数が指定人数満たない状態」の場合は、true を返す。
	/// </summary>
	/// <param name="param"></param>
	/// <param name="partyHomeIdList"></param>
	/// <returns></returns>
	public static bool CheckLimitBattleHomeCompare( LimitBattleParam param, int[] partyHomeIdList){
		// Data that fails validation returns false right away.
		if ( !IsValidLimitBattleData( new LimitBattleData() { category = LimitBattleType.home, param = param})) {
			return false;
		}

		List<int> settingHomeIdList = new List<int>();
		for( int i = param.home.Length - 1; i >= 0; i--) {
			settingHomeIdList.Add( param.home[i]);
		}
		
		int partyHomeCount = 0;
		// Each party entry whose homeland is among the configured ones adds one, so duplicates
		// each count. Example: homelands {3,5} and party {3,3,7} give a count of 2.
		for (int settingHomeIdListIdx = partyHomeIdList.Length - 1; settingHomeIdListIdx >= 0; settingHomeIdListIdx--) {
			if (settingHomeIdList.Contains(partyHomeIdList[settingHomeIdListIdx])) {
				++partyHomeCount;
			}
		}
		
		// 現在の状態に対して違反有無を返却する。
		switch( param.compare){
		case LimitParamType.over: 
			return param.border <= partyHomeCount;
		case LimitParamType.under:
			return param.border >= partyHomeCount;
		}
		DebugUtils.LogError( "Invalid LimitParamType : " + param.compare);
		return false;
	}
	
	/// <summary>
	/// Both outputs are set to the default text first, so every early return still leaves a
	/// message. Only a single homeland entry replaces the title, and warning always keeps the
	/// default.
	/// </summary>
	public static void SetLimitBattleWarningText( LimitBattleData[] limitBattleData, out string title, out string warning){
		title = "所屬條件人數不足無法出擊。";
		warning = "所屬條件人數不足無法出擊。";

		if (limitBattleData == null || limitBattleData.Length != 1) {
			return;
		}

		LimitBattleParam param = limitBattleData[0].param;
		LimitBattleType category = limitBattleData[0].category;
		switch (category) {
		case LimitBattleType.home:
			if (!IsValidLimitBattleData(limitBattleData[0])) {
				return;
			}
			
			title = string.Empty;
			foreach (int homeId in param.home) {
				// Each homeland name is wrapped in 【】. For example, two homelands with over and
				// border 3 give both bracketed names, then "的人數\n合計需要3人".
				title += string.Format ("【{0}】", DataManager.home.GetName (homeId));
			}
			switch( param.compare){
			case LimitParamType.over:
				title += string.Format("的人數\n合計需要{0}人", param.border);
				return;
			case LimitParamType.under:
				title += string.Format("的人數\n合計超過{0}人", param.border);
				return;
			}
			// With compare only, the title ends up as just the bracketed names, and the
			// invalid-type error is still logged.
			break;
		}
		DebugUtils.LogError( "Invalid LimitBattleType : " + limitBattleData[0].category);
	}

	/// <summary>
	/// For homelands, only is always valid. over and under need border &gt; 0 and a non-empty home
	/// array. Every other category logs an error and fails.
	/// </summary>
	public static bool IsValidLimitBattleData( LimitBattleData data) {
		if ( data == null || data.param == null) {
			DebugUtils.LogError( "Invalid argument");
			return false;
		}
		switch( data.category) {
		case LimitBattleType.home:
			switch( data.param.compare){
			case LimitParamType.only: 
				return true;
			case LimitParamType.over:
			case LimitParamType.under:
				// 数値以上以下
				if ( data.param.border > 0 && data.param.home != null && data.param.home.Length > 0) {
					return true;
				} else {
					DebugUtils.LogError( "Invalid limit_lower condition! (" + data.param.border + ", " + (data.param.home != null) + ")");
					return false;
				}
			}
			break;
		}
		DebugUtils.LogError( "Invalid category :" + data.category);
		return false;
	}

	#endregion // 期間限定チャレンジ判定

	/**
	 * カードフィルタインフォを保存
	 */
	public static void SaveCardFilterUnion( FilterCategoryType categoryType, AbilityFilterInfo info)
	{
		// A null info is logged and nothing is stored.
		if (info == null) {
			DebugUtils.LogError ("SaveCardFilterAbilityの引数がnullです");
			return;
		}

		// ローカルに保存
		PlayerPrefs.SetString( info.PrefKey, info.Convert2String());
		PlayerPrefs.Save();

		// インスタンスの情報も更新しておく
		LoadCardFilterUnionList(info.listType);
		// The call above makes sure the static cache array exists before this slot is set. Because
		// _cardFilterCategories is written from this static method, the category it holds is
		// shared by every instance.
		_cardUnionFilterList[ (int)info.listType] = info;
		_cardFilterCategories[ (int)info.listType] = categoryType;
	}

	/**
	 * カードフィルタリングリストの保存を行う。
	 * カードリストタイプからフィルタリングリストのインデックスを保存
	 */
	public void SaveCardFilterList( ListType panelType, FilterCategoryType type,
	                              List<int> idxList,       // フィルタ用
	                              List<int> extraList,     // 追加のフィルタ用。世界観と絆
	                              List<int> abilityList){  // 追加のフィルタ用。特性
		// Writes the main filter under the list's key, then the homeland or bond filter and the
		// ability filter under suffixed keys, and updates the in-memory lists to match.
		int tIdx = (int)panelType;

		string key;
		string prefStr = type.ToString();
		key = PlayerPrefsFilterNameBase + "_" + panelType.ToString();

		// If the caller passed the live list, it is copied first, because the Clear calls below
		// would otherwise empty the input before it is read. The extra and ability lists get the
		// same treatment.
		if (_cardFilterIdxList[tIdx] == idxList && idxList.Count > 0) {
			idxList = new List<int>(_cardFilterIdxList [tIdx]);
		}
		if (extraList != null && extraList.Count > 0) {
			if ( this._cardFilterHomeIdxList [(int)panelType] == extraList
			    || _cardFilterKizunaIdxList == extraList){
				extraList = new List<int>(extraList);
			}
		}
		if (abilityList != null && abilityList.Count > 0) {
			if (this._cardFilterAbilityIdxList [(int)panelType] == abilityList) {
				abilityList = new List<int>(abilityList);
			}
		}

		_cardFilterCategories[tIdx] = type;

		_cardFilterIdxList[tIdx].Clear();
		// カテゴリで分ける
		if ( idxList != null && idxList.Count > 0) {
			if ( type == FilterCategoryType.Filter_Voice) {
				CreateVoiceActorList( ref _memberList[_mainPartyIdx]);

				int index = 0;
				string tmpStr = string.Empty;
				for ( int i = 0; i < idxList.Count; i++) {
					index = idxList[ i];
					// Each index must be valid in the rebuilt name list. The name goes through
					// ToBase64 before being joined, and LoadCardFilter reverses this with
					// FromBase64.
					tmpStr = ToBase64(_voiceActorList[index]);
					prefStr = prefStr + "," + tmpStr;
					_cardFilterIdxList[tIdx].Add( idxList[i]);
				}
			}else if ( type == FilterCategoryType.Filter_Illust) {
				CreateGraphicDesignerList( ref _memberList[_mainPartyIdx]);

				int index = 0;
				string tmpStr = string.Empty;
				for ( int i = 0; i < idxList.Count; i++) {
					index = idxList[ i];
					tmpStr = ToBase64(_graphicDesignerList[index]);
					prefStr = prefStr + "," + tmpStr;
					_cardFilterIdxList[tIdx].Add( idxList[i]);
				}
			}else{

				// Normal and union selections are written as plain integers. Example: PartySelect
				// with Normal and [2,5] stores "Filter_Normal,2,5" under
				// "CardFilter3_PartySelect".
				for ( int i = 0; i < idxList.Count; i++) {
					prefStr = prefStr + "," + idxList[i].ToString();
					_cardFilterIdxList[tIdx].Add( idxList[i]);
				}
			}
		}
		PlayerPrefs.SetString( key, prefStr);

		// 世界観・絆・特性フィルタの保存
		string subKey = string.Empty;
		string subPrefStr = string.Empty;
		string subKey2 = string.Empty;
		string subPrefStr2 = string.Empty;

		// KizunaSelect always uses the bond key. Other lists use the homeland key only when they
		// have a homeland slot.
		if (panelType == ListType.KizunaSelect) {
			// 絆フィルタ
			_cardFilterKizunaIdxList.Clear();
			subKey = key + "_Kizuna";
		} else if (_cardFilterHomeIdxList[tIdx] != null) {
			// 世界観フィルタ
			_cardFilterHomeIdxList[tIdx].Clear();
			subKey = key + "_Home";
		}
		// 特性フィルタ
		if (IsNeedAbilityFilter(panelType) && _cardFilterAbilityIdxList[tIdx] != null)
		{
			_cardFilterAbilityIdxList[tIdx].Clear();
			subKey2 = key + "_Ability";
		}

		if (extraList != null && extraList.Count > 0) {
			Dictionary<int, string> indexNameList = null;
			if (panelType == ListType.KizunaSelect) {
				// 絆フィルタ
				indexNameList = skillParameter.GetKizunaFilterIndexNameList();
			}
			else if (panelType == ListType.UzuEnemyList || panelType == ListType.BattleUzuHelperList)
			{
				// 渦の巻であれば、渦ホームを利用する
				indexNameList =DataManager.Uzu.GetFilterIndexNameList();
			}
			else if (_cardFilterHomeIdxList[tIdx] != null) {
				// 世界観フィルタ
				indexNameList = daHome.GetIndexNameList();
			}
			else if (IsNeedAbilityFilter(panelType))
			{
				// 特性フィルタ
				indexNameList = skillParameter.GetAbilityFilterIndexNameList();
			}
			
			// Names are written comma-joined in the dictionary's order, with no category prefix,
			// which is the format LoadCardFilter splits and decodes.
			int writtenCount = 0;
			foreach (KeyValuePair<int, string> nameItem in indexNameList)
			{
				if (extraList.Contains(nameItem.Key))
				{
					if (writtenCount > 0) {
						subPrefStr += ",";
					}
					subPrefStr += ToBase64(nameItem.Value);
					++writtenCount;
				}
			}
			
			// Memory keeps the caller's IDs as given, while the saved string holds only IDs found
			// in the name table.
			for (int i = 0; i < extraList.Count; i++)
			{
				if ( panelType == ListType.KizunaSelect) {
					// 絆フィルタ
					_cardFilterKizunaIdxList.Add(extraList[i]);
				} else if (_cardFilterHomeIdxList[tIdx] != null)
				{
					// 世界観フィルタ
					_cardFilterHomeIdxList[tIdx].Add(extraList[i]);
				}
			}
		}

		if (abilityList != null && abilityList.Count > 0) {
			Dictionary<int, string> indexNameList = null;
			if (IsNeedAbilityFilter(panelType)) {
				// 特性フィルタ
				indexNameList = skillParameter.GetAbilityFilterIndexNameList();
			}

			int writtenCount = 0;
			foreach (KeyValuePair<int, string> nameItem in indexNameList)
			{
				if (abilityList.Contains(nameItem.Key))
				{
					if (writtenCount > 0)
					{
						subPrefStr2 += ",";
					}
					subPrefStr2 += ToBase64(nameItem.Value);
					++writtenCount;
				}
			}

			for (int i = 0; i < abilityList.Count; i++)
			{
				if (_cardFilterAbilityIdxList[tIdx] != null) {
					_cardFilterAbilityIdxList[tIdx].Add(abilityList[i]);
				}
			}
		}

		// A chosen sub-key is written even when its string is empty, so an empty selection
		// overwrites an earlier saved one.
		if (subKey.Length > 0) {
			PlayerPrefs.SetString( subKey, subPrefStr);
		}
		
		if (subKey2.Length > 0) {
			PlayerPrefs.SetString( subKey2, subPrefStr2);
		}

		// A single Save flushes the main key and both sub-keys together.
		PlayerPrefs.Save();
	}
	/**
	 * カードフィルタリングリストの保存を行う。
	 * カードリストタイプからフィルタリングリストのインデックスを保存
	 * 増える見込みのフィルタは、インデックスによるマジックナンバーの取得を嫌う関係で、
	 * 独立したリストとして実装してある
	 */
	public void SaveCardFilterList( ListType panelType, FilterCategoryType type,
	                              List<string> filterList){              // フィルタ用
		// This overload handles only voice-actor and illustrator filters. Any other category
		// returns without writing anything.
		if ( type != FilterCategoryType.Filter_Voice &&
			 type != FilterCategoryType.Filter_Illust){
			return;
		}
		string prefStr = type.ToString();
		
		if ( filterList != null && filterList.Count > 0) {
			for( int i = 0; i < filterList.Count; i++){
				prefStr = prefStr + "," + ToBase64( filterList[ i]);
			}
		}

		int tIdx = (int)panelType;
		
		string key;
		key = PlayerPrefsFilterNameBase + "_" + panelType.ToString();
		
		PlayerPrefs.SetString( key, prefStr);

		// ローカルにロードを行う。
		_cardFilterCategories[tIdx] = type;
		
		// カテゴリで分ける
		_cardFilterIdxList[tIdx].Clear();
		
		// Names are looked up in the current name lists without rebuilding them. If a list is
		// null, nothing is added, and names not found are skipped.
		if ( type == FilterCategoryType.Filter_Voice && this._voiceActorList != null && filterList != null) {
			int index = 0;
			for( int i = 0; i < filterList.Count; i++){
				index = this._voiceActorList.IndexOf(filterList[ i]);
				if ( index >= 0) {
					_cardFilterIdxList[tIdx].Add( index);
				}
			}
		}else if ( type == FilterCategoryType.Filter_Illust && this._graphicDesignerList != null && filterList != null) {
			int index = 0;
			for( int i = 0; i < filterList.Count; i++){
				index = this._graphicDesignerList.IndexOf(filterList[ i]);
				if ( index >= 0) {
					_cardFilterIdxList[tIdx].Add( index);
				}
			}
		}
	}
	/// <summary>
	/// The nine list types below accept all four category names as the saved first token. Every
	/// other list accepts only Filter_Normal.
	/// </summary>
	private bool IsValidFilterTab( ListType panelType, string tabStr){
		switch( panelType) {
		case ListType.CharaComposeBase:
		case ListType.WeaponComposeBase:
		case ListType.WeaponEvoBase:
		case ListType.WeaponSkinBase:
		case ListType.LimitBreakBase:
		case ListType.SellChara:
		case ListType.PartySelect:
		case ListType.ArcanaList:
		case ListType.MaterialSeacher:
			if ( FilterCategoryType.Filter_Normal.ToString() == tabStr
				||FilterCategoryType.Filter_Voice.ToString() == tabStr
				||FilterCategoryType.Filter_Illust.ToString() == tabStr
				||FilterCategoryType.Filter_Union.ToString() == tabStr){
				return true;
			}
			break;
		default:
			if ( FilterCategoryType.Filter_Normal.ToString() == tabStr){
				return true;
			}
			break;
		}
		return false;
	}

	#endregion // フィルタロジック

	#endregion // 他リストのデータの保存と読み込み

	#endregion // データの保存と読み込み

	#region サポーターキャラについて
	public static bool IsSupporterSkillOpen()
	{
		// Skips the character-level check.
		return IsSupporterSkillOpen(false);
	}

	public static bool IsSupporterSkillOpen(bool checkCharaLv)
    {
		// 初心者キャラのレベルを確認する
		if (checkCharaLv) {
			CardInfo[] cardInfo = DataManager.user.player.card;
			bool isOverLevel = false;
			for (int i = 0; i < cardInfo.Length; i++) {
				if (cardInfo [i].type != MasterDataTable.CommonRewardType.character) {
					continue;
				}
				// レベルが超えていれば無条件で表示
				if (cardInfo[i].lv >= _supporterReqLv) {
					isOverLevel = true;
					break;
				}
			}
			if (!isOverLevel) {
				return false;
			}
		}
		// 海エリアが解放されていれば表示
		daAreaInfo areaInfo = DataManager.map.getAreaInfo((int)Asset.MapAreaId.sea1);
		if (areaInfo != null && areaInfo.enable && !areaInfo.isCapped) {
			return true;
		}

		return DataManager.user.player.lv >= PartyManager._supporterReqRank;
	}
	#endregion // サポーターキャラについて
}
