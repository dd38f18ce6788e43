/*
 * Builds and queries the per-set card lists that party, supporter, compose, weapon-skin and search
 * screens draw from. ConstructPartyManager resets the shared state and then calls InitParty or
 * InitTowerParty, which copy each saved form and fill one MemberData list per set: slotted members
 * first, then every other owned card. The query methods copy entries out of one of those lists,
 * trim them by slot type, and run them through GetFilterList and a sort before returning. The
 * voice-actor, illustrator and home name lists are built once and then reused until the manager is
 * constructed again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class PartyManager
{
    /// <summary>
    /// Rebuilds every piece of party state from the saved player or tower data. The field resets
    /// have to come before InitParty or InitTowerParty, because both of those fill lists that the
    /// reset would otherwise leave stale.
    /// </summary>
    private void ConstructPartyManager(PartyType type)
    {
        _partyType = type;

        CardInfo[] cardInfoArr = DataManager.user.player.card;

        // Tower mode keeps its own count of party sets, so the array below is sized to whichever
        // mode is being built.
        int setNum = _maxPartySetNum;
        if (type == PartyType.Tower)
        {
            setNum = _maxTowerPartySetNum;
        }

        // One list per party set, each presized to the owned card count, because Init* adds every
        // owned card to every set.
        _memberList = new List<MemberData>[setNum];
        for (int i = 0; i < setNum; ++i)
        {
            _memberList[i] = new List<MemberData>(cardInfoArr.Length);
        }

        //ロックされたカードをセットする
        GetCurLockedCards();

        // A value of -1 means the mode has no such party. Tower mode leaves the main index at 0
        // and the uzu index at -1, while normal mode leaves the tower index at -1.
        _mainPartyIdx = 0;
        _uzuPartyIdx = -1;
        _towerPartyIdx = -1;
        if (type != PartyType.Tower)
        {
            _mainPartyIdx = DataManager.user.player.nowFormIdx;
            // The uzu party index is read only while uzu is open, so it stays -1 otherwise.
            if (daUzu.IsUzuOpen())
            {
                _uzuPartyIdx = DataManager.user.player.uzuFormIdx;
            }
        }
        else
        {
            _towerPartyIdx = DataManager.tower.deck.towerFormIdx;
        }
        // These fields are cleared so that lazily built lists, such as the voice-actor list, get
        // rebuilt from the new member lists on their next Create* call.
        _towerMemberList = null;
        
        _changeWeaponList = null;
        _changeWeaponLockList = null;

        _changeTarget = null;
        _preChangeTarget = null;
        _isPartyMemberChanged = false;
        _isOtherMemberChanged = false;
        _isSupporterMemberChanged = false;
        _needRegistParty = false;

        _supporterBase = null;

        _voiceActorList = null;
        _graphicDesignerList = null;
        _charaHomeList = null;

        _curfilterList = null;

        if (type == PartyType.Tower)
        {
            InitTowerParty();
        }
        else
        {
            InitParty();
        }
    }

    /// <summary>
    /// Records that a card idx is used in the given role. It creates the outer and inner
    /// dictionaries on demand, and a duplicate id is ignored rather than added twice, so the map
    /// works as a set per MemberType.
    /// </summary>
    private void AssignMemberDic(MemberType type, long id)
    {
        if (_memberDic == null)
        {
            _memberDic = new Dictionary<MemberType, Dictionary<long, bool>> ();
        }

        if (_memberDic.ContainsKey(type) == false)
        {
            _memberDic.Add(type, new Dictionary<long, bool>());
        }

        if (_memberDic[type].ContainsKey(id) == false)
        {
            _memberDic[type].Add(id, true);
        }
    }

    /// <summary>
    /// Replaces the map rather than nulling it, so IsExistInMemberDic returns false for every id
    /// until new entries are assigned.
    /// </summary>
    private void ClearMemberDic()
    {
        _memberDic = new Dictionary<MemberType, Dictionary<long, bool>>();
    }

    /// <summary>
    /// This is true only when the role has been registered and the id was assigned under it. A null
    /// map counts as not registered.
    /// </summary>
    private bool IsExistInMemberDic(MemberType type, long id)
    {
        return _memberDic != null && _memberDic.ContainsKey(type) && _memberDic[type].ContainsKey(id);
    }


    /// <summary>
    /// Fills _memberList[i] for each saved form i, and the form count is also used as an index into
    /// _memberList. The player's form count therefore has to fit within the set count allocated in
    /// ConstructPartyManager.
    /// </summary>
    private void InitParty()
    {
        CardInfo[] cardInfoArr = DataManager.user.player.card;

        CardInfo cardInfo = null;

        int count = 0;
        bool skip = false;

        // The role map is cleared once and then accumulates across all forms, so a card used in
        // any set is marked for its role.
        ClearMemberDic();

        _forms = new PartyForm[DataManager.user.player.forms.Length];
        for (int i = 0; i < _forms.Length; ++i)
        {
            // count tracks how many slotted members were added to this set. The duplicate check
            // below compares only against those first count entries.
            count = 0;
            PartyForm form = DataManager.user.player.GetPartyForm(i);
            _forms[i] = form.DeepCopy();

            //メインパーティ１〜４
            for (int j = 0; j < form.mainForm.Length; ++j)
            {
                // A negative slot value means an empty slot and is skipped.
                if (form.mainForm[j] < 0) continue;

                cardInfo = null;
                // In normal main slots a value of 0 is also treated as empty and is never looked
                // up. Sub slots and tower slots do not have this check.
                if (0 != form.mainForm[j])
                {
                    cardInfo = DataManager.user.player.GetCardInfoByIndex(form.mainForm[j]);
                }
                if (cardInfo != null)
                {
                    // The supporter idx stored with the member comes from the same slot position,
                    // so supMainForm must be at least as long as mainForm.
                    _memberList[i].Add(new MemberData(cardInfo, CharacterType.Party, form.supMainForm[j]));
                    AssignMemberDic(MemberType.NormalParty, cardInfo.idx);
                    AssignMemberDic(MemberType.NormalSupport, form.supMainForm[j]);
                    count++;
                }
            }

            ////サブパーティ１、２
            for (int j = 0; j < form.subForm.Length; ++j)
            {
                // Only negative values count as empty here. A 0 is passed to GetCardInfoByIndex,
                // and the slot is dropped only if that returns null.
                if (form.subForm[j] < 0) continue;

                cardInfo = DataManager.user.player.GetCardInfoByIndex(form.subForm[j]);
                if (cardInfo != null)
                {
                    _memberList[i].Add(new MemberData(cardInfo, CharacterType.Sub, form.supSubForm[j]));
                    AssignMemberDic(MemberType.NormalSub, cardInfo.idx);
                    AssignMemberDic(MemberType.NormalSupport, form.supSubForm[j]);
                    count++;
                }
            }

            //ヒロイック
            if (form.heroForm > 0)
            {                
                // The heroic card is resolved through daExpansion instead of the player's card
                // lookup, and it is stored without a supporter (-1).
                cardInfo = daExpansion.GetCardInfo(form.heroForm);

                if (cardInfo != null)
                {
                    _memberList[i].Add(new MemberData(cardInfo, CharacterType.Hero, -1));

                    count++;

                    // The role map records the idx of the card found by the heroic card's ID, and
                    // only when that idx is positive. It does not record the heroic entry's own
                    // idx.
                    CardInfo origin = daExpansion.GetCardInfo(cardInfo.ID);
                    if (null != origin && 0 < origin.idx)
                    {
                        AssignMemberDic(MemberType.NormalHero, origin.idx);
                    }
                }
            }

            //上記以外のカードをセット
            //ここで区別すべき種類も一緒に登録していく↓     
            for (int j = 0 ; j < cardInfoArr.Length ; ++j)
            {
                skip = false;
                cardInfo = cardInfoArr[j];

                // Skips owned cards that are already slotted in this set. Because slotted members
                // were added first, the first count entries are exactly those members.
                for (int k = 0; k < count; ++k)
                {
                    if (_memberList[i][k]._cardInfo.idx == cardInfo.idx)
                    {
                        skip = true;
                        break;
                    }
                }

                if (skip == false)
                {
                    // Unslotted character cards become None, and every other kind becomes SP. The
                    // SP entries are what GetTotalCardNum and GetOtherMember include but most
                    // selection lists exclude.
                    if (cardInfo.type == KindData.TYPE_CHARA)
                    {
                        _memberList[i].Add(new MemberData(cardInfo, CharacterType.None, -1));
                    }
                    else
                    {
                        _memberList[i].Add(new MemberData(cardInfo, CharacterType.SP, -1));
                    }
                }
            }
        }
    }
    
    //タワー用
    private void InitTowerParty()
    {
        // Same layout as InitParty, but the forms come from the tower data and the set count is
        // the tower maximum. Nothing is registered in the role map.
        CardInfo[] cardInfoArr = DataManager.user.player.card;

        PartyForm form = null;
        CardInfo cardInfo = null;

        int count = 0;
        bool skip = false;

        _forms = new PartyForm[_maxTowerPartySetNum];
        for (int i = 0; i < _forms.Length; ++i)
        {
            count = 0;
            form = DataManager.tower.player.GetPartyForm(i);
            _forms[i] = form.DeepCopy();

            //メインパーティ１〜４
            for (int j = 0; j < form.mainForm.Length; ++j)
            {
                // Unlike normal main slots, a 0 here is looked up rather than treated as empty.
                if (form.mainForm[j] < 0) continue;

                cardInfo = DataManager.user.player.GetCardInfoByIndex(form.mainForm[j]);
                if (cardInfo != null)
                {
                    _memberList[i].Add(new MemberData(cardInfo, CharacterType.Party, form.supMainForm[j]));
                    count++;
                }
            }

            //サブパーティ１、２
            for (int j = 0; j < form.subForm.Length; ++j)
            {
                if (form.subForm[j] < 0) continue;

                cardInfo = DataManager.user.player.GetCardInfoByIndex(form.subForm[j]);
                if (cardInfo != null)
                {
                    _memberList[i].Add(new MemberData(cardInfo, CharacterType.Sub, form.supSubForm[j]));
                    count++;
                }
            }

            //ヒロイック
            if (form.heroForm > 0)
            {
                cardInfo = daExpansion.GetCardInfo(form.heroForm);

                if (cardInfo != null)
                {
                    _memberList[i].Add(new MemberData(cardInfo, CharacterType.Hero, -1));
                    count++;
                }
            }

            //上記以外のカードをセット
            //ここで区別すべき種類も一緒に登録していく↓     
            for (int j = 0; j < cardInfoArr.Length; ++j)
            {
                skip = false;
                cardInfo = cardInfoArr[j];

                for (int k = 0; k < count; ++k)
                {
                    if (_memberList[i][k]._cardInfo.idx == cardInfo.idx)
                    {
                        skip = true;
                        break;
                    }
                }

                if (skip == false)
                {
                    // Tower sets keep only unslotted character cards. Non-character cards are
                    // dropped entirely, so no SP entries exist in tower mode.
                    if (cardInfo.type == KindData.TYPE_CHARA)
                    {
                        _memberList[i].Add(new MemberData(cardInfo, CharacterType.None, -1));
                    }
                }
            }
        }
    }

    //組み合わせ一覧作成
    public void CreateVoiceActorList(ref List<MemberData> org)
    {
        // The list is built only once. Later calls ignore org until ConstructPartyManager nulls
        // the field again.
        if (_voiceActorList != null) return;

        Dictionary<string, List<MemberData>> tmpDic = new Dictionary<string, List<MemberData>>();

        MemberData md = null;
        for (int i = 0; i < org.Count; ++i)
        {
            md = org[i];
			
            // 除外
            if (md._cardInfo.type != KindData.TYPE_CHARA)
                continue;

            // Non-character cards and cards with a null or empty voice_artist add no name. The
            // dictionary keeps each name once, however many cards share it.
            var key = md._charaParam.voice_artist;
            if (key != null && key.Length > 0)
            {

                bool exist = tmpDic.ContainsKey(key);

                //新規追加
                if (exist == false)
                {
                    tmpDic.Add(key, new List<MemberData>());
                }

                //確保
                List<MemberData> tmpList = tmpDic[key];
                if (tmpList == null)
                {
                    tmpList = new List<MemberData>();
                    tmpDic.Add(key, tmpList);
                }

                tmpList.Add(md);
            }
        }

        // Only the distinct names are kept, and the grouped member lists are discarded.
        _voiceActorList = new List<string>(tmpDic.Keys.Count);
        foreach (var name in tmpDic.Keys)
        {
            _voiceActorList.Add(name);
        }

        // Sorted with string.CompareTo, which uses the current culture's ordering.
        _voiceActorList.Sort(delegate (string x, string y) {
            return x.CompareTo(y);
        }
        );
    }

    public List<string> GetVoiceActorList()
    {
        return _voiceActorList;
    }

	//ホーム一覧作成
    public void CreateCharaHomeList(ref List<MemberData> org)
    {
        // The list is cached the same way as the voice-actor list. CharaHomeNum depends on this
        // having run.
        if (_charaHomeList != null) return;

        Dictionary<string, int> tmpDic = new Dictionary<string, int>();

        MemberData md = null;
        for (int i = 0; i < org.Count; ++i)
        {
            md = org[i];
			
            // 除外
            if (md._cardInfo.type != KindData.TYPE_CHARA)
                continue;

			// A home id that DataManager.home.find cannot resolve leaves the key empty, so that
			// card is skipped.
			string key = string.Empty;
			HomeDesc findHome = DataManager.home.find (md._charaParam.home);
			if( findHome != null ){
				key = findHome.name;
			}
			
            if (key != null && key.Length > 0)
            {

                bool exist = tmpDic.ContainsKey(key);

                //新規追加
                if (exist == false)
                {
                    // The first card seen for a home name fixes the id that name sorts by. Later
                    // cards with the same name are ignored.
                    tmpDic.Add(key, md._charaParam.home);
                }
            }
        }

        _charaHomeList = new List<string>(tmpDic.Keys.Count);
        // Names are ordered by home id, not alphabetically. For example, entries {"B": 3, "A": 1}
        // give ["A", "B"].
        foreach(var name in tmpDic.OrderBy(p => p.Value).Select(p => p.Key))
        {
            _charaHomeList.Add(name);
        }
    }

    //ホームリスト作成
    public List<string> GetCharaHomeList()
    {
        return _charaHomeList;
    }

	/// <summary>
	/// Precondition: CreateCharaHomeList has run, since the field is null until then.
	/// </summary>
	public int CharaHomeNum()
	{
		return _charaHomeList.Count;
	}

    //組み合わせ一覧作成
    public void CreateGraphicDesignerList(ref List<MemberData> org)
    {
        if (_graphicDesignerList != null) return;

        Dictionary<string, List<MemberData>> tmpDic = new Dictionary<string, List<MemberData>>();

        MemberData md = null;
        for (int i = 0; i < org.Count; ++i)
        {
            md = org[i];

            // 除外
            if (md._cardInfo.type != KindData.TYPE_CHARA)
                continue;

            var key = md._charaParam.illustrator;
            if (key != null && key.Length > 0)
            {

                bool exist = tmpDic.ContainsKey(key);

                //新規追加
                if (exist == false)
                {
                    tmpDic.Add(key, new List<MemberData>());
                }

                //確保
                List<MemberData> tmpList = tmpDic[key];
                if (tmpList == null)
                {
                    tmpList = new List<MemberData>();
                    tmpDic.Add(key, tmpList);
                }

                tmpList.Add(md);
            }
        }

        _graphicDesignerList = new List<string>(tmpDic.Keys.Count);
        foreach (var name in tmpDic.Keys)
        {
            _graphicDesignerList.Add(name);
        }

        _graphicDesignerList.Sort(delegate (string x, string y) {
            return x.CompareTo(y);
        }
        );
    }

    public List<string> GetGraphicDesignerList()
    {
        return _graphicDesignerList;
    }

    //マイカード総数
    public int GetTotalCardNum()
    {
        // Each set's list holds its slotted members plus the other owned cards, including SP
        // entries, so the main set's count is used as the card total.
        return _memberList[_mainPartyIdx].Count;
    }

    /// <summary>
    /// These indices select which _memberList set the main-party queries read. Tower mode leaves
    /// the main index at 0.
    /// </summary>
    public int MainPartyIdx
    {
        get { return _mainPartyIdx; }
    }

    public int UzuPartyIdx
    {
        get { return _uzuPartyIdx; }
    }

    public int TowerPartyIdx
    {
        get { return _towerPartyIdx; }
    }
    //マイカードに戻す
    public List<MemberData> GetAllCards(SortType sort, SortOrder order, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        // The entries are copied into a new list, so filtering and sorting never reorder the
        // stored set.
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[_mainPartyIdx].Count; ++i)
        {
            tmpList.Add(_memberList[_mainPartyIdx][i]);
        }

        tmpList = GetFilterList(ref tmpList, category, filterList, filterHomeList, filterAbilityList);

        // Sorting is skipped when the filters leave nothing.
        if (tmpList.Count > 0)
        {
            SortCards(ref tmpList, sort, order);
        }

        return tmpList;
    }

    //フィルタリング一部
    private List<MemberData> GetFilterList(ref List<MemberData> tmpList, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList, ListType listType = ListType.Max)
    {
        // Forwards with no base card. An omitted listType defaults to ListType.Max.
        return GetFilterList(ref tmpList, null, category, filterList, filterHomeList, filterAbilityList, listType);
    }

    //フィルタリング一部
    private List<MemberData> GetFilterList(ref List<MemberData> tmpList, CardInfo baseCardInfo, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList, ListType listType)
    {
        // Categories not listed here return tmpList unchanged. The caller's list may still be
        // replaced by the filter helpers' results, since it is passed by ref.
        switch (category)
        {
            case FilterCategoryType.Filter_Normal:
                // The normal branch runs when any one of the three lists is non-empty. For
                // example, with an empty filterList but a non-empty home list, only
                // FilterHomeCards narrows the list.
                if ((filterList != null && filterList.Count > 0)
                    || (filterHomeList != null && filterHomeList.Count > 0)
                    || (filterAbilityList != null && filterAbilityList.Count > 0))
                {
                    // Stores the caller's list reference, not a copy, so later changes the caller
                    // makes to that list are visible through _curfilterList.
                    _curfilterList = filterList;

                    if (filterList != null)
                    {
                        List<FilterType> filterInList = null;
                        // Filter groups are applied one after another, each narrowing the previous
                        // result. HOME, ABILITY, SUPPORT and UNION groups are not handled in this
                        // loop, and home and ability use their own lists below.
                        for (int i = 0; i < (int)FilterGroup.Num; i++)
                        {
                            if (i == (int)FilterGroup.HOME) continue;
                            if (i == (int)FilterGroup.ABILITY) continue;
                            if (i == (int)FilterGroup.SUPPORT) continue;
                            if (i == (int)FilterGroup.UNION) continue;

                            filterInList = GetNormalFilterTypeList((FilterGroup)i, filterList);
                            if (filterInList != null && filterInList.Count > 0)
                            {
                                tmpList = FilterCards(ref tmpList, baseCardInfo, filterInList);
                                filterInList.Clear();
                            }
                        }
                    }
                    if (filterHomeList != null)
                    {
                        // Home and ability filters run after the group filters, on the already
                        // narrowed list.
                        tmpList = FilterHomeCards(ref tmpList, filterHomeList);
                    }
                    if (filterAbilityList != null)
                    {
                        tmpList = FilterAbilityCards(ref tmpList, filterAbilityList);
                    }
                }
                break;
            case FilterCategoryType.Filter_Voice:
                // The voice and illustrator categories read their selections from filterList and
                // ignore the home and ability lists.
                if (filterList != null && filterList.Count > 0)
                {
                    tmpList = FilterVoiceActor(ref tmpList, filterList);
                }
                break;
            case FilterCategoryType.Filter_Illust:
                if (filterList != null && filterList.Count > 0)
                {
                    tmpList = FilterIllustrator(ref tmpList, filterList);
                }
                break;
            case FilterCategoryType.Filter_Union:
                // The union category filters by listType alone and ignores all three filter lists.
                tmpList = FilterUnion(ref tmpList, listType);
                break;
        }

        return tmpList;
    }

    //特定のメンバーを参照
    public MemberData GetMainMemberDataFromIndex(long cardIdx)
    {
        // A negative idx returns null without searching.
        if (cardIdx < 0)
        {
            return null;
        }

        if (_memberList[_mainPartyIdx] != null)
        {
            MemberData ret = GetMemberDataFromIndex(cardIdx, _mainPartyIdx);
            if (ret != null)
            {
                return ret;
            }
        }

        return null;
    }

    //特定のメンバーを参照
    public MemberData GetMemberDataFromIndex(long cardIdx , int partyIdx)
    {
        if (0 > cardIdx)
            return null;
        
        // This is a linear search that returns the first member with a matching idx, or null.
        // partyIdx must be a valid set index.
        List<MemberData> memberList = _memberList[partyIdx];
        for (int i = 0; i < memberList.Count; ++i)
        {
            if (memberList[i]._cardInfo.idx == cardIdx)
            {
                return memberList[i];
            }
        }
        return null;
    }

    //主人公
    public long[] GetMainMemberArray(int partyIdx)
    {
        // Returns a fixed four-element array of card idx values, with -1 for unused slots. Party
        // members fill it in list order, so empty saved slots end up at the back. For example,
        // mainForm {5, -1, 7, -1} gives {5, 7, -1, -1}.
        if (0 > partyIdx)
            return null;

        long[] tmpArr = new long[] { -1, -1, -1, -1 };

        int index = 0;
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Party)
            {
                tmpArr[index++] = _memberList[partyIdx][i]._cardInfo.idx;
                
            }
        }
        return tmpArr;
    }
    
    //サブ
    public long[] GetSubMemberArray(int partyIdx)
    {
        // Fixed two-element array of sub card idx values in list order, padded with -1. Unlike the
        // main version, there is no check for a negative partyIdx.
        long[] tmpArr = new long[] { -1, -1 };

        int index = 0;
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Sub)
            {
                tmpArr[index++] = _memberList[partyIdx][i]._cardInfo.idx;
            }
        }
        return tmpArr;
    }

    //サポート_主人公
    public long[] GetSupMainMemberArray(int partyIdx)
    {
        // Walks the same Party entries in the same order as GetMainMemberArray, so position n here
        // is the supporter of position n there.
        long[] tmpArr = new long[] { -1, -1, -1, -1 };

        int index = 0;
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Party)
            {
                tmpArr[index++] = _memberList[partyIdx][i]._supporterCardIdx;
            }
        }
        return tmpArr;
    }

    //サポート_サブ
    public long[] GetSupSubMemberArray(int partyIdx)
    {
        // Pairs position by position with GetSubMemberArray.
        long[] tmpArr = new long[] { -1, -1 };

        int index = 0;
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Sub)
            {
                tmpArr[index++] = _memberList[partyIdx][i]._supporterCardIdx;
            }
        }
        return tmpArr;
    }

    //パーティメンバーのみ
    public List<MemberData> GetPartyMember(int partyIdx)
    {
        // Returns null rather than an empty list when the set has no Party members, so callers
        // must check for null.
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Party)
            {
                tmpList.Add(_memberList[partyIdx][i]);
            }
        }
        if (tmpList.Count == 0) return null;
        return tmpList;
    }

    //パーティメンバーのみ
    public int GetPartyMemberNum(int partyIdx)
    {
        // Counts the same entries GetPartyMember would return, but gives 0 instead of null when
        // there are none.
        int num = 0;
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Party)
            {
                num++;
            }
        }
        return num;
    }

    //サブのみ
    public List<MemberData> GetSubMember(int partyIdx)
    {
        // Returns null when the set has no Sub members.
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Sub)
            {
                tmpList.Add(_memberList[partyIdx][i]);
            }
        }
        if (tmpList.Count == 0) return null;
        return tmpList;
    }

    //サブのみ
    public int GetSubMemberNum(int partyIdx)
    {
        int num = 0;
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Sub)
            {
                num++;
            }
        }
        return num;
    }


    //ヒロイックのみ
    public MemberData GetHeroicMember(int partyIdx)
    {
        // Returns the first Hero entry, or null. InitParty and InitTowerParty add at most one per
        // set.
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Hero)
            {
                return _memberList[partyIdx][i];
            }
        }
        return null;
    }

    //ヒロイックのインデックス
    private int GetHeroicMemberIdx(int partyIdx)
    {
        // Gives the position of the Hero entry in the set's list, or -1, for callers that need to
        // replace it in place.
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.Hero)
            {
                return i;
            }
        }
        return -1;
    }

    //サポート外（パーティ選択画面用）
    public List<MemberData> GetPartySelectMember(ListType listType, int partyIdx, SortType sort, SortOrder order, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        // tmpData holds the card currently being swapped, which is kept out of filtering and
        // sorting.
        List<MemberData> tmpList = new List<MemberData>();
        MemberData tmpData = null;

        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            if (_memberList[partyIdx][i]._type == CharacterType.SP)
            {
                continue;
            }

            // A card matches when _changeTarget has card info with the same idx. Without a change
            // target, every non-SP card goes into tmpList.
            if (_changeTarget != null && _changeTarget.GetCardInfo() != null && _changeTarget.GetCardInfo().idx == _memberList[partyIdx][i]._cardInfo.idx)
            {
                tmpData = _memberList[partyIdx][i];
            }
            else
            {
                tmpList.Add(_memberList[partyIdx][i]);
            }
        }

        if (tmpList.Count > 0)
        {
            // Filtering is skipped on an empty list. The sort below passes partyIdx, unlike
            // GetAllCards.
            tmpList = GetFilterList(ref tmpList, category, filterList, filterHomeList, filterAbilityList, listType);
        }


        if (tmpList.Count > 0)
        {
            SortCards(ref tmpList, sort, order, partyIdx);
        }

        // The change target is placed first even if the filters would have removed it.
        if (tmpData != null)
        {
            tmpList.Insert(0, tmpData);
        }

        return tmpList;

    }

    //メインパーティサポート外（パーティ選択画面用）
    public List<MemberData> GetOtherMember(ListType listType, int partyIdx, SortType sort, SortOrder order, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[partyIdx].Count; ++i)
        {
            // Keeps every member not slotted as Party or Sub, so None, SP and Hero entries all
            // remain.
            if (_memberList[partyIdx][i]._type != CharacterType.Party && _memberList[partyIdx][i]._type != CharacterType.Sub)
            {
                tmpList.Add(_memberList[partyIdx][i]);
            }
        }

        tmpList = GetFilterList(ref tmpList, category, filterList, filterHomeList, filterAbilityList, listType);

        // An empty result returns null instead of an empty list.
        if (tmpList.Count == 0) return null;

        SortCards(ref tmpList, sort, order, partyIdx);
        return tmpList;
    }



    //サポーター一覧取得
    //サポーター用リストは以下「順序」でソートされる
    //1.カードレベル1未満のもの　→　レベル1未満のカードはサポーターとしてセットはできないが、
    //                               サポーターからサポート先に移管した際に、
    //                               こちらで入れている序列にしたがってラインナップすると
    //                               併せてサポーターが入れ替わってしまう一連の動作をとるため、
    //                               リストの末尾にラインナップするとする。
    //2.カードレベル1以上で、親カードの場合　→　こちらが選択サポート外の場合は、色に関わらずリストの先頭にランナップする
    //3.2,3以外　→　LVレアリティでソートされたサポーター候補リスト
    public List<MemberData> GetSupporterList(SortType sort, SortOrder order, List<int> filterList, List<int> filterKizunaList, int curPartyIdx)
    {
        List<MemberData> secList = new List<MemberData>();
        List<MemberData> disList = new List<MemberData>();

        List<MemberData> parentSecList = new List<MemberData>();
        List<MemberData> childSecList = new List<MemberData>();
        List<MemberData> parentDisList = new List<MemberData>();
        List<MemberData> childDisList = new List<MemberData>();

        // Both stay -1 when there is no supporter base, so neither the skip of the base card nor
        // the pinning of its supporter happens.
        long baseCardIdx = -1;
        long target = -1;
        MemberData tmpData = null;

        //！注意！　選択を外せるかの判定は_supporterBaseをリフレッシュしていなければ参照すべきでない。ボタンを非表示にできなくなるし、閉じるのに２回クリックさせないとだめになる
        if (_supporterBase != null)
        {
            baseCardIdx = _supporterBase._cardInfo.idx;   //基礎となるカードのidx

            MemberData ptMemberData = GetMemberDataFromIndex(baseCardIdx, curPartyIdx);    
            if(ptMemberData != null)
            {
                // The base card is looked up in curPartyIdx, so target is its supporter in that
                // set. The candidates themselves are taken from the main set below.
                target = ptMemberData._supporterCardIdx;    //基礎となるカードにセットされているサポーターのidx
            }
        }
        
        //とりあえず格納しておく幅として(サポーターレベルに達していない)disList、secListに入れておくが本来的には(格納幅なしリスト)とでも言うべきリスト
        long cardIdx = -1;
        // workSecList and workDisList below refer to these same lists rather than copies, so the Clear
        // calls in the filter branch also empty secList and disList.
        List<MemberData> memberList = _memberList[_mainPartyIdx];
        // Splits the main set's non-SP cards into three groups: the current supporter (pinned),
        // cards below _supporterReqLv (disList), and the rest (secList).
        for (int i = 0; i < memberList.Count; ++i)
        { 
            if (memberList[i]._type == CharacterType.SP)
            {
                continue;
            }

            cardIdx = memberList[i]._cardInfo.idx;

            // The base card can never be its own supporter. Only a positive idx counts as a real
            // base.
            if (baseCardIdx > 0 && cardIdx == baseCardIdx)
            {
                continue;
            }

            if (target > 0 && cardIdx == target)
            {
                tmpData = memberList[i];
            }
            else if (memberList[i]._cardInfo.lv < _supporterReqLv)
            {
               // Cards below the required level are still listed, but they are sorted separately
               // and appended after every eligible card.
               disList.Add(memberList[i]);
            }
            else
            {
                secList.Add(memberList[i]);
            }

        }

        // With no filters, the result is the sorted eligible cards, then the sorted under-level
        // cards, with the current supporter inserted first.
        if ((filterList == null || filterList.Count == 0) && (filterKizunaList == null || filterKizunaList.Count == 0))
        {
            //フィルターなしでソートして一連のリストをリターン
            SortSupporter(ref secList, sort, order);
            SortSupporter(ref disList, sort, order);

            for (int i = 0; i < disList.Count; ++i)
            {
                secList.Add(disList[i]);
            }

            if (tmpData != null)
            {
                secList.Insert(0, tmpData);
            }
            
            return secList;
        }
        else
        {
            //フィルター検索の場合

            //一連
            List<MemberData> workSecList = secList;
            // The working lists start as secList and disList. Each filter below either narrows
            // them or merges its result into the parent lists.
            List<MemberData> workDisList = disList;
            
            bool endedOnStatusFilter = false;
            // rarityApplied turns false after a rarity filter, so the next other filter first
            // replaces the working lists with the rarity union. For example, [R3, R4, X] gives X
            // applied to the union of R3 and R4.
            bool rarityApplied = true;
            
            if (filterList != null && filterList.Count > 0)
            {
                _curfilterList = filterList;

                for (int i = 0; i < filterList.Count; ++i)
                {
                    // HP, ATK and DEF narrow the working lists one after another. endedOnStatusFilter records that
                    // the last filter was one of these, so its result still has to be merged into
                    // the parent lists after the loop.
                    if (filterList[i] == (int)FilterType.HP || filterList[i] == (int)FilterType.ATK || filterList[i] == (int)FilterType.DEF)
                    {
                        workSecList = FilterSupporter(ref workSecList, (FilterType)filterList[i], curPartyIdx);
                        workDisList = FilterSupporter(ref workDisList, (FilterType)filterList[i], curPartyIdx);
                        endedOnStatusFilter = true;
                    }
                    else if (filterList[i] >= (int)FilterType.R3 && filterList[i] <= (int)FilterType.R7)
                    {
                        // Rarity filters each test the unnarrowed working lists, and their matches
                        // are added to the parent lists without duplicates, so successive rarities
                        // combine as an OR.
                        childSecList = FilterSupporter(ref workSecList, (FilterType)filterList[i], curPartyIdx);
                        childDisList = FilterSupporter(ref workDisList, (FilterType)filterList[i], curPartyIdx);
                        endedOnStatusFilter = false;

                        for (int j = 0; j < childSecList.Count; ++j)
                        {
                            if (!parentSecList.Contains(childSecList[j]))
                            {
                                parentSecList.Add(childSecList[j]);
                            }
                        }
                        for (int j = 0; j < childDisList.Count; ++j)
                        {
                            if (!parentDisList.Contains(childDisList[j]))
                            {
                                parentDisList.Add(childDisList[j]);
                            }
                        }

                        rarityApplied = false;
                    }
                    else
                    {
                        if (!rarityApplied)
                        {
                            // Rebuilds the working lists from the rarity union, dropping
                            // duplicates, and clears the parents so they collect only this
                            // filter's matches.
                            workSecList.Clear();
                            for (int j = 0; j < parentSecList.Count; j++)
                            {
                                if (!workSecList.Contains(parentSecList[j]))
                                {
                                    workSecList.Add(parentSecList[j]);
                                }
                            }
                            workDisList.Clear();
                            for (int j = 0; j < parentDisList.Count; j++)
                            {
                                if (!workDisList.Contains(parentDisList[j]))
                                {
                                    workDisList.Add(parentDisList[j]);
                                }
                            }
                            parentSecList.Clear();
                            parentDisList.Clear();
                        }

                        // _curfilterList was set to filterList above, so index i names the same
                        // filter as filterList[i].
                        childSecList = FilterSupporter(ref workSecList, (FilterType)_curfilterList[i], curPartyIdx);
                        childDisList = FilterSupporter(ref workDisList, (FilterType)_curfilterList[i], curPartyIdx);
                        rarityApplied = true;
                        endedOnStatusFilter = false;

                        for (int j = 0; j < childSecList.Count; ++j)
                        {
                            if (!parentSecList.Contains(childSecList[j]))
                            {
                                parentSecList.Add(childSecList[j]);
                            }
                        }
                        for (int j = 0; j < childDisList.Count; ++j)
                        {
                            if (!parentDisList.Contains(childDisList[j]))
                            {
                                parentDisList.Add(childDisList[j]);
                            }
                        }
                    }
                }

                // After a final HP, ATK or DEF filter, its narrowed working lists are added into
                // the parent lists. No later rarity or other filter is left to do that.
                if (endedOnStatusFilter)
                {
                    //残り処理
                    for (int j = 0; j < workSecList.Count; ++j)
                    {
                        if (!parentSecList.Contains(workSecList[j]))
                        {
                            parentSecList.Add(workSecList[j]);
                        }
                    }
                    for (int j = 0; j < workDisList.Count; ++j)
                    {
                        if (!parentDisList.Contains(workDisList[j]))
                        {
                            parentDisList.Add(workDisList[j]);
                        }
                    }
                }
            }
            else
            {
                // With only kizuna filters selected, the unfiltered candidate lists are used as
                // the parents.
                parentSecList = secList;
                parentDisList = disList;
            }

            // Each kizuna filter narrows the parent lists further, so the selected kizuna types
            // combine as an AND.
            if (filterKizunaList != null && filterKizunaList.Count > 0)
            {
                for (int i = 0; i < filterKizunaList.Count; ++i)
                {
                    parentSecList = FilterSupporter(ref parentSecList, (skillParameter.eSkillFilterType)filterKizunaList[i], curPartyIdx);
                    parentDisList = FilterSupporter(ref parentDisList, (skillParameter.eSkillFilterType)filterKizunaList[i], curPartyIdx);
                }
            }

            //フィルタリングして
            if (parentSecList.Count > 0)
            {
                // Sorting is skipped for empty lists. The result still puts eligible cards first
                // and under-level cards last.
                SortSupporter(ref parentSecList, sort, order);
            }
            if (parentDisList.Count > 0)
            {
                SortSupporter(ref parentDisList, sort, order);
            }

            for (int i = 0; i < parentDisList.Count; ++i)
            {
                parentSecList.Add(parentDisList[i]);
            }
            // The current supporter is pinned first whatever the filters and sort order, matching
            // the unfiltered branch.
            if (tmpData != null)
            {
                parentSecList.Insert(0, tmpData);
            }

            return parentSecList;
        }
    }
    //合成ベース取得
    public List<MemberData> GetComposeBaseList(ListType listType, SortType sort, SortOrder order, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        // Excludes SP entries, filters, then returns null instead of an empty list when nothing is
        // left.
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[_mainPartyIdx].Count; ++i)
        {
            if (_memberList[_mainPartyIdx][i]._type != PartyManager.CharacterType.SP)
            {
                tmpList.Add(_memberList[_mainPartyIdx][i]);
            }
        }

        tmpList = GetFilterList(ref tmpList, category, filterList, filterHomeList, filterAbilityList, listType);

        if (tmpList.Count == 0) return null;

        SortCards(ref tmpList, sort, order);
        return tmpList;
    }

    //武器スキン対象リスト取得
    public List<MemberData> GetWeaponSkinBaseList(ListType listType, SortType sort, SortOrder order, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        // Copies the non-SP members of the main set, as the compose base list does.
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[_mainPartyIdx].Count; ++i)
        {
            if (_memberList[_mainPartyIdx][i]._type != PartyManager.CharacterType.SP)
            {
                tmpList.Add(_memberList[_mainPartyIdx][i]);
            }
        }

        // NO_BADGE is added to the caller's filterList for this call only, when it lacks it, and
        // removed afterwards. It also makes the normal filter branch run even when the caller passed
        // no filters.
        bool addNoBadge = !filterList.Contains((int)FilterType.NO_BADGE);
        // filterList must not be null here, since Contains is called on it before any check.
        if (addNoBadge)
        {
            filterList.Add((int)FilterType.NO_BADGE);
        }

        // _curfilterList now refers to the caller's list, so removing NO_BADGE afterwards also
        // removes it from _curfilterList.
        tmpList = GetFilterList(ref tmpList, category, filterList, filterHomeList, filterAbilityList, listType);

        if (addNoBadge)
        {
            filterList.Remove((int)FilterType.NO_BADGE);
        }

        // Returns null when nothing passes the filters.
        if (tmpList.Count == 0) return null;

        SortCards(ref tmpList, sort, order);
        return tmpList;
    }

    //合成素材リスト取得
    public List<MemberData> GetComposeResourceList(ListType listType, SortType sort, SortOrder order, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[_mainPartyIdx].Count; ++i)
        {
            // Selection uses _composeType instead of _type, so only members whose compose type is
            // Party are left out. SP entries stay in this list.
            if (_memberList[_mainPartyIdx][i]._composeType != CharacterType.Party)
            {
                tmpList.Add(_memberList[_mainPartyIdx][i]);
            }
        }

        // Always uses the normal filter category, whatever the screen's current category.
        tmpList = GetFilterList(ref tmpList, FilterCategoryType.Filter_Normal, filterList, filterHomeList, filterAbilityList, listType);
        if (tmpList.Count == 0) return null;

        SortCards(ref tmpList, sort, order);
        return tmpList;
    }

    //カード検索ベース取得
    public List<MemberData> GetSearchBaseList(ListType listType, SortType sort, SortOrder order, FilterCategoryType category, List<int> filterList, List<int> filterHomeList, List<int> filterAbilityList)
    {
        // Same selection, filtering and null-on-empty result as GetComposeBaseList, kept as a
        // separate entry point for the search screen.
        List<MemberData> tmpList = new List<MemberData>();
        for (int i = 0; i < _memberList[_mainPartyIdx].Count; ++i)
        {
            if (_memberList[_mainPartyIdx][i]._type != PartyManager.CharacterType.SP)
            {
                tmpList.Add(_memberList[_mainPartyIdx][i]);
            }
        }

        tmpList = GetFilterList(ref tmpList, category, filterList, filterHomeList, filterAbilityList, listType);

        // A null return, rather than an empty list, means no card matched.
        if (tmpList.Count == 0) return null;

        SortCards(ref tmpList, sort, order);
        return tmpList;
    }
}
