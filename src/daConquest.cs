/*
 * Holds the client-side state of a subjugation quest event and answers queries about it. The state
 * covers the server data record, the current list of expedition targets, the expedition block
 * tables and one stored party formation per party set. Several members read the shared
 * `DataManager.conquest` instance and the global `DataManager.gameinfo.subjugation` list, not only
 * this object. Event choice is time-based: among events whose window contains the server time, the
 * one with the latest `event_end` wins. The "pre" setters store values before new data arrives,
 * and the effect checks compare fresh data against them, so the setters must run first.
 * `ConquestPartyDeck` copies ten stored deck slots into `forms`; the remaining classes hold data
 * for fever/rush, cover election results and event abilities.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Many members dereference `data`, `conquestEventList` or `subjugation_expedition_info` without a
/// null check. Callers must assign those before using such queries.
/// </summary>
public class daConquest
{
    /// <summary>
    /// 討伐クエストの情報
    /// </summary>
    public ConquestData						data;					//雑多なデータ
	/// <summary>
	/// The current expedition targets. `ClearProgress` and `changeOpenFlag` can set it to null,
	/// while most queries below loop over it unchecked.
	/// </summary>
	public ConquestParam[]					conquestEventList;		//クエスト一覧
	/// <summary>
	/// Sized to `PartyManager._maxPartySetNum` in the constructor. Every slot is filled there, so
	/// `GetPartyForm` can index it without null checks.
	/// </summary>
	public PartyForm[]						forms = null;
	/// <summary>
	/// Written by `ConquestPartyDeck.update`. `GetPartyForm` only refills party 0 from the saved
	/// arrays while this is 0.
	/// </summary>
	public int								nowFormIdx;

    public string total_point_reward_text;
	/// <summary>
	/// Searched by `subjugation_id` in `getCurrentExpenditionData`, and scanned block by block in
	/// the block lookups, which need it non-null.
	/// </summary>
	public ConquestExpenditionData[] subjugation_expedition_info;	//遠征一覧
	/// <summary>
	/// 討伐クエスト遂行情報
	/// </summary>
	public int								fullAttack;
	/// <summary>
	/// Becomes 1 when the shared instance was inside its bravery time at lock time, and 0
	/// otherwise.
	/// </summary>
	public int								bravery;
	
	/// <summary>
	/// 一時的に記録しておくパーティ情報
	/// </summary>
	public long[]							mainForm;
	public long[]							subForm;
	public long[]							supportersMain;
	public long[]							supportersSub;
	
	/// <summary>
	/// `GetPartyForm` treats a null deck, a null `mainForm0`, or `mainForm0[0]` equal to -1 as "no
	/// stored party 0".
	/// </summary>
	public ConquestPartyDeck				deck = null;
	
	/// <summary>
	/// クエスト一覧開閉フラグ
	/// </summary>
	public bool								listEnable;
	
	/// <summary>
	/// 演出内容制御用
	/// </summary>
	private int								preExpeditionCnt = 0;
	/// <summary>
	/// Set by `Dawn` and `setExpedition`, and recomputed from the reward point by `isExpedition`.
	/// </summary>
	private bool							newExpedition = false;			//遠征画面が初起動かどうか
	private int								preEnemyNum = 0;
	/// <summary>
	/// Starts at 0, so before any snapshot every future `escape_at` counts as new in
	/// `isSettleEffect`.
	/// </summary>
	private int								preSettledTime;
	private bool							rareEffectFlag = false;
	private bool							settleEffectFlag = false;
	private int								preRewardPointId = 0;
	private int								preHonorPoint = 0;
	private int								preTreasureBox = 0;
	private int								preReachedExpeditionCnt = 0;	//既出現遠征の記録
	/// <summary>
	/// A value of -1 means no battle has been recorded yet.
	/// </summary>
	private int								preBattleBaseId = -1;			//前回戦闘した遠征ベースID
	/// <summary>
	/// Set by `execConquestTarget` and cleared by `ClearProgress`. A null value makes
	/// `CurrentPartyIdx` return 0 and `isExpeditionOtherField` return false.
	/// </summary>
	public ConquestParam					execCurrent;					//現在プレイしている遠征の敵情報ポインタ
	private int								rewardItemId = 0;
	private long							rewardItemVal = 0;
	private TreasureKind					rewardItemType = TreasureKind.item;
	private TreasureType					rewardTreasureType = TreasureType.Normal;
    /// <summary>
    /// 遠征タイムアタック用
    /// </summary>
    private bool isRare = false;

    /// <summary>
    /// 遠征バトル中に使った勇気の数
    /// </summary>
    public int useBraveNum = 0;


    /// <summary>
    /// Every slot starts at -1, the empty marker that the party readers skip. The lengths 4, 2, 4,
    /// 2 must match those of each form, because `GetPartyForm` and `overwriteDeck` copy using these
    /// lengths.
    /// </summary>
    public daConquest()
    {
        mainForm = new long[] { -1, -1, -1, -1 };
        subForm = new long[] { -1, -1 };
        supportersMain = new long[] { -1, -1, -1, -1 };
        supportersSub = new long[] { -1, -1 };

        // One `PartyForm` per party set. `ConquestPartyDeck` writes indexes 0 to 9, so that code
        // needs at least ten sets.
        forms = new PartyForm[PartyManager._maxPartySetNum];
        for (int i = 0; i < forms.Length; i++)
        {
            forms[i] = new PartyForm();
            forms[i].mainForm = new long[] { -1, -1, -1, -1 };
            forms[i].subForm = new long[] { -1, -1 };
            forms[i].supMainForm = new long[] { -1, -1, -1, -1 };
            forms[i].supSubForm = new long[] { -1, -1 };
        }
    }
	
	/// <summary>
	/// 討伐クエスト受諾判定。最新のバトルコマンドでクエスト中かどうか見ているので注意
	/// </summary>
	public bool isValid()
	{
        // True only when `data.subjugation_id` is non-zero, so an id of 0 means no accepted quest.
        // `data` must not be null.
        bool flag = false;
        if (data.subjugation_id != 0)
        {
            flag = true;
        }
        return flag;
	}
	
	/// <summary>
	/// 終了後のクリア
	/// </summary>
	public void clearMaster()
	{
		// Clears the expedition table of the shared instance, not necessarily this object's.
		// `getCurrentExpenditionData` on that instance then returns null until the table is
		// assigned again.
		DataManager.conquest.subjugation_expedition_info = null;
	}

	/// <summary>
	/// 現在の遠征データを返す
	/// </summary>
	public ConquestExpenditionData getCurrentExpenditionData()
	{
        if (subjugation_expedition_info == null)
        {
            return null;
        }

        // `id` stays 0 when no current event is found, so only an entry whose `subjugation_id` is
        // 0 could then match.
        int id = 0;
        if (DataManager.conquest.getCurrentCoquestEventData() != null)
        {
            id = DataManager.conquest.getCurrentCoquestEventData().subjugation_id;
        }
		
		// Linear search that returns the first entry whose id matches, or null after the loop.
		for (int i = 0; i < subjugation_expedition_info.Length; i++)
		{
            if (subjugation_expedition_info[i].subjugation_id == id)
            {
                return subjugation_expedition_info[i];
            }
		}

        return null;
	}

	/// <summary>
	/// 指定の遠征回数がどの遠征ブロックに該当するか返す
	/// </summary>
	public ConquestBlockData getCurrentBlock (int expedition_cnt)
	{
		// Returns the first block, across all expedition entries in order, whose inclusive range
		// start..end contains `expedition_cnt`. For example, with blocks 1–10 and 11–20, a count
		// of 10 gives the first block and 11 the second. Null is returned when no range matches.
		bool found = false;
        ConquestBlockData ret = null;
		for (int i = 0; i < subjugation_expedition_info.Length; i++)
		{
            for (int j = 0; j < subjugation_expedition_info[i].blocks.Length; j++)
            {
                if (subjugation_expedition_info[i].blocks[j].start_expedition_cnt <= expedition_cnt &&
                    subjugation_expedition_info[i].blocks[j].end_expedition_cnt >= expedition_cnt)
                {
                    // `break` only leaves the inner loop; the `found` flag stops the outer one.
                    ret = subjugation_expedition_info[i].blocks[j]; found = true; break;
                }
            }

            if (found)
            {
                break;
            }
		}
        
        return ret;
	}
    /// <summary>
    /// 指定の遠征回数がどの遠征ブロックに該当するか返す
    /// </summary>
    public int getBlockNum(int expedition_cnt)
    {
        // Uses the same search as `getCurrentBlock`, but returns the block's index inside its own
        // entry, not an index across all entries. The result is 0 both when the first block
        // matches and when nothing matches.
        bool found = false;
        int ret = 0;
        for (int i = 0; i < subjugation_expedition_info.Length; i++)
        {
            for (int j = 0; j < subjugation_expedition_info[i].blocks.Length; j++)
            {
                if (subjugation_expedition_info[i].blocks[j].start_expedition_cnt <= expedition_cnt &&
                    subjugation_expedition_info[i].blocks[j].end_expedition_cnt >= expedition_cnt)
                {
                    ret = j;
                    found = true;
                    break;
                }
            }

            if(found)
            {
                break;
            }
        }

        return ret;
    }
	/// <summary>
	/// 現在自身がどの遠征ブロックに所属するか返す
	/// </summary>
	public int getCurrentBlockNum ()
	{
		// Equivalent to `getBlockNum(data.expedition_cnt)`, so `data` must be set as well as the
		// expedition table.
		bool found = false;
		int ret = 0;
		for (int i = 0; i < subjugation_expedition_info.Length; i++)
		{
			for (int j = 0; j < subjugation_expedition_info[i].blocks.Length; j++) {
				if (subjugation_expedition_info[i].blocks[j].start_expedition_cnt <= data.expedition_cnt &&
					subjugation_expedition_info[i].blocks[j].end_expedition_cnt >= data.expedition_cnt) {
					ret = j; found = true; break;
				}
			}
			
			if(found)
			{
				break;
			}
		}
		
		return ret;
	}
    /// <summary>
    /// 勇気の残り回復時間
    /// </summary>
    public int braveryTime 
	{
		get {
            // Positive while bravery time remains, and zero or negative once `data.bravely_time`
            // has passed, in the same units as `getServerTime`.
            return data.bravely_time - DataManager.getServerTime();
		}
	}
	
	/// <summary>
	/// 倍速フラグ
	/// </summary>
	public bool isbraveryTime
	{
		get {
            bool flag = false;
            // True only while `braveryTime` is strictly positive.
            if (braveryTime > 0)
            {
                flag = true;
            }
            return flag;
		}
	}
	
	/// <summary>
	/// 勇気最大数(フルまでの回復時間)
	/// </summary>
	public int braveFillTime
	{
		get{
            // Non-zero only while an event is open by server time; otherwise it returns 0 and
            // `braveNow` reports a full bar. The event check uses the shared instance, but the
            // refill time comes from this object's `data`.
            if( DataManager.conquest.getCoquestEventData() != null ) {
                return data.cmdRefillTime - DataManager.getServerTime();
            } else {
                return 0;
            }
		}
	}
	
	/// <summary>
	/// 現勇気数
	/// </summary>
	public int braveNow
	{
		get{
            // Returns 6 when no event is open. Otherwise each whole or partial `recovery_time`
            // still to wait removes one point from `cmdMax`. For example, with `cmdMax` 5,
            // `recovery_time` 600 and 1300 left: 1300/600 = 2 gives 3, and the remainder 100 drops
            // it to 2. With 1200 left the result is 3. `recovery_time` must be non-zero for the
            // division.
            int	cmd = 6;
            if (DataManager.conquest.getCoquestEventData() != null)
            {
                int cmdMax = DataManager.conquest.getCoquestEventData().cmdMax;
                cmd = cmdMax;
                int time = braveFillTime;
                if (time > 0)
                {
                    cmd = cmdMax - time / DataManager.conquest.getCoquestEventData().recovery_time;
                    //端数は繰り上げ
                    if (time % DataManager.conquest.getCoquestEventData().recovery_time != 0)
                    {
                        cmd--;
                    }
                }
            }
            return cmd;
		}
	}
	/// <summary>
	/// フィーバー残り時間
	/// </summary>
	public int bonusTime
    {
		get {
			// Needs `data.rare_expedition` to be non-null. The result is negative after
			// `escape_at` has passed.
			return data.rare_expedition.escape_at - DataManager.getServerTime();
		}
	}
    /// <summary>
    /// 遠征クエスト終了時にクリア
    /// </summary>
    public void ClearProgress()
    {
        // Dropping `execCurrent` makes `CurrentPartyIdx` fall back to 0 and
        // `isExpeditionOtherField` return false until a new target is locked.
        listEnable = false;
        conquestEventList = null;
        execCurrent = null;
    }
	/// <summary>
	/// 対象の遠征をロックする
	/// </summary>
	public void execConquestTarget(ConquestParam info, int full)
	{
		// Stores the target itself, so later queries read that same `ConquestParam`. The bravery
		// flag is taken from the shared instance's timer at this moment and is not refreshed
		// afterwards.
		execCurrent = info;
		
		//フルアタック
		fullAttack = full;
		//勇気
		if(DataManager.conquest.isbraveryTime)
		{
			bravery = 1;
		}
		else
		{
			bravery = 0;
		}		   
	}

	/// <summary>
	/// 指定のパーティ番号が遠征中か
	/// </summary>
	public bool isExpeditionParty(int party_idx)
	{
        // Negative indexes are rejected at once. Entries with `deck_id` below 0 (set to -1 by
        // `Dawn`) are skipped, so they never count as a party in use. `conquestEventList` must be
        // non-null.
        bool flag = false;
        if (party_idx < 0)
        {
            return flag;
        }
		for(int i = 0; i < conquestEventList.Length; i++)
		{
            if (conquestEventList[i].deck_id < 0)
            {
                continue;
            }

            if (conquestEventList[i].deck_id == party_idx)
            {
                flag = true;
                break;
            }
		}

        return flag;
	}

	/// <summary>
	/// Returns true when any main, sub or supporter character of `party_idx` also appears in
	/// another party that `isExpeditionParty` reports as busy. Characters match by equal card ID or
	/// through `IsSameCharacter`. `party_idx` must be inside `forms`, because `GetPartyCharaID`
	/// returns null otherwise and `Length` is then read on it.
	/// </summary>
	public bool isExpenditionPartyMember(int party_idx)
	{
		int[] thisRecruits = GetPartyCharaID(party_idx);
		int[] thisSupporters = GetSupportersCharaID(party_idx);

		bool dupflag = false;
		// Checks each other party set; the party being tested is skipped so it is not compared
		// with itself.
		for (int i = 0; i < PartyManager._maxPartySetNum; i++) {
            if (i == party_idx)
            {
                continue;
			}

            if (isExpeditionParty(i))
            {
                int[] ExpeditionRecruits = GetPartyCharaID(i);
                int[] ExpeditionSupporters = GetSupportersCharaID(i);
					
				// Recruits are compared first against the busy party's members and then against
				// its supporters. The `dupflag` breaks carry a hit out of each nested loop.
				for (int k=0; k < thisRecruits.Length; k++) {
					for (int l=0; l < ExpeditionRecruits.Length; l++) {
						if (thisRecruits[k] == ExpeditionRecruits[l] || IsSameCharacter(thisRecruits[k],ExpeditionRecruits[l])) {
							dupflag = true;
							break;
						}
					}
					
					if (!dupflag) {
						for (int l=0; l < ExpeditionSupporters.Length; l++) {
							if (thisRecruits[k] == ExpeditionSupporters[l] || IsSameCharacter(thisRecruits[k],ExpeditionSupporters[l])) {
								dupflag = true;
								break;
							}
						}
					}
					
					if (dupflag) {
						break;
					}
				}
					
				// Supporters of the tested party are compared only when no recruit already
				// matched.
				if (!dupflag) {
					for (int k=0; k < thisSupporters.Length; k++) {
						for (int l=0; l < ExpeditionRecruits.Length; l++) {
							if (thisSupporters[k] == ExpeditionRecruits[l] || IsSameCharacter(thisSupporters[k],ExpeditionRecruits[l])) {
								dupflag = true;
								break;
							}
						}
						
						if (!dupflag) {
							for (int l=0; l < ExpeditionSupporters.Length; l++) {
								if (thisSupporters[k] == ExpeditionSupporters[l] || IsSameCharacter(thisSupporters[k],ExpeditionSupporters[l])) {
									dupflag = true;
									break;
								}
							}
						}
						
						if (dupflag) {
							break;
						}
					}
				}
			}
		}		
		return dupflag;
	}
	
	/// <summary>
	/// Both IDs are mapped through `getSrcCharaId`. Two cards are the same when both sources are
	/// positive and equal, when the IDs are equal, or when one card's ID equals the other's source.
	/// For example, if card 7's source is 3, it matches card 3 and any card whose source is 3.
	/// </summary>
	private bool IsSameCharacter(int cid1, int cid2)
	{
		int csrcid1 = DataManager.chara.getSrcCharaId(cid1);
		int csrcid2 = DataManager.chara.getSrcCharaId(cid2);
		if( (csrcid1 > 0 && csrcid2 > 0 && csrcid1 == csrcid2) || (cid1 == cid2) || (cid1 == csrcid2) || (csrcid1 == cid2)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定のパーティ番号が現在遠征中の場所と異なる遠征場所で遠征中か
	/// </summary>
	public bool isExpeditionOtherField(int party_idx)
	{
		// False when the list is empty or no target is locked. Otherwise it is true when some
		// entry uses this deck at a `base_id` other than the locked target's.
		bool flag = false;
		if(conquestEventList.Length <= 0 || execCurrent == null)
		{
			return false;
		}
		for(int i = 0; i < conquestEventList.Length; i++)
		{
			if(conquestEventList[i].deck_id == party_idx && 
			   conquestEventList[i].base_id != execCurrent.base_id)
			{
				flag = true;
				break;
			}
		}
		
		return flag;
	}

	/// <summary>
	/// ボス戦かどうか
	/// </summary>
	public bool isBossBatlte()
	{
		// True as soon as any entry has `formidable_flag` set; an empty list gives false.
		bool flag = false;
		for(int i = 0; i < conquestEventList.Length; i++)
		{
			if(conquestEventList[i].formidable_flag)
			{
				flag = true;
				break;
			}
		}
		
		return flag;
	}

	/// <summary>
	/// レア演出対象かどうか
	/// </summary>
	public bool isRareEffect()
	{
		// True only when an enemy count was recorded (`setPreEnemyNum`), the expedition count is
		// unchanged since `setPreExpeditionCnt`, and the list has grown. For example, recorded 3
		// enemies at count 5, now 4 entries at count 5 gives true; if the count moved to 6 it
		// gives false. The result is also cached in `rareEffectFlag`.
		if(preEnemyNum != 0 && 
		   preExpeditionCnt == data.expedition_cnt && 
		   preEnemyNum < conquestEventList.Length
		   )
		{
			rareEffectFlag = true;
		} else {
			rareEffectFlag = false;
		}
		
		return rareEffectFlag;
	}

	/// <summary>
	/// 決着演出対象かどうか
	/// </summary>
	public bool isSettleEffect()
	{
		// `escape_at` must be set, later than the value saved by `setPreSettledTime`, and still in
		// the future. Once `setPreSettledTime` records a given `escape_at`, that same value no
		// longer triggers the effect.
		if(data != null && data.rare_expedition != null &&
		   data.rare_expedition.escape_at != 0 && preSettledTime < data.rare_expedition.escape_at && DataManager.getServerTime() < data.rare_expedition.escape_at) {
			settleEffectFlag = true;
		} else {
			settleEffectFlag = false;
		}
		
		return settleEffectFlag;
	}

	/// <summary>
	/// レアバトル期間かどうか
	/// </summary>
	public bool isRareBatlte()
	{
        bool flag = false;
		// True if any entry is flagged `rare`.
		for(int i = 0; i < conquestEventList.Length; i++)
		{
			if(conquestEventList[i].rare)
			{
                flag = true;
				break;
			}
		}
		
		return flag;
	}

    /// <summary>
    /// レアバトル数
    /// </summary>
    public int getRareBatlteNum()
    {
        int rareNum=0;
        // Counts the rare entries; an empty list gives 0.
        for (int i = 0; i < conquestEventList.Length; i++)
        {
            if (conquestEventList[i].rare)
            {
                rareNum++; 
            }
        }
        return rareNum;
    }

	/// <summary>
	/// レアバトルの中で出現かどうか
	/// </summary>
	public bool isRareBatlteOnly()
	{
		bool flag = false;
		for(int i = 0; i < conquestEventList.Length; i++)
		{
			// Like `isRareBatlte`, but ignores rare entries whose status is 4.
			if(conquestEventList[i].rare && conquestEventList[i].status != 4)
			{
				flag = true;
				break;
			}
		}
		
		return flag;
	}

	/// <summary>
	/// 討伐イベントが開始されているかどうか
	/// </summary>
	public bool isConquestOpen()
	{
		bool flag = false;
		
		// Depends only on whether `data` has been assigned, not on any event time.
		if(data != null)
		{
			flag = true;
		}
		
		return flag;
	}

	/// <summary>
	/// 遠征で使用したパーティ番号の保持
	/// 他のシーンへ飛んで戻ってくると、外部呼び出しで配列が0に戻る為保持が必要
	/// </summary>
	public int CurrentPartyIdx()
	{
        // With no locked target this returns party 0, so callers get the first party by default.
        if (execCurrent == null)
        {
            return 0;
        }
        else
        {
            return execCurrent.deck_id;
        }
	}

    public ConquestParam findConquestParam(int conquestID)
    {
        if (conquestEventList == null)
        {
            return null;
        }

        // Matches on `base_id`. The loop stops at the first null entry, so entries after a null
        // are never searched.
        foreach (ConquestParam param in conquestEventList)
        {
			if (param == null)
			{
				break;
			}

            if (conquestID == param.base_id)
            {
                return param;
            }
        }

        return null;
    }
    /// <summary>
    /// リストを開いたかどうかのフラグ操作
    /// </summary>
    /// <returns>変更があったかどうか</returns>
    public bool changeOpenFlag(bool _isOpen)
    {
        // Opening always sets the flag. Closing takes effect only when the list is null or empty,
        // and then also normalises the list to null; with entries present the flag stays as it
        // was. The return value is true only when the flag actually changed, so opening an already
        // open list returns false.
        bool wasEnabled = listEnable;
        
        if (_isOpen)
        {   
            listEnable = true;
        }
        else if (conquestEventList == null || conquestEventList.Length == 0)
        {
            listEnable = false;
            conquestEventList = null;
        }

        return !(wasEnabled == listEnable);
    }

    /// <summary>
    /// 討伐クエストリストが存在するかどうか
    /// </summary>
    public bool active
    {
        get {
            // Empty and null lists both count as inactive.
            return conquestEventList != null && conquestEventList.Length > 0;
        }
    }

    public int getLastExpenditionNum()
    {
        // Returns the `end_expedition_cnt` of the last block of the current expedition entry, or 0
        // when there is no current entry. That entry's `blocks` array must not be empty.
        int retval = 0;

        int lastIdx = 0;
        if (getCurrentExpenditionData() != null) 
        {
            lastIdx = getCurrentExpenditionData().blocks.Length - 1;
        }

        ConquestBlockData lastBlockData = null; 
        if (getCurrentExpenditionData() != null) 
        {
            lastBlockData = getCurrentExpenditionData().blocks[lastIdx]; 
        }

        if (lastBlockData != null)
        {
            retval = lastBlockData.end_expedition_cnt;
        }

        return retval;
    }

    public FirstClearReward getCurrentFirstClearReward()
    {
        FirstClearReward retval = null;

        // Needs current expedition data and `data`. It returns the first reward, in array order,
        // whose `num` is at least the next reach count. For example, with 4 reached and nums 3, 5,
        // 10, it returns the reward for 5. Null is returned when none qualifies.
        FirstClearReward[] rewards = getCurrentExpenditionData().first_clear_reward;
        int current_reach = data.reached_expedition_cnt + 1;
        for (int i = 0; i < rewards.Length; i++)
        {
            if (rewards[i].num >= current_reach)
            {
                retval = rewards[i];
                break;
            }
        }

        return retval;
    }
	
	/// <summary>
	/// 指定の遠征IDのConquestParamを削除する
	/// </summary>
	public void removeConquestParam(int baseID)
	{
		if (conquestEventList == null)
		{
			return;
		}
		
		// Rebuilds the array keeping null entries and every entry whose `base_id` differs. All
		// entries with the given id are removed, not just the first.
		List<ConquestParam> list = new List<ConquestParam>();
		foreach (ConquestParam param in conquestEventList)
		{
			if (param == null || param.base_id != baseID)
			{
				list.Add(param);
			}
		}
		
		conquestEventList = list.ToArray();
	}

    /// <summary>
    /// 黄昏チェック
    /// </summary>
    public bool isDusk()
    {
        return false;
    }

    /// <summary>
    /// 今夜終了チェック
    /// </summary>
    public bool isTurnEnd()
    {
        bool flag = false;
        // Requires every entry to be turn-ended and the shared instance's `data.trying` to be set.
        if (isAllEnd() && DataManager.conquest.data.trying)
        {
            flag = true;
        }
        return flag;
    }

    public bool isAllEnd()
    {
        // An empty list gives true. A null list cannot be iterated, so `conquestEventList` must be
        // set.
        bool flag = true;
        ConquestParam[] list = conquestEventList;
        foreach(ConquestParam param in list)
        {
            if (!param.turn_end)
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    public int getNotClearNum()
    {
        // Counts entries whose status is anything other than 1.
        int count = 0;
        ConquestParam[] list = conquestEventList;
        foreach(ConquestParam param in list)
        {
            if (param.status != 1) {
                count++;
            }
        }
        return count;
    }

    public bool isAllClear()
    {
        // True when every entry has status 1, including the empty-list case.
        bool flag = true;
        ConquestParam[] list = conquestEventList;
        foreach (ConquestParam param in list)
        {
            if (param.status != 1)
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    public bool isAllNotEnd()
    {
        // True when no entry is turn-ended; an empty list also gives true.
        bool flag = true;
        ConquestParam[] list = conquestEventList;
        foreach (ConquestParam param in list)
        {
            if (param.turn_end)
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// 夜明け演算
    /// </summary>
    public void Dawn()
    {
        // Acts only when every entry is cleared. It then frees all deck assignments, so
        // `isExpeditionParty` reports no party as busy, and marks a new expedition.
        if (isAllClear())
        {
            for (int i = 0; i < conquestEventList.Length; i++)
            {
                // 遠征開始時にdeckIDは使わないので-1のまま
                conquestEventList[i].deck_id = -1;
            }
            newExpedition = true;
        }
    }

    public bool isExpedition ()
    {
        // Recomputes the flag from the stored reward point alone, so a value set earlier by `Dawn`
        // or `setExpedition` is replaced here.
        newExpedition = false;
        if (getRewardPoint () > 0) {
            newExpedition = true;
        }
        return newExpedition;
    }

    public void setExpedition(bool flag)
    {
        newExpedition = flag;
    }
	
	/// <summary>
	/// 討伐回数の記録
	/// </summary>
	public void setPreExpeditionCnt()
	{
		// Snapshot read by `isRareEffect`; nothing is recorded while `data` is null.
		if(data != null)
		{
			preExpeditionCnt = data.expedition_cnt;
		}
	}

	/// <summary>
	/// 出現敵数の記録
	/// </summary>
	public void setPreEnemyNum()
	{
		// A null or empty list leaves the previous count in place, and a count of 0 disables
		// `isRareEffect`.
		if(conquestEventList != null && conquestEventList.Length > 0)
		{
			preEnemyNum = conquestEventList.Length;
		}
	}

	/// <summary>
	/// 討伐終了になるまでのカウントを記録
	/// </summary>
	public void setPreSettledTime()
	{
		// Only a positive `escape_at` is recorded, so a finished or absent rare expedition keeps
		// the old snapshot.
		if(data != null && data.rare_expedition != null && data.rare_expedition.escape_at > 0) {
			preSettledTime = data.rare_expedition.escape_at;
		}
	}

	/// <summary>
	/// 報酬ポイントアイテムデータの保存
	/// </summary>
	public void setRewardPoint(int id, int point, int treasure)
	{
		// The stored point is what `isExpedition` tests for a value above 0.
		preRewardPointId = id;
		preHonorPoint = point;
		preTreasureBox = treasure;
	}

	/// <summary>
	/// 前回保持した報酬ポイントのアイテムID
	/// </summary>
	public int getRewardPointId()
	{
		return preRewardPointId;
	}
		
	/// <summary>
	/// 報酬ポイントの加算ポイント数
	/// </summary>
	public int getRewardPoint()
	{
		return preHonorPoint;
	}
		
	/// <summary>
	/// 報酬ポイントの加算宝箱数
	/// </summary>
	public int getTreasureTyupe()
	{
		// Returns the treasure count passed as the third argument of `setRewardPoint`.
		return preTreasureBox;
	}

	/// <summary>
	/// 報酬アイテムの保存
	/// </summary>
	public void setRewardItem (int id, long val, TreasureKind type, TreasureType box)
	{
		// Kept until `resetRewardItem` restores the same defaults as the field initialisers.
		rewardItemId = id;
		rewardItemVal = val;
		rewardItemType = type;
		rewardTreasureType = box;
	}

	/// <summary>
	/// 報酬アイテムのID
	/// </summary>
	public int getRewardItemId ()
	{
		return rewardItemId;
	}
		
	/// <summary>
	/// 報酬アイテムの数量
	/// </summary>
	public long getRewardItemNum ()
	{
		return rewardItemVal;
	}
	
	/// <summary>
	/// 報酬アイテムの種類
	/// </summary>
	public TreasureKind getRewardItemType()
	{
		return rewardItemType;
	}
		
	/// <summary>
	/// 報酬アイテムのボックス種類
	/// </summary>
	public TreasureType getRewardBoxType()
	{
		return rewardTreasureType;
	}
		
	/// <summary>
	/// 報酬アイテムのリセット
	/// </summary>
	public void resetRewardItem()
	{
		rewardItemId = 0;
		rewardItemVal = 0;
		rewardItemType = TreasureKind.item;
		rewardTreasureType = TreasureType.Normal;
	}

	/// <summary>
	/// 前回戦闘した遠征ベースIDの保持（戦闘後リザルトで次の遠征に向かう際に次の遠征の出現報告エフェクトを回避する為）
	/// </summary>
	public void setPreBattleBaseId(int id)
	{
		preBattleBaseId = id;
	}
	
	/// <summary>
	/// 前回戦闘した遠征ベースIDの取得
	/// </summary>
	public int getPreBattleBaseId()
	{
		return preBattleBaseId;
	}

	/// <summary>
	/// 既出現遠征の記録
	/// </summary>
	public void setPreReachedExpeditionCnt()
	{
		// Snapshot compared by `isAlreadyCleared`; nothing is recorded while `data` is null.
		if(data != null)
		{
			preReachedExpeditionCnt = data.reached_expedition_cnt;
		}
	}

	public int getPreeReachedExpeditionCnt()
	{
		return preReachedExpeditionCnt;
	}

	/// <summary>
	/// 出現済み遠征かどうか
	/// </summary>
	public bool isAlreadyCleared ()
	{
		bool flag = false;
        // True when the reached count has not changed since the snapshot. With the snapshot still
        // at its default 0, it is true while `reached_expedition_cnt` is 0.
        if (data != null && preReachedExpeditionCnt == data.reached_expedition_cnt) {
            flag = true;
        }
		return flag;
	}

    #region メインパーティ操作

    public PartyForm GetPartyForm(int partyIdx)
    {
        // Out-of-range indexes return null, and every party reader below passes that null on.
        if (partyIdx < 0 || partyIdx >= forms.Length)
        {
            return null;
        }

        // 前回報酬から取り直してきた0番目の遠征パーティが無い場合は、クエストの初期パーティを取ってきて挿入しなおす
        if (nowFormIdx == 0 && partyIdx == 0 && (deck == null || deck.mainForm0 == null || deck.mainForm0[0] == -1))
        {                        
            // Writes into the shared instance's `forms[0]` from this object's saved arrays. Loop
            // bounds come from the shared arrays, so their lengths must match the form arrays (4,
            // 2, 4, 2 from the constructor).
            for (int i = 0; i < DataManager.conquest.mainForm.Length; ++i)
            {
                DataManager.conquest.forms[0].mainForm[i] = this.mainForm[i];
            }

            for (int i = 0; i < DataManager.conquest.subForm.Length; ++i)
            {
                DataManager.conquest.forms[0].subForm[i] = this.subForm[i];
            }

            for (int i = 0; i < DataManager.conquest.supportersMain.Length; ++i)
            {
                DataManager.conquest.forms[0].supMainForm[i] = this.supportersMain[i];
            }

            for (int i = 0; i < DataManager.conquest.supportersSub.Length; ++i)
            {
                DataManager.conquest.forms[0].supSubForm[i] = this.supportersSub[i];
            }
        }

        // Returns this object's form, so callers share and can change the stored arrays.
        return forms[partyIdx];
    }

    public long[] GetParty(int partyIdx)
    {
        var form = GetPartyForm(partyIdx);
        if (form == null)
        {
            return null;
        }

        long[] main = form.mainForm;
        long[] sub = form.subForm;

        // Main slots then sub slots are packed, skipping -1 and any index for which
        // `GetCardIDByIndex` returns a negative value, and the result is trimmed. For example,
        // main {5,-1,8,-1} and sub {-1,9}, all valid, give {5,8,9}.
        long[] party = new long[main.Length + sub.Length];

        int idx = 0;
        foreach (long i in main)
        {
            // Index 0 is asserted against, since -1, not 0, marks an empty slot.
            DebugUtils.Assert(i != 0, "無効なCardIndexが指定されました:" + i);
            if (i == -1)
            {
                continue;
            }

            if (DataManager.user.player.GetCardIDByIndex(i) < 0)
            {
                continue;
            }

            party[idx++] = i;
        }

        foreach (long i in sub)
        {
            DebugUtils.Assert(i != 0, "無効なCardIndexが指定されました:" + i);
            if (i == -1)
            {
                continue;
            }

            if (DataManager.user.player.GetCardIDByIndex(i) < 0)
            {
                continue;
            }

            party[idx++] = i;
        }

        Array.Resize<long>(ref party, idx);

        return party;
    }

    /// <summary>
    /// Also returns, position by position, the supporter index paired with each kept member, so
    /// `allParty[k]` and `supIdxs[k]` stay together. The supporter of a skipped member is dropped
    /// with it. It returns false with both outputs null when the index is out of range.
    /// </summary>
    public bool GetParty(int partyIdx, out long[] allParty, out long[] supIdxs)
    {
        allParty = null;
        supIdxs = null;

        var form = GetPartyForm(partyIdx);
        if (form == null)
        {
            return false;
        }

        allParty = new long[form.mainForm.Length + form.subForm.Length];
        supIdxs = new long[form.mainForm.Length + form.subForm.Length];

        int idx = 0;
        // `supMainForm` and `supSubForm` must be at least as long as `mainForm` and `subForm`,
        // because they are indexed by the same `i`.
        for (int i = 0; i < form.mainForm.Length; i++)
        {
            long c = form.mainForm[i];
            long sup = form.supMainForm[i];

            DebugUtils.Assert(c != 0, "無効なCardIndexが指定されました:" + c);

            if (c == -1)
            {
                continue;
            }

            if (DataManager.user.player.GetCardIDByIndex(c) < 0)
            {
                continue;
            }

            allParty[idx] = c;
            supIdxs[idx] = sup;
            idx++;
        }


        for (int i = 0; i < form.subForm.Length; i++)
        {
            long c = form.subForm[i];
            long sup = form.supSubForm[i];

            DebugUtils.Assert(c != 0, "無効なCardIndexが指定されました:" + c);

            if (c == -1)
            {
                continue;
            }

            if (DataManager.user.player.GetCardIDByIndex(c) < 0)
            {
                continue;
            }

            allParty[idx] = c;
            supIdxs[idx] = sup;
            idx++;
        }


        // Both arrays are trimmed to the same count, keeping the pairing intact.
        Array.Resize<long>(ref allParty, idx);
        Array.Resize<long>(ref supIdxs, idx);
        return true;
    }

    /// <summary>
    /// Uses the same filtering as `GetParty`, but returns card IDs from `GetCardIDByIndex` rather
    /// than the stored indexes.
    /// </summary>
    public int[] GetPartyCharaID(int partyIdx)
    {
        var form = GetPartyForm(partyIdx);
        if (form == null)
        {
            return null;
        }

        long[] main = form.mainForm;
        long[] sub = form.subForm;

        int[] party = new int[main.Length + sub.Length];

        int idx = 0;
        foreach (long i in main)
        {
            DebugUtils.Assert(i != 0, "無効なCardIndexが指定されました:" + i);
            if (i == -1)
            {
                continue;
            }

            int cid = DataManager.user.player.GetCardIDByIndex(i);
            if (cid < 0)
            {
                continue;
            }

            party[idx++] = DataManager.user.player.GetCardIDByIndex(i);
        }

        foreach (long i in sub)
        {
            DebugUtils.Assert(i != 0, "無効なCardIndexが指定されました:" + i);
            if (i == -1)
            {
                continue;
            }

            int cid = DataManager.user.player.GetCardIDByIndex(i);
            if (cid < 0)
            {
                continue;
            }

            party[idx++] = DataManager.user.player.GetCardIDByIndex(i);
        }

        Array.Resize<int>(ref party, idx);

        return party;
    }

    /// <summary>
    /// Uses the same filtering and ID lookup, applied to the supporter slots.
    /// </summary>
    public int[] GetSupportersCharaID(int partyIdx)
    {
        var form = GetPartyForm(partyIdx);
        if (form == null)
        {
            return null;
        }

        long[] main = form.supMainForm;
        long[] sub = form.supSubForm;

        int[] spupporters = new int[main.Length + sub.Length];

        int idx = 0;
        foreach (long i in main)
        {
            DebugUtils.Assert(i != 0, "無効なCardIndexが指定されました:" + i);
            if (i == -1)
            {
                continue;
            }

            int cid = DataManager.user.player.GetCardIDByIndex(i);
            if (cid < 0)
            {
                continue;
            }

            spupporters[idx++] = DataManager.user.player.GetCardIDByIndex(i);
        }

        foreach (long i in sub)
        {
            DebugUtils.Assert(i != 0, "無効なCardIndexが指定されました:" + i);
            if (i == -1)
            {
                continue;
            }

            int cid = DataManager.user.player.GetCardIDByIndex(i);
            if (cid < 0)
            {
                continue;
            }

            spupporters[idx++] = DataManager.user.player.GetCardIDByIndex(i);
        }

        Array.Resize<int>(ref spupporters, idx);

        return spupporters;
    }


    #endregion

    #region 討伐クエストイベント関連

    public bool isConquestPlayable()
    {
        // False unless the event list, a current event and a current expedition entry all exist.
        // Among open events, the `isPlayable` of the one ending latest decides. For example, with
        // open events ending at 100 and 200, the second decides. On equal end times the earlier
        // entry is kept, because the comparison is strict.
        bool avilable = false;
        int latest_event_end = 0;
        if (DataManager.gameinfo.subjugation == null)
        {
            return avilable;
        }

        if (DataManager.conquest.getCurrentCoquestEventData() == null ||
            DataManager.conquest.getCurrentExpenditionData() == null)
        {
            return avilable;
        }

        for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
        {
            if (DataManager.getServerTime() >= DataManager.gameinfo.subjugation[i].event_start &&
                DataManager.getServerTime() < DataManager.gameinfo.subjugation[i].event_end &&
                latest_event_end < DataManager.gameinfo.subjugation[i].event_end)
            {
                avilable = DataManager.gameinfo.subjugation[i].isPlayable;
                latest_event_end = DataManager.gameinfo.subjugation[i].event_end;
            }
        }

        return avilable;
    }

    public int getConquestStartDate()
    {
        if (DataManager.gameinfo.subjugation == null)
        {
            return 0;
        }

        // Smallest `event_start` over all events, whether open or not. An empty array gives 0.
        int started = 0;

        for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
        {
            if (i == 0)
            {
                started = DataManager.gameinfo.subjugation[i].event_start;
            }
            else if (DataManager.gameinfo.subjugation[i].event_start < started)
            {
                started = DataManager.gameinfo.subjugation[i].event_start;
            }
        }

        return started;
    }

    public int getConquestEndDate()
    {
        if (DataManager.gameinfo.subjugation == null)
        {
            return 0;
        }

        // Largest `event_end` over all events. Starting from 0 means an empty array, or only
        // non-positive end times, gives 0.
        int latest_event_end = 0;
        for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
        {
            if (latest_event_end < DataManager.gameinfo.subjugation[i].event_end)
            {
                latest_event_end = DataManager.gameinfo.subjugation[i].event_end;
            }
        }
        return latest_event_end;
    }


    /// <summary>
    /// 進行中の討伐クエスト
    /// </summary>
    /// <returns></returns>
    public ConquestEvent getCurrentCoquestEventData()
    {
        // With no accepted quest it falls back to the open event with the latest end, like
        // `getCoquestEventData`. With an accepted quest it returns the event matching
        // `data.subjugation_id`, which may already be outside its time window.
        if (DataManager.gameinfo.subjugation == null)
        {
            return null;
        }

        ConquestEvent retval = null;

        if (!DataManager.conquest.isValid())
        {
            int latest_event_end = 0;
            for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
            {
                if (DataManager.getServerTime() >= DataManager.gameinfo.subjugation[i].event_start &&
                    DataManager.getServerTime() < DataManager.gameinfo.subjugation[i].event_end &&
                    latest_event_end < DataManager.gameinfo.subjugation[i].event_end)
                {
                    retval = DataManager.gameinfo.subjugation[i];
                    latest_event_end = DataManager.gameinfo.subjugation[i].event_end;
                }
            }
            return retval;
        }

        // If no event has the accepted id, the result is null and the check below is skipped.
        for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
        {
            if (DataManager.conquest.data.subjugation_id == DataManager.gameinfo.subjugation[i].subjugation_id)
            {
                retval = DataManager.gameinfo.subjugation[i];
                break;
            }
        }

        // 遠征前に次の討伐が始まり、遠征後引っ張りダッシュすると、次の討伐の報酬が反映されてしまうケースがあるため
        // 終業時間がより遅い開催中の討伐があるならnullを返す
        if (retval != null)
        {
            for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
            {
                if (retval.event_end < DataManager.gameinfo.subjugation[i].event_end &&
                    DataManager.getServerTime() >= DataManager.gameinfo.subjugation[i].event_start &&
                    DataManager.getServerTime() < DataManager.gameinfo.subjugation[i].event_end)
                {
                    retval = null; // 終業時間が別のイベントのほうが長いのでnull
                    break;
                }
            }
        }

        return retval;

    }

    /// <summary>
    /// 現状のサーバ時間から決定される開催中の討伐クエスト
    /// </summary>
    /// <returns></returns>
    public ConquestEvent getCoquestEventData()
    {
        // Ignores the accepted quest and chooses by server time only. Start is inclusive and end
        // exclusive, and the latest-ending open event wins.
        if (DataManager.gameinfo.subjugation == null)
        {
            return null;
        }

        ConquestEvent retval = null;

        int latest_event_end = 0;
        for (int i = 0; i < DataManager.gameinfo.subjugation.Length; ++i)
        {
            if (DataManager.getServerTime() >= DataManager.gameinfo.subjugation[i].event_start &&
                DataManager.getServerTime() < DataManager.gameinfo.subjugation[i].event_end &&
                latest_event_end < DataManager.gameinfo.subjugation[i].event_end)
            {
                retval = DataManager.gameinfo.subjugation[i];
                latest_event_end = DataManager.gameinfo.subjugation[i].event_end;
            }
        }
        return retval;
    }

    /// <summary>
    /// 現在開催中の塔のIDを取得
    /// </summary>
    /// <returns></returns>
    public int getCurrentSuicideId()
    {
        // Returns 0 when there is no current event, following the same selection as
        // `getCurrentCoquestEventData`.
        int ret_id = 0;
        ConquestEvent cq = getCurrentCoquestEventData();
        if (cq == null){
            return ret_id;
        }
        ret_id = cq.suicide_id;
        return ret_id;
    }

    /// <summary>
    /// タイムアタック時のRareExpedition情報を設定する
    /// </summary>
    public void setRareInfo(bool flag)
    {
        isRare = flag;
    }

	/// <summary>
	/// タイムアタック時のRareExpedition情報をリセットする
	/// </summary>
	public void resetRareInfo()
	{
		isRare = false;
	}

    /// <summary>
    /// タイムアタック時のRareExpedition情報を取得
    /// </summary>
    public bool isRareInfo()
    {
        return isRare;
    }

    #endregion
}

#region カスタマイズパーティ
/// <summary>
/// Ten fixed deck slots (0–9), each with main, sub and both supporter arrays. `update` copies them
/// into `DataManager.conquest.forms`, which must therefore have at least ten entries.
/// </summary>
public class ConquestPartyDeck
{
    //抽出済みのパーティ情報
    public int nowFormIdx;
    public long[] mainForm0;
    public long[] subForm0;
    public long[] supportersMain0;
    public long[] supportersSub0;
    public long[] mainForm1;
    public long[] subForm1;
    public long[] supportersMain1;
    public long[] supportersSub1;
    public long[] mainForm2;
    public long[] subForm2;
    public long[] supportersMain2;
    public long[] supportersSub2;
    public long[] mainForm3;
    public long[] subForm3;
    public long[] supportersMain3;
    public long[] supportersSub3;
    public long[] mainForm4;
    public long[] subForm4;
    public long[] supportersMain4;
    public long[] supportersSub4;
    public long[] mainForm5;
    public long[] subForm5;
    public long[] supportersMain5;
    public long[] supportersSub5;
    public long[] mainForm6;
    public long[] subForm6;
    public long[] supportersMain6;
    public long[] supportersSub6;
    public long[] mainForm7;
    public long[] subForm7;
    public long[] supportersMain7;
    public long[] supportersSub7;
    public long[] mainForm8;
    public long[] subForm8;
    public long[] supportersMain8;
    public long[] supportersSub8;
    public long[] mainForm9;
    public long[] subForm9;
    public long[] supportersMain9;
    public long[] supportersSub9;
    
    /// <summary>
    /// With `isReplace`, every slot is rebuilt and null slots end up empty. Without it, slots whose
    /// main array is null keep their current form. Afterwards the shared `nowFormIdx` is copied and
    /// the player's current party type is switched to Conquest.
    /// </summary>
    public void update(bool isReplace)
    {
        overwriteDeck(0, mainForm0, subForm0, supportersMain0, supportersSub0, isReplace);
        overwriteDeck(1, mainForm1, subForm1, supportersMain1, supportersSub1, isReplace);
        overwriteDeck(2, mainForm2, subForm2, supportersMain2, supportersSub2, isReplace);
        overwriteDeck(3, mainForm3, subForm3, supportersMain3, supportersSub3, isReplace);
        overwriteDeck(4, mainForm4, subForm4, supportersMain4, supportersSub4, isReplace);
        overwriteDeck(5, mainForm5, subForm5, supportersMain5, supportersSub5, isReplace);
        overwriteDeck(6, mainForm6, subForm6, supportersMain6, supportersSub6, isReplace);
        overwriteDeck(7, mainForm7, subForm7, supportersMain7, supportersSub7, isReplace);
        overwriteDeck(8, mainForm8, subForm8, supportersMain8, supportersSub8, isReplace);
        overwriteDeck(9, mainForm9, subForm9, supportersMain9, supportersSub9, isReplace);

        DataManager.conquest.nowFormIdx = this.nowFormIdx;
        DataManager.user.player.curPartyType = (int)PartyManager.PartyType.Conquest;
    }

    /// <summary>
    /// Assigns fresh -1 arrays rather than clearing the old ones, so other holders of the old
    /// arrays keep their contents. `idx` must be inside `forms`.
    /// </summary>
    public void remove(int idx)
    {
        DataManager.conquest.forms[idx].mainForm = new long[] { -1, -1, -1, -1 };
        DataManager.conquest.forms[idx].subForm = new long[] { -1, -1 };
        DataManager.conquest.forms[idx].supMainForm = new long[] { -1, -1, -1, -1 };
        DataManager.conquest.forms[idx].supSubForm = new long[] { -1, -1 };
    }

    /*
        記録されているフォーム情報のパーティ,サポーターの情報をコピーします。
        置き換えでない場合、パーティ情報が無いか先頭が無効値のときは無視します
     */
    private void overwriteDeck(int idx, long[] main, long[] sub, long[] supMain, long[] supSub, bool isReplace)
    {
        if(main == null && !isReplace){
            return;
        }

        // The slot is reset to -1 before the checks below. Every return after this point leaves it
        // empty, not unchanged, including a wrong-length main array or `main[0]` of -1 when not
        // replacing.
        DataManager.conquest.forms[idx].mainForm = new long[] { -1, -1, -1, -1 };
        DataManager.conquest.forms[idx].subForm = new long[] { -1, -1 };
        DataManager.conquest.forms[idx].supMainForm = new long[] { -1, -1, -1, -1 };
        DataManager.conquest.forms[idx].supSubForm = new long[] { -1, -1 };

        // パーティ情報がない
        if (main == null || DataManager.conquest.forms[idx].mainForm.Length != main.Length)
        {
            return;
        }
        if (!isReplace && main[0] == -1)
        {
            return;
        }

		// The loop bound is the shared `mainForm` length (4), which equals `main`'s length after
		// the check above.
		for (int i = 0; i < DataManager.conquest.mainForm.Length; ++i)
		{
			DataManager.conquest.forms[idx].mainForm[i] = main[i];
		}
        // The sub array is copied only when its length matches; otherwise the sub slots stay -1.
        if (sub != null && DataManager.conquest.subForm.Length == sub.Length)
        {
            for (int i = 0; i < DataManager.conquest.subForm.Length; ++i)
            {
                DataManager.conquest.forms[idx].subForm[i] = sub[i];
            }
        }
        // Supporter arrays are copied without a length check, so they must hold at least 4 and 2
        // entries respectively.
        if (supMain != null)
        {
            for (int i = 0; i < DataManager.conquest.supportersMain.Length; ++i)
            {
                DataManager.conquest.forms[idx].supMainForm[i] = supMain[i];
            }
        }
        if (supSub != null)
        {
            for (int i = 0; i < DataManager.conquest.supportersSub.Length; ++i)
            {
                DataManager.conquest.forms[idx].supSubForm[i] = supSub[i];
            }
        }
    }
}
#endregion

#region フィーバー・ラッシュ
public class FeverInfo
{
    public FeverType type;
    public int val;
    public int validtime;
}

public class RushInfo
{
    public int validcnt;
}
#endregion

#region 大討伐選挙結果
public class CoverResult
{
    public int cover_id;
    public string name;
    public string text;
    public int rank;
    public int point;
}

public class CoverReward
{
    public ItemDetail[] item_list;
}

public class CoverCurPoint
{
    public long point0;
    public long point1;
    public long point2;

    public void Clear()
    {
        // -1 marks a point as cleared, unlike the 0 that `GetPoint` returns for an out-of-range
        // index.
        point0 = point1 = point2 = -1L;
    }

    public long[] GetPointList()
    {
        return new long[] { point0, point1, point2 };
    }

    /// <summary>
    /// Only the upper bound is checked: `GetPoint(3)` or higher returns 0, and indexes 0–2 map to
    /// `point0`–`point2`.
    /// </summary>
    public long GetPoint(int index)
    {
        long[] list = GetPointList();
        if (list != null && index < list.Length)
        {
            return list[index];
        }
        return 0;
    }
}

#region 大討伐キャラ能力
public class EventAbilityInfo
{
    public int cid; //unique id
    public int skillid; //skill_table 持続効果５番の付け替え
    public int pointid;  //point_id テーブルのポイントを書き換える

    /// <summary>
    /// `pointid` defaults to -1, while `cid` and `skillid` default to 0.
    /// </summary>
    public EventAbilityInfo()
    {
        cid = 0;
        skillid = 0;
        pointid = -1;
    }
}

public class MetaQuestInfo
{
    public int quest_id;
    public int weapon_type;
    public float rate;
}

public class CoverEventAbilityInfo
{
    public int cover_id;
    public MetaQuestInfo[] meta_quest_list;
    public EventAbilityInfo[] sp_cards;
    public int[] start_quest;

    public MetaQuestInfo[] GetMetaQuestInfo(int quest_id)
    {

        // Returns every entry with the given `quest_id`, in list order. Null is returned, not an
        // empty array, when the list is null or nothing matches.
        List<MetaQuestInfo> retval = new List<MetaQuestInfo>();

        if (meta_quest_list == null)
        {
            return null;
        }
        for (int i = 0; i < meta_quest_list.Length; i++)
        {
            if (meta_quest_list[i].quest_id == quest_id)
            {
                retval.Add(meta_quest_list[i]);
            }
        }

        return retval.Count == 0 ? null : retval.ToArray();
    }

    public EventAbilityInfo GetEventAbilityInfo(int chara_id)
    {
        if (sp_cards == null)
        {
            return null;

        }
        // First entry whose `cid` equals the given id, or null when none does.
        for (int i = 0; i < sp_cards.Length; i++)
        {
            if (sp_cards[i].cid == chara_id)
            {
                return sp_cards[i];
            }
        }
        return null;
    }

    public bool IsStartQuest(int quest_id)
    {
        if (start_quest == null)
        {
            return false;
        }
        // Linear membership test; a null list counts as not a start quest.
        for (int i = 0; i < start_quest.Length; i++)
        {
            if (start_quest[i] == quest_id)
            {
                return true;
            }
        }
        return false;
    }


}
#endregion

#endregion
