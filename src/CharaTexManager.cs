/*
 * Requests character textures from asset bundles and keeps, per texture kind, a list of which
 * character id was requested under which asset name, so later lookups can fetch the loaded object
 * by id. LoadBattleCharaTexture is the battle entry point: GetBattleLoadCardList gathers party
 * members, hero and helper, then face, body and icon requests go out, followed by pattern, support
 * and buddy textures. Every request appends a record, and the getters scan these records to find
 * the name to pass to the asset bundle manager. Awake must run before any load or lookup, since it
 * creates the lists and takes the manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaTexManager : MonoBehaviour {
	public enum TextureType {
		Face,
		Body,
		Icon,
		Sortie,
		WholeLong,
	}

	/// <summary>
	/// Pairs a character id with the asset name that was requested for it; lookups return the first
	/// record whose id matches.
	/// </summary>
	struct CharaTexData {
		public int _cid;
		public string _texName;

		public CharaTexData( int id, string name ) {
			_cid = id;
			_texName = name;
		}
	}
	/// <summary>
	/// One record list per TextureType, filled only by load calls in this class.
	/// </summary>
	List<CharaTexData> _faceData;
	List<CharaTexData> _bodyData;
	List<CharaTexData> _iconData;
	List<CharaTexData> _sortieData;
	List<CharaTexData> _wholeLongData;
	
	AssetBundleManager _pAssetBundleManager;
	
	// Use this for initialization
	void Awake () {
		Debug.Assert( _pAssetBundleManager == null );
		_faceData = new List<CharaTexData>();
		_bodyData = new List<CharaTexData>();
		_iconData = new List<CharaTexData>();
		_sortieData = new List<CharaTexData>();
		_wholeLongData = new List<CharaTexData>();
		_pAssetBundleManager = AssetBundleManager.Get();
	}

	void OnDestroy() {
		_pAssetBundleManager = null;
		_faceData = null;
		_bodyData = null;
		_iconData = null;
		_sortieData = null;
		_wholeLongData = null;
	}
	

	public class LoadCardInfo
	{
		public CardInfo cinfo;
		public int supportId;
		public bool hasDenju;
		public int[] heroicPattern;
	}

	/// <summary>
	/// Builds the list of cards a battle needs: main members, then sub members, then the hero, then
	/// helpers. The party form depends on the battle mode, but card data for members and hero is
	/// always read from the user's own player data. A slot index below zero, or one that yields no
	/// card, is skipped.
	/// </summary>
	public List<LoadCardInfo> GetBattleLoadCardList()
	{
		PartyForm partyForm = null;
		if( DataManager.battle.getBattleMode() == BattleMode.Conquest ){
			partyForm = DataManager.conquest.GetPartyForm( DataManager.battle.partyIdx );
		} else if( DataManager.battle.getBattleMode() == BattleMode.Tower) {
			partyForm = DataManager.tower.player.GetPartyForm(DataManager.battle.partyIdx);
		} else {
			partyForm = DataManager.user.player.GetPartyForm( DataManager.battle.partyIdx );
		}
		
		long[] mains = partyForm.mainForm;
		long[] subs = partyForm.subForm;
		long[] supMains = partyForm.supMainForm;
		long[] supSubs = partyForm.supSubForm;
		long hero = -1;
		// heroForm is a card key; it becomes a card index only when a card is found, otherwise
		// hero stays -1 and no hero entry is added.
		if (partyForm.heroForm > 0)
		{
			CardInfo card_info = daExpansion.GetCardInfo(partyForm.heroForm);
			if (card_info != null)
			{
				hero = card_info.idx;
			}
		}

		
		List<LoadCardInfo> loadCardInfo = new List<LoadCardInfo>();
		for(int i = 0; i < mains.Length; i++) {
			if(mains[i] >= 0)
			{
				CardInfo cardInfo = DataManager.user.player.GetCardInfoByIndex( mains[i] );
				if( cardInfo == null ){
					continue;
				}
				LoadCardInfo lci = new LoadCardInfo();
				lci.cinfo = cardInfo;
				lci.supportId = GetSupportCharaId( supMains, i, cardInfo );
				lci.hasDenju = BtlCharaUtil.EnableDenjuSkill( cardInfo.ID, lci.supportId );
				loadCardInfo.Add(lci);
			}
		}
		for(int i = 0; i < subs.Length; i++) {
			if(subs[i] >= 0)
			{
				CardInfo cardInfo = DataManager.user.player.GetCardInfoByIndex( subs[i] );
				if( cardInfo == null ){
					continue;
				}
				LoadCardInfo lci = new LoadCardInfo();
				lci.cinfo = cardInfo;
				lci.supportId = GetSupportCharaId( supSubs, i, cardInfo );
				lci.hasDenju = BtlCharaUtil.EnableDenjuSkill( cardInfo.ID, lci.supportId );
				loadCardInfo.Add(lci);
			}
		}

		if (hero >= 0)
		{
			CardInfo cardInfo = DataManager.user.player.GetCardInfoByIndex(hero);
			LoadCardInfo lci = new LoadCardInfo();
			lci.cinfo = cardInfo;
			lci.supportId = 0;
			lci.hasDenju = false;

			// The hero takes no support and no denju, but may carry up to three boss pattern ids,
			// whose textures LoadBattleCharaTexture requests.
			HeroicSkillParameter hsparam = DataManager.heroicSkill.GetActiveHeroicSkill(cardInfo);
			if (hsparam != null)
			{
				lci.heroicPattern = new int[]{ hsparam.boss_pattern, hsparam.boss_pattern2, hsparam.boss_pattern3 };
			}

			loadCardInfo.Add(lci);
		}

		// The fixed helper comes from the last played quest if there is one, otherwise from the
		// current fixed helper.
		FixedHelperData fhdata = null;
		if (DataManager.quest.lastPlayedQuest != null)
		{
			fhdata = DataManager.quest.GetFixedHelperData(DataManager.quest.lastPlayedQuest.quest_id);
		}
		else
		{
			fhdata =  DataManager.quest.curFixHelper;
		}

		// Only one helper source is used, in this order: the quest's special party, then the fixed
		// helper, then the helper the player selected. Special party entries without a positive
		// cid are skipped.
		if (DataManager.quest.lastPlayedQuest != null && DataManager.quest.lastPlayedQuest.GetSpParty() != null)
		{
			foreach( FixedHelperData help in DataManager.quest.lastPlayedQuest.GetSpParty() )
			{
				if( help == null || help.cid <= 0 ) continue;
				CardInfo card = help.makeCardInfo();
				LoadCardInfo lci = new LoadCardInfo();
				lci.cinfo = card;
				loadCardInfo.Add(lci);
			}
		 
		}
		else if (fhdata != null)
		{
			CardInfo card = fhdata.makeCardInfo();
			LoadCardInfo lci = new LoadCardInfo();
			lci.cinfo = card;
			loadCardInfo.Add(lci);
		}
		else if (DataManager.battle.selectedHelper != null)
		{
			CardInfo card = DataManager.battle.selectedHelper.card;
			LoadCardInfo lci = new LoadCardInfo();
			lci.cinfo = card;
			lci.supportId = DataManager.battle.selectedHelper.sup_cid;
			lci.hasDenju = PartyManager.IsDenjuCheck( lci.cinfo.ID, lci.supportId ); // ヘルパーだけとは限らない。
			loadCardInfo.Add(lci);
		}

		return loadCardInfo;
	}

	/// <summary>
	/// Each distinct card id is requested once per call, even if it occurs in several slots, but
	/// records from earlier calls are not checked, so a repeat call adds records again.
	/// </summary>
	public void LoadBattleCharaTexture() {

		List<LoadCardInfo> loadCardInfo = GetBattleLoadCardList();

		List<int> loadCardID = new List<int>();
		int cid = 0;
		string name = string.Empty;
		foreach(LoadCardInfo lci in loadCardInfo) {
			cid = lci.cinfo.ID;
			
			if(loadCardID.Contains(cid)) {
				continue;
			}
			
			loadCardID.Add(cid);
			
			// バスト
			name = string.Format("cha_2d_face_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_BustUp", name );
			_faceData.Add( new CharaTexData( cid, name ) );
			
			// 全身
			name = string.Format("cha_2d_whole_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_Whole", name );
			_bodyData.Add( new CharaTexData( cid, name ) );

			// アイコン
			name = string.Format("cha_2d_icon_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Card_Icon", name );
			_iconData.Add( new CharaTexData( cid, name ) );
			
			// Besides the card's own images, the body textures of its nine boss patterns and of
			// any hero patterns are requested.
			LoadCharacterParamTexture(cid);
			if (lci.heroicPattern != null)
			{
				foreach (int patternId in lci.heroicPattern)
				{ 
					LoadPatternCharaTexture(patternId);
				}
			}
		}
		
		
		// Support and buddy textures come last and reuse the same card list, so their ids come
		// from the supportId and cinfo values set above.
		LoadBattleAllSupCharaTexture(loadCardInfo); // 全近援
		LoadBattleBuddyCharaTexture(loadCardInfo);
		
	}
	
	/// <summary>
	/// Requests one texture kind for one id and records it, with no check for an earlier record of
	/// the same id.
	/// </summary>
	public void LoadRequest( TextureType type, int cid )
	{
		string name = null;
		switch( type ) {
		case TextureType.Face:
			name = string.Format( "cha_2d_face_{0:D5}", cid );
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_BustUp", name );
			_faceData.Add( new CharaTexData( cid, name ) );
			break;
		case TextureType.Body:
			name = string.Format("cha_2d_whole_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_Whole", name );
			_bodyData.Add( new CharaTexData( cid, name ) );
			break;
		case TextureType.Icon:
			name = string.Format("cha_2d_icon_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Card_Icon", name );
			_iconData.Add( new CharaTexData( cid, name ) );
			break;

		case TextureType.Sortie:
			name = string.Format("cha_2d_attack01_{0:D5}", cid);
			// Sortie names switch to six-digit padding for ids of 100000 and above.
			if ( cid >= 100000 )
			{
				name = string.Format("cha_2d_attack01_{0:D6}", cid);
			}
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Sortie", name );
			_sortieData.Add( new CharaTexData( cid, name ) );
			break;
		case TextureType.WholeLong:
			name = string.Format("cha_2d_wholeLong_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_WholeLong", name );
			_wholeLongData.Add( new CharaTexData( cid, name ) );
			break;
		}
	}
		
	/// <summary>
	/// Reports only whether a request was recorded, not whether the asset has finished loading.
	/// </summary>
	public bool HasTexture( TextureType type, int cid )
	{
		List<CharaTexData> texData = null;
		switch( type ) {
		case TextureType.Face:
			texData = _faceData;
			break;
		case TextureType.Body:
			texData = _bodyData;
			break;
		case TextureType.Icon:
			texData = _iconData;
			break;
		case TextureType.Sortie:
			texData = _sortieData;
			break;
		case TextureType.WholeLong:
			texData = _wholeLongData;
			break;
		}
		
		for (int i = 0; i < texData.Count; i++) {
			CharaTexData v = texData[i];
			if( v._cid == cid ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Cuts the sortie texture into four 64 by 64 sprites laid out as a 2 by 2 grid, and returns
	/// null if no record exists or the texture is not available.
	/// </summary>
	public Sprite[] GetSortieCharaSpriteList( int cid )
	{
		for (int i = 0; i < _sortieData.Count; i++) {
			CharaTexData v = _sortieData[i];
			if( v._cid == cid ){
				Texture2D tex = (Texture2D)_pAssetBundleManager.GetObject( typeof(Texture2D), v._texName );
				if( tex == null ){
					DebugUtils.LogError("null でした. "+v._texName );
					return null ;
				}
				Sprite[] spriteArray = new Sprite[4];
				// Sprite rects count from the bottom-left corner of the texture, so the array
				// holds bottom-left, bottom-right, top-left, then top-right.
				Rect[] rects = new Rect[]{
					new Rect(0, 0, 64, 64),
					new Rect(64, 0, 64, 64),
					new Rect(0, 64, 64, 64),
					new Rect(64, 64, 64, 64)
				};
				for (int j = 0; j < 4; j++)
				{
					// The pivot works out to 64/128 = 0.5 on each axis, the sprite's center, and
					// 128 pixels make one unit.
					spriteArray[j] = Sprite.Create(tex, rects[j], 64f * Vector2.one / (64f * 2), 128f);
				}
				return spriteArray;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the texture of the first record for this id and kind, or null when there is none.
	/// </summary>
	public Texture2D GetTexture( TextureType type, int cid )
	{
		List<CharaTexData> texData = null;
		switch( type ) {
		case TextureType.Face:
			texData = _faceData;
			break;
		case TextureType.Body:
			texData = _bodyData;
			break;
		case TextureType.Icon:
			texData = _iconData;
			break;
		case TextureType.Sortie:
			texData = _sortieData;
			break;
		case TextureType.WholeLong:
			texData = _wholeLongData;
			break;
		}
		
		for (int i = 0; i < texData.Count; i++) {
			CharaTexData v = texData[i];
			if( v._cid == cid ){
				Texture2D tex = (Texture2D)_pAssetBundleManager.GetObject( typeof(Texture2D), v._texName );
				return tex;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Returns the card ID of the support card in slot idx, or 0 when the array is null, the slot
	/// is out of range, its index is not positive, or no card is found. Main slots accept index 0,
	/// support slots do not.
	/// </summary>
	public int GetSupportCharaId( long[] indexs, int idx, CardInfo mainCInfo )
	{
		int ret = 0;
		if (indexs != null && idx < indexs.Length && indexs[idx] > 0)
		{
			CardInfo v = DataManager.user.player.GetCardInfoByIndex(indexs[idx]);
			if (v != null)
			{
				ret = v.ID;
			}
		}
		return ret;
	}

	/// <summary>
	/// Requests face and body only when the manager does not already hold an object by that name.
	/// Only the face is recorded, so hasBodyTexture and GetBodyTexture do not see the body
	/// requested here.
	/// </summary>
	public void LoadExtraCharaFaceAndBody(int cid)
	{
		string name = string.Empty;
		name = string.Format("cha_2d_face_{0:D5}", cid);
		if (_pAssetBundleManager.GetObject( typeof(Texture2D), name ) == null )
		{
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_BustUp", name );
			_faceData.Add( new CharaTexData( cid, name ) );
		}

		name = string.Format("cha_2d_whole_{0:D5}", cid);
		if (_pAssetBundleManager.GetObject( typeof(Texture2D), name ) == null )
		{
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_Whole", name );
		}
	}

	/// <summary>
	/// A character without a parameter entry loads nothing; otherwise each of its nine pattern ids
	/// goes through LoadPatternCharaTexture, which ignores ids that are not positive.
	/// </summary>
	void LoadCharacterParamTexture(int cid)
	{
		charaParameter param = DataManager.chara.get(cid);
		if (param == null)
		{
			return;
		}
		int[] patternIds = new int[]{ param.pattern0, param.pattern1, param.pattern2, param.pattern3, 
			param.pattern4, param.pattern5, param.pattern6, param.pattern7, param.pattern8 };
		for (int i = 0; i < patternIds.Length; ++i)
		{
			LoadPatternCharaTexture( patternIds[i] );
		}
		
	}
	
	/// <summary>
	/// Returns false when the id is not positive, the pattern is unknown or has no positive texture
	/// id. Returns true when the body texture is already recorded or a request has just been made,
	/// so each texture id is requested only once here.
	/// </summary>
	public bool LoadPatternCharaTexture(int patternId)
	{
		if (patternId <= 0)
		{
			return false;
		}
		BattleBossPattern pattern = DataManager.bossparameter.getBossPattern(patternId);
		if (pattern == null)
		{
			return false;
		}
		int textureCid = pattern.textureId;
		if (textureCid <= 0)
		{
			return false;
		}
		if (hasBodyTexture(textureCid) == true)
		{
			return true;
		}
		
		string name = string.Empty;
		name = string.Format("cha_2d_whole_{0:D5}", textureCid);
		_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Trimmed_Whole", name );
		_bodyData.Add( new CharaTexData( textureCid, name ) );
		
		return true;

	}

	//全近援テクスチャを読む
	public void LoadBattleAllSupCharaTexture(List<LoadCardInfo> allPlayer)
	{
		PartyForm partyForm = null;
		long[] mains;
		long[] subs;
		if( DataManager.battle.getBattleMode() == BattleMode.Conquest ){
			partyForm = DataManager.conquest.GetPartyForm( DataManager.battle.partyIdx );
			DataManager.conquest.GetParty( DataManager.battle.partyIdx, out mains, out subs );
		} else if( DataManager.battle.getBattleMode() == BattleMode.Tower) {
			partyForm = DataManager.tower.player.GetPartyForm(DataManager.battle.partyIdx);
		} else {
			partyForm = DataManager.user.player.GetPartyForm( DataManager.battle.partyIdx );
		}
 
		List<int> loadCardID = new List<int>();
		
		for (int i = 0; i < allPlayer.Count; i++) {
			LoadCardInfo lci = allPlayer[i];
			if( lci.supportId <= 0 || loadCardID.Contains( lci.supportId ) ){
				continue;			
			}			
			loadCardID.Add( lci.supportId );
			LoadBattleSupCharaTexture( lci.supportId, lci.hasDenju );
		}
	}

	/// <summary>
	/// With denju, the body is requested if missing and the icon is always requested. Without
	/// denju, body and icon are both requested only when no body is recorded yet. After the denju
	/// branch the body is recorded, so the second block then adds nothing.
	/// </summary>
	public void LoadBattleSupCharaTexture(int cid, bool hasDenju)
	{
		if( hasDenju ){
			if (hasBodyTexture (cid) == false) {
				string  name = string.Format ("cha_2d_whole_{0:D5}", cid);
				_pAssetBundleManager.LoadRequest (typeof(Texture2D), "Bundle/Trimmed_Whole", name);
				_bodyData.Add (new CharaTexData (cid, name));
			}
			var iconName = string.Format("cha_2d_icon_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Card_Icon", iconName );
			_iconData.Add( new CharaTexData( cid, iconName ) );
			
		} 
		if (hasBodyTexture (cid) == false) {
			// 全身
			string name = string.Format ("cha_2d_whole_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest (typeof(Texture2D), "Bundle/Trimmed_Whole", name);
			_bodyData.Add (new CharaTexData (cid, name));			
			// アイコン
			var iconName = string.Format("cha_2d_icon_{0:D5}", cid);
			_pAssetBundleManager.LoadRequest( typeof(Texture2D), "Bundle/Card_Icon", iconName );
			_iconData.Add( new CharaTexData( cid, iconName ) );
		}
	}
	



	/// <summary>
	/// Returns the face texture of the first face record for this id, or null.
	/// </summary>
	public Texture2D GetFaceTexture( int cid )
	{
		for( int i=0; i<_faceData.Count; i++ ){
			CharaTexData v = _faceData[i];
			if( v._cid == cid ){
				Texture2D tex = (Texture2D)_pAssetBundleManager.GetObject( typeof(Texture2D), v._texName );
				return tex;
			}
		}
		return null;
	}
		
	/// <summary>
	/// For each distinct positive card id, looks up that card's buddy and, if it has one, requests
	/// the buddy's icon and the body textures of the buddy's nine patterns. A buddy shared by two
	/// cards gets its icon requested twice.
	/// </summary>
	public void LoadBattleBuddyCharaTexture(List<LoadCardInfo> allPlayer)
	{
		List<int> loadCardID = new List<int>();
		
		for (int i = 0; i < allPlayer.Count; i++) {
			LoadCardInfo lci = allPlayer[i];
			if( lci.cinfo.ID <= 0 || loadCardID.Contains( lci.cinfo.ID ) ){
				continue;			
			}			
			loadCardID.Add( lci.cinfo.ID );
			
			charaParameter param = DataManager.chara.get(lci.cinfo.ID);
			int cid = param.buddyId;
			if (cid > 0) {
				// アイコン
				var name = string.Format ("cha_2d_icon_{0:D5}", cid);
				_pAssetBundleManager.LoadRequest (typeof(Texture2D), "Bundle/Card_Icon", name);
				_iconData.Add (new CharaTexData (cid, name));
				
				LoadCharacterParamTexture (cid);
			}
		}
	}

	
	/// <summary>
	/// Checks the body records only, which is how pattern and support loading avoid asking for the
	/// same body twice.
	/// </summary>
	public bool hasBodyTexture( int cid )
	{
		for( int i=0; i<_bodyData.Count; i++ ){
			CharaTexData v = _bodyData[i];
			if( v._cid == cid ){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the body texture of the first body record for this id, or null.
	/// </summary>
	public Texture2D GetBodyTexture( int cid )
	{
		for( int i=0; i<_bodyData.Count; i++ ){
			CharaTexData v = _bodyData[i];
			if( v._cid == cid ){
				Texture2D tex = (Texture2D)_pAssetBundleManager.GetObject( typeof(Texture2D), v._texName );
				return tex;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the icon texture of the first icon record for this id, or null.
	/// </summary>
	public Texture2D GetIconTexture( int cid )
	{
		for( int i=0; i<_iconData.Count; i++ ){
			CharaTexData v = _iconData[i];
			if( v._cid == cid ){
				Texture2D tex = (Texture2D)_pAssetBundleManager.GetObject( typeof(Texture2D), v._texName );
				return tex;
			}
		}
		return null;
	}


	
	
}
