/*
 * Shows a one-button notice after a quest when the next quest of the same line takes place
 * somewhere else, and reacts to the states reported by the world map and area map panels. The four
 * notice methods read DataManager.quest.lastPlayedQuest, work out the next quest of the matching
 * kind, and build a message. When a message is built they set _state to InfoWait and open
 * _commonDialog, and the dialog callback moves _state back to SelectQuest. UpdateWorldMap and
 * UpdateAreaMap switch on a panel state and then swap maps through CreateMap, start fade
 * transitions whose callbacks hide sibling panels and open helper selection, or hand control to
 * another sequence. The shared fields _state, _commonDialog, the _selected* fields, _execMode and
 * the panel references tie these methods together.
 */
using UnityEngine;

public partial class SeqMap : MonoBehaviour
{
    //================================================================================
    //
    //================================================================================
    private void InformNextMain()
    {
        // The request flag is cleared before any early return, so each call consumes one request
        // whichever path it takes.
        _showNextMainInfo = false;
        // During the tutorial no notice is shown and control goes straight to quest selection.
        if (SequenceManager.IsTutorial())
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        // Only a last-played quest of type Main leads to a notice. A null or non-Main last quest
        // returns to SelectQuest at once.
        QuestDigest curMain = DataManager.quest.lastPlayedQuest;
        QuestDigest nextMain = DataManager.quest.nextMainQuest;
        if (curMain == null || curMain.type != QuestType.Main)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        // info stays empty whenever no notice is due, and the length check at the end uses it to
        // choose between opening the dialog and returning to SelectQuest.
        string info = string.Empty;
        if (nextMain == null) // 次はなし
        {
            // With no next main quest, the wording depends only on whether the last quest has the
            // special-cased id 211015.
            if (curMain.quest_id == 211015) // 最終クエ
            {
                info = "第1部的主要任務到此為止。\n";
                info += "從下一章開始就是第2部。\n";
                info += "在第2部當中將會離開尤古度，前往嶄新的大陸。\n";
                info += "敬請期待！";
            }
            else 
            {
                info = "鎖鏈戰記～絆の新大陸～の\n";
                info += "主線到此。\n";
                info += "玩到最後、\n";
                info += "非常感謝。\n";
                info += "接下來義勇軍將更活躍，敬請期待！";
            }
        }
        else
        {
            // 章のOpen日が未設定（=0）の場合も進行となる。
            int open = 0;
            // open and rank stay 0 when the area info is missing. A rank of 0 passes the level
            // test below for any level of zero or more.
            int rank = 0;
            daAreaInfo area_info = DataManager.map.getAreaInfo(nextMain.area_id);
            if (area_info != null)
            {
                open = area_info.open;
                rank = area_info.rank;
            }

            // A negative open value, or an open time later than the server time, gives the "coming
            // soon" notice. For example, open = 1000 and server time 900 shows it, while open = 0
            // falls through for any server time of zero or more.
            if (open < 0 || open > DataManager.getServerTime())
            {
                info = "現在玩的主線任務到此為止。\n";
                info += "下一章預計在近期推出。\n";
                info += "上市日期確定後，將在通知畫面中公告。\n";
                info += "敬請期待！";
            }
            else if (rank > DataManager.user.player.lv)
            {
                info = "下一章依玩家等級" + NGUIFontColorTag.green + rank + NGUIFontColorTag.end + "將可遊玩。\n\n";
                info += "在自由任務與活動任務中升級\n";
                info += "進入下一個故事吧！";
            }
            else if (curMain.quest_id == 211015)
            {
                // This branch is reached only when the next chapter is open and the level is met.
                // It reuses the same text that the no-next-quest case shows for this id.
                info = "第1部的主要任務到此為止。\n";
                info += "從下一章開始就是第2部。\n";
                info += "在第2部當中將會離開尤古度，前往嶄新的大陸。\n";
                info += "敬請期待！";
            }
            // 次も同じエリア
            else if (curMain.area_id == nextMain.area_id)
            {
                // 場所が移動していないか、RouteQuestは自動イベントバナー対象なので除く
                if (curMain.place_id != nextMain.place_id || nextMain.isRouteQuest)
                {
                    // Within the same area, a notice is shown only when the place changes or the
                    // next quest is a route quest. Otherwise info stays empty.
                    info = "下一個任務在其他場所發生了！\n";
                    info += "離開城鎮，進入下一個任務吧。";
                }
                else
                {
                    // No message is set here, so the final length check also lands on SelectQuest.
                    _state = MapSeqState.SelectQuest;
                }
            }
            // An area whose info is missing can't be named, so it gets no notice.
            else if (area_info != null)
            {
                // This looks up the same area id as area_info. getPlace then resolves the place
                // whose name is shown in red.
                daAreaInfo nextArea = DataManager.map.getAreaInfo(nextMain.area_id);
                daPlaceInfo nextPlace = nextArea.getPlace(nextMain.place_id);

                info = "下一個任務在" + NGUIFontColorTag.blue + "『" + nextArea.name + "』" + NGUIFontColorTag.end + "的\n";
                info += NGUIFontColorTag.red + "『" + nextPlace.name + "』" + NGUIFontColorTag.end + "發生了！\n";
                info += "從主頁畫面進入下一個區域吧。";

                // This assignment is overwritten by InfoWait below, because info is non-empty on
                // this path.
                _state = MapSeqState.SelectQuest;
            }
        }

        if (info.Length > 0)
        {
            // InfoWait holds the sequence while the dialog is open. Only the callback moves _state
            // on.
            _state = MapSeqState.InfoWait;
            // _commonDialog is used straight after this call, so CreateCommonDialog must leave it
            // assigned.
            CreateCommonDialog();
            _commonDialog.SetCommonDialog(delegate(bool ret) {
                // If the component was destroyed while the dialog was open, the callback returns
                // before touching any field.
                if(this.IsDestroyedWithAssert()) return;
                SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                // The dialog is dismissed and its reference dropped before branching, so no branch
                // below sees a stale dialog.
                _commonDialog.Dismiss();
                _commonDialog = null;

                // On confirm, only the case of the same area with a changed place, or a route
                // quest, does more than return to SelectQuest. It calls Exit and then focuses the
                // area map on the next quest.
                if (ret) // Exit
                {                    
                    // 次も同じエリア
                    if (nextMain != null && curMain.area_id == nextMain.area_id)
                    {
                        // 場所が移動してる
                        if (curMain.place_id != nextMain.place_id || nextMain.isRouteQuest)
                        {
                            _state = MapSeqState.SelectQuest;
                            Exit();

                            // The area is fetched again inside the callback to get the landmark
                            // positions and routes.
                            daAreaInfo area = DataManager.map.getAreaInfo(nextMain.area_id);

                            // For a route quest, the first route whose from and to both match the
                            // quest is chosen, and the focus goes to its destination landmark. For
                            // example, a quest from 3 to 5 focuses landmark 5. If no route
                            // matches, the focus is left unchanged.
                            if (nextMain.isRouteQuest)
                            {
                                daRouteInfo route = null;
                                for (int i = 0; i < area.routes.Count; i++)
                                {
                                    route = area.routes[i];
                                    if (route.from == nextMain.from && route.to == nextMain.to)
                                    {
                                        _panelAreaMap.SetFocus(area.getLandmarkPos(route.to));
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A place quest focuses its own place's landmark.
                                _panelAreaMap.SetFocus(area.getLandmarkPos(nextMain.place_id));
                            }
                        }
                        //場所が移動してない
                        else
                        {
                            _state = MapSeqState.SelectQuest;
                        }
                    }
                    else
                    {
                        // Every other confirm outcome returns to quest selection without moving
                        // the map.
                        _state = MapSeqState.SelectQuest;
                    }
                }
                else // Cancel
                {
                    _state = MapSeqState.SelectQuest;
                }
            }, /* ret */
                PanelCommonDialog.TitleType.None, string.Empty, info,/* main message */
                true,/* buttonFlag */
                false, false/* NegativeVisible*/);
            // The button label is set after SetCommonDialog has configured the dialog.
            _commonDialog.SetOKButtonTxt("OK");
        }
        else
        {
            // No message was built, so no dialog is shown.
            _state = MapSeqState.SelectQuest;
        }
    }
    
    //================================================================================
    //
    //================================================================================
    private void InfoNextSide()
    {
        // Same entry pattern as InformNextMain: the flag is cleared first, then the tutorial and
        // quest-type checks run.
        _showNextSideInfo = false;
        if (SequenceManager.IsTutorial())
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        QuestDigest curSide = DataManager.quest.lastPlayedQuest;
        // Only a last quest of type Side continues.
        if (curSide == null || curSide.type != QuestType.Side)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        // -1 means "not found". The loops test nextSideQuestID > 0, so a quest id of 0 or less
        // would also read as not found.
        int nextSideQuestID = -1;
        EpisodeList[] episodeList = null;
        // This episode info decides both which episode lists are searched (collab or side) and
        // which wording the notice uses.
        EpisodeInfo episodeInfo = DataManager.episode.getSideStoryEpisodeInfo(curSide.quest_id);
        if (episodeInfo.collabo)
        {
            episodeList = DataManager.episode.getCollaboStoryEpisode();
        }
        else
        {
            episodeList = DataManager.episode.getSideStoryEpisode();
        }
        if (episodeList == null)
        {
            return;
        }

        // The loops walk episode lists, then episodes, then each quest id array, and take the id
        // that follows the current quest in the same array. For example, with [101, 102, 103] and
        // current 102 the next id is 103. With current 103 the quest is last in its array, so the
        // method returns to SelectQuest.
        for (int i = 0; i < episodeList.Length; ++i)
        {
            EpisodeInfo[] episodes = episodeList[i].episode;
            for (int j = 0; j < episodes.Length; ++j)
            {
                int[] qs = episodes[j].quest;
                for (int k = 0; k < qs.Length; ++k)
                {
                    if (qs[k] == curSide.quest_id)
                    {
                        int nextIndex = k + 1;
                        if (nextIndex >= qs.Length)
                        {
                            _state = MapSeqState.SelectQuest;
                            return;
                        }
                        nextSideQuestID = qs[k + 1];
                        // This break only leaves the innermost loop. The two later nextSideQuestID
                        // checks leave the outer loops.
                        break;
                    }
                }
                if (nextSideQuestID > 0)
                {
                    break;
                }
            }
            if (nextSideQuestID > 0)
            {
                break;
            }
        }

        QuestDigest nextSideQuestDigest = null;
        if (nextSideQuestID > 0)
        {
            // findDigest may return null, which is handled by the same no-notice path as a missing
            // id.
            nextSideQuestDigest = DataManager.quest.findDigest(nextSideQuestID);
        }

        if (nextSideQuestDigest == null)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        // The next quest's area and place are resolved before the message is built, because their
        // names appear in it.
        daAreaInfo nextArea = DataManager.map.getAreaInfo(nextSideQuestDigest.area_id);
        daPlaceInfo nextPlace = nextArea.getPlace(nextSideQuestDigest.place_id);

        string info = string.Empty;
        // 次も同じエリア
        if (curSide.area_id == nextSideQuestDigest.area_id)
        {
            // 場所が移動してる
            if (!curSide.isRouteQuest && (curSide.place_id != nextSideQuestDigest.place_id || nextSideQuestDigest.isRouteQuest))
            {
                // Only the place name is shown, in red tags, because the area is unchanged.
                string message = NGUIFontColorTag.red + nextPlace.name + NGUIFontColorTag.end;
                if (episodeInfo.collabo)
                {
                    // Collab episodes get their own wording. The structure of the message is the
                    // same.
                    info = "下一個連動外傳故事，\n";
                    info += "在" + message + "開放！";
                }
                else
                {
                    info = "下一個外傳在\n";
                    info += message + "發生了！";
                }
            }
            else
            { 
                _state = MapSeqState.SelectQuest;
            }
        }
        else
        {
            // When the area changes, a notice is always built, with the area name in blue tags and
            // the place name in red.
            string message = NGUIFontColorTag.blue + "「" + nextArea.name + "」" + NGUIFontColorTag.end + "的" + NGUIFontColorTag.red + nextPlace.name + NGUIFontColorTag.end;
            if (episodeInfo.collabo)
            {
                info = "下一個連動外傳故事，\n";
                info += "在" + message + "\n";
                info += "開放！";
            }
            else
            {
                info = "下一個外傳\n";
                info += "在" + message + "\n";
                info += "發生了！";
            }
        }

        if (info.Length > 0)
        {
            // Unlike the main-quest notice, the callback here only returns to SelectQuest and
            // never moves the map.
            _state = MapSeqState.InfoWait;
            CreateCommonDialog();
            _commonDialog.SetCommonDialog(delegate(bool ret) {
                if(this.IsDestroyedWithAssert()) return;
                SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                _commonDialog.Dismiss();
                _commonDialog = null;
                _state = MapSeqState.SelectQuest;
            }, /* ret */
                PanelCommonDialog.TitleType.None, string.Empty, info,/* main message */
                true,/* buttonFlag */
                false, false/* NegativeVisible*/);
            _commonDialog.SetOKButtonTxt("OK");
        }
        else
        {
            _state = MapSeqState.SelectQuest;
        }
    }

    //================================================================================
    //
    //================================================================================
    private void InfoNextChain()
    {
        // Same flow as InfoNextSide, but it applies to Campaign quests, searches only the campaign
        // episode list, and has no collab wording.
        _showNextChainInfo = false;
        if (SequenceManager.IsTutorial())
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        QuestDigest curChain = DataManager.quest.lastPlayedQuest;
        if (curChain == null || curChain.type!=QuestType.Campaign)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        int nextChainQuestID = -1;
        // The search takes the id that follows the current quest in the same quest array. If the
        // current quest is last in its array, the method returns to SelectQuest.
        EpisodeList[] episodeList = DataManager.episode.getCampaginEpisode();
        for (int i = 0; i < episodeList.Length; ++i)
        {
            EpisodeInfo[] episodes = episodeList[i].episode;
            for (int j = 0; j < episodes.Length; ++j)
            {
                int[] qs = episodes[j].quest;
                for (int k = 0; k < qs.Length; ++k)
                {
                    if (qs[k] == curChain.quest_id)
                    {
                        int nextIndex = k + 1;
                        if (nextIndex >= qs.Length)
                        {
                            _state = MapSeqState.SelectQuest;
                            return;
                        }
                        nextChainQuestID = qs[k + 1];
                        break;
                    }
                }
                if (nextChainQuestID > 0)
                {
                    break;
                }
            }
            if (nextChainQuestID > 0)
            {
                break;
            }
        }

        QuestDigest nextChainQuestDigest = null;
        if (nextChainQuestID > 0)
        {
            // A null digest for the next id ends in SelectQuest without a notice.
            nextChainQuestDigest = DataManager.quest.findDigest(nextChainQuestID);
        }

        if (nextChainQuestDigest == null)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        // The area and place names of the next chain quest feed the message below.
        daAreaInfo nextArea = DataManager.map.getAreaInfo(nextChainQuestDigest.area_id);
        daPlaceInfo nextPlace = nextArea.getPlace(nextChainQuestDigest.place_id);

        string info = string.Empty;
        // 次も同じエリア
        if (curChain.area_id == nextChainQuestDigest.area_id)
        {
            // 場所が移動してる
            if (!curChain.isRouteQuest && (curChain.place_id != nextChainQuestDigest.place_id || nextChainQuestDigest.isRouteQuest))
            {
                // Within the same area, only the place name is shown. This branch is reached under
                // the same route and place test as the side-story notice.
                string message = NGUIFontColorTag.red + nextPlace.name + NGUIFontColorTag.end;
                info = "下一個連鎖故事在\n";
                info += message + "發生了！";
            }
            else
            {
                _state = MapSeqState.SelectQuest;
            }
        }
        else
        {
            // When the area changes, the message names both the area (blue) and the place (red).
            string message = NGUIFontColorTag.blue + "「" + nextArea.name + "」" + NGUIFontColorTag.end + "的" + NGUIFontColorTag.red + nextPlace.name + NGUIFontColorTag.end;
            info = "下一個連鎖故事\n";
            info += "在" + message + "\n";
            info += "發生了！";
        }

        if (info.Length > 0)
        {
            // The callback below only returns to SelectQuest.
            _state = MapSeqState.InfoWait;
            CreateCommonDialog();
            _commonDialog.SetCommonDialog(delegate(bool ret) {
                if(this.IsDestroyedWithAssert()) return;
                SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
                _commonDialog.Dismiss();
                _commonDialog = null;
                _state = MapSeqState.SelectQuest;
            }, /* ret */
                PanelCommonDialog.TitleType.None, string.Empty, info,/* main message */
                true,/* buttonFlag */
                false, false/* NegativeVisible*/);
            _commonDialog.SetOKButtonTxt("OK");
        }
        else
        {
            _state = MapSeqState.SelectQuest;
        }
    }

    //================================================================================
    //
    //================================================================================
    private void InformNextCoverEvent()
    {
        // Unlike the other notices, InfoWait is set before any check, so each early return below
        // must reset _state to SelectQuest.
        _showNextCoverInfo = false;
        _state = MapSeqState.InfoWait;
        QuestDigest curCover = DataManager.quest.lastPlayedQuest;

        // Only Event quests without eneset_treasure are considered.
        if (curCover == null || curCover.type != QuestType.Event || curCover.eneset_treasure != null)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        QuestDigest nextCover = null;

        // Candidates are the current Event quests in the same area that have no eneset_treasure
        // and are not of Route kind, checked in array order.
        QuestCurrent[] currents = DataManager.quest.getAllQuest(QuestType.Event);
        bool found = false;
        if (currents != null)
        {
            for (int index = 0; index < currents.Length; ++index)
            {
                nextCover = DataManager.quest.findDigest(currents[index].id);

                if(nextCover == null) continue;
                if(curCover.area_id != nextCover.area_id) continue;
                if(nextCover.eneset_treasure != null) continue;
                if(nextCover.kind == QuestKind.Route) continue;

                // The first candidate at the current place ends the search with no notice, even if
                // a later candidate lies elsewhere. For example, if the list holds place 2 (the
                // current place) before place 4, nothing is shown.
                if(curCover.place_id == nextCover.place_id)
                {
                    _state = MapSeqState.SelectQuest;
                    return;
                }
                if (nextCover.IsTouhaEventQuest())
                {
                    // 討伐戦ExQuestは表示しない
                    continue;
                }
                // In mop-up mode, a candidate counts only when it shares a non-zero
                // mop_up_point_id with the current quest. Otherwise the first qualifying candidate
                // counts.
                if (DataManager.gameinfo.cover.is_mop_up)
                {
                    // 殲滅戦は同じ殲滅戦のクエストのみ
                    if (curCover.mop_up_point_id != 0 && curCover.mop_up_point_id == nextCover.mop_up_point_id)
                    {
                        found = true;
                        break;
                    }
                }
                else
                {
                    found = true;
                    break;
                }
            }
        }

        // When no candidate qualified, nextCover may still hold the last digest checked, so found
        // is the only valid signal.
        if (found == false)
        {
            _state = MapSeqState.SelectQuest;
            return;
        }

        // The message is fixed and names no place.
        string info = "任務在其他場所發生了！\n";
        info += "離開城鎮，進入下一個任務吧";
        CreateCommonDialog();
        _commonDialog.SetCommonDialog(delegate(bool ret) {
            if(this.IsDestroyedWithAssert()) return;
            SoundManager.GetSePlayer().PlaySE("SE_TOUCH");
            _commonDialog.Dismiss();
            _commonDialog = null;

            if (ret) // Exit
            {
                // In a mop-up event area, confirming only returns to SelectQuest and the map is
                // not focused.
                if (!isMopupEventArea)
                {
                    // 次も同じエリア
                    if (nextCover != null && curCover.area_id == nextCover.area_id)
                    {
                        // 場所が移動してる
                        if (curCover.place_id != nextCover.place_id || nextCover.isRouteQuest)
                        {
                            // As in InformNextMain, Exit runs first, and then the area map is
                            // focused on the route destination or on the next quest's place.
                            _state = MapSeqState.SelectQuest;
                            Exit();

                            daAreaInfo area = DataManager.map.getAreaInfo(nextCover.area_id);
                            if (nextCover.isRouteQuest)
                            {
                                daRouteInfo route = null;
                                for (int i = 0; i < area.routes.Count; i++)
                                {
                                    route = area.routes[i];
                                    if (route.from == nextCover.from && route.to == nextCover.to)
                                    {
                                        _panelAreaMap.SetFocus(area.getLandmarkPos(route.to));
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                _panelAreaMap.SetFocus(area.getLandmarkPos(nextCover.place_id));
                            }
                        }
                        //場所が移動してない
                        else
                        {
                            _state = MapSeqState.SelectQuest;
                        }
                    }
                    else
                    {
                        _state = MapSeqState.SelectQuest;
                    }
                }
                else
                {
                    _state = MapSeqState.SelectQuest;
                }
            }
            else // Cancel
            {
                _state = MapSeqState.SelectQuest;
            }
        }, /* ret */
            PanelCommonDialog.TitleType.None, string.Empty, info,/* main message */
            true,/* buttonFlag */
            false, false/* NegativeVisible*/);
        // The button label is set once SetCommonDialog has configured the dialog.
        _commonDialog.SetOKButtonTxt("OK");
    }

    //================================================================================
    //
    //================================================================================
    private void UpdateWorldMap(PanelHome.HomeState state)
    {
        // States not listed here are ignored and leave _state as it is.
        switch (state)
        {
            case PanelHome.HomeState.SelectArea:
                // FadeWait holds the sequence until the transition callback has rebuilt the map.
                _state = MapSeqState.FadeWait;
                checkRefreshTmpData();
                SequenceManager.StartTransition(TransitionType.FadeWait, 
                    delegate() 
                    {
                        // The selected area is read before DestroyWorldMap, because it comes from
                        // the world map panel that is about to be released.
                        _currentAreaID = _panelWorldMap.GetSelectedArea();
                        _panelWorldMap.DestroyWorldMap();
                        _panelWorldMap = null;
                        _currentMapType = MapType.Area;
                        CreateMap(MapType.World);
                    }
                );
                break;
            
            case PanelHome.HomeState.SelectBanner:
                _state = MapSeqState.FadeWait;
                SequenceManager.StartTransition(TransitionType.FadeWait, 
                    delegate() 
                    {
                        _panelWorldMap.DestroyWorldMap();
                        _panelWorldMap = null;
                        // The banner path returns to an area or a town depending on _isArea.
                        _currentMapType = _isArea ? MapType.Area : MapType.Town;
                        CreateMap(MapType.World);
                    }
                );
                break;
            
            case PanelHome.HomeState.SelectPresent:
                // In the tutorial, the tap is reported to _mapTutorial before this sequence is
                // left.
                if (SequenceManager.IsTutorial())
                {
                    _mapTutorial.OnTapGUI();
                }
                // Max marks this sequence as finished while ChangeSequence takes over.
                _state = MapSeqState.Max;
                SequenceManager.ChangeSequence("Present");
                break;

            case PanelHome.HomeState.CoverOpeningDrama:
                _state = MapSeqState.Max;
                SequenceManager.ChangeSequence("Event", TransitionType.FadeWait);
                break;

            // Raid selection can be finished from the world map, so the raid panel is polled here.
            case PanelHome.HomeState.Update:
                // レイド戦関連はこっちで進める時がある
                if (_panelRaid != null && _panelRaid.IsRaidSelected())
                {
                    _selectedRaidInfo = _panelRaid.GetSelectedRaidBossInfo();
                    _selectedQuest = _panelRaid.GetSelectedQuest();
                    if (_selectedRaidInfo != null || _selectedQuest != null)
                    {
                        // A raid boss id takes precedence over a quest id. The -1 reset only
                        // matters if neither is set, which the enclosing check rules out.
                        _selectedQuestId = -1;
                        if (_selectedRaidInfo != null)
                        {
                            _selectedQuestId = _selectedRaidInfo.boss_id;
                        }
                        else if (_selectedQuest != null)
                        {
                            _selectedQuestId = _selectedQuest.quest_id;
                        }

                        _state = MapSeqState.FadeWait;
                        SequenceManager.StartTransition(TransitionType.Fade,
                            delegate()
                            {
                                // The callback first finishes the transition, then sets the exec
                                // mode, hides every panel that exists, clears the home buttons and
                                // banners, and finally opens helper selection.
                                SequenceManager.FinishTransition();
                                if (_selectedRaidInfo != null)
                                {
                                    _execMode = TownExecMode.Raid;
                                }
                                else if (_selectedQuest != null)
                                {
                                    _execMode = TownExecMode.Quest;
                                }

                                if (_panelWorldMap != null)
                                {
                                    _panelWorldMap.gameObject.SetActive(false); 
                                }
                                if (_panelTown != null)
                                {
                                    _panelTown.Dismiss(false);
                                }
                                if (_panelRaid != null)
                                {
                                    _panelRaid.gameObject.SetActive(false);
                                }
                                if (_panelAreaMap != null)
                                {
                                    _panelAreaMap.Dismiss();
                                }
                                if (_panelTouha != null)
                                {
                                    _panelTouha.gameObject.SetActive(false);
                                }
                                if (_panelMopUp != null)
                                {
                                    _panelMopUp.gameObject.SetActive(false);
                                }
                                if (_casinoState != null)
                                {
                                    _casinoState.gameObject.SetActive(false);
                                }
                                if (_casinoInfo != null)
                                {
                                    _casinoInfo.gameObject.SetActive(false);
                                }
                                if (_uzu != null)
                                {
                                    // The swirl object is destroyed and its reference cleared
                                    // rather than only hidden, so later null checks skip it.
                                    _uzu.gameObject.SetActive(false);
                                    NGUITools.Destroy(_uzu.gameObject);
                                    _uzu = null;
                                }
                                if (_panelTotalWar != null)
                                {
                                    _panelTotalWar.SetAllActive(false);
                                }
                                if (_areaConquestState != null)
                                {
                                    _areaConquestState.gameObject.SetActive(false);
                                }
                                if (_conquestIcon != null)
                                {
                                    _conquestIcon.ShowInfomation(false);
                                }
                                if (_expUpIcon != null)
                                {
                                    _expUpIcon.gameObject.SetActive(false);
                                }
                                // The common home objects are hidden only on this world-map path.
                                // The area-map raid path below leaves them as they are.
                                _panelMapCommon.SetObjectActive(PanelMapCommon.ObjectType.GameInfo, false);
                                SetHomeSideButtonActive(false, false, false, false, false);
                                _panelMapCommon.SetObjectActive(PanelMapCommon.ObjectType.EventBanner_HomeV1, false);
                                _panelMapCommon.SetObjectActive(PanelMapCommon.ObjectType.EventBanner_HomeV3, false);
                                _panelMapCommon.SetObjectActive(PanelMapCommon.ObjectType.EventBanner_Area, false);
                                _panelMapCommon.SetObjectActive(PanelMapCommon.ObjectType.EventBanner_Town, false);

                                CreateHelperSelect();
                            }
                        );
                    }
                }
                break;
        }
    }
    
    //================================================================================
    //
    //================================================================================
    private void UpdateAreaMap(PanelAreaMap.AreaMapState state)
    {
        switch (state)
        {
            case PanelAreaMap.AreaMapState.SelectLandmark:
                // Temporary data is refreshed before the town map is built.
                checkRefreshTmpData();
                if (SequenceManager.IsTutorial())
                {
                    _mapTutorial.OnTapGUI();
                }

                // The chosen landmark becomes the current town. Unless it is a raid town or
                // _uzuTownID, it is saved under "LastFrom" plus the area id. For example, area 7
                // and town 3 store 3 under "LastFrom7".
                _currentTownID = _panelAreaMap.GetSelectedLandmark();
                if ( !isRaidTown && _currentTownID != _uzuTownID )
                {
                    PlayerPrefs.SetInt( "LastFrom" + _currentAreaID.ToString(), _currentTownID );
                }

                // The exit and character-quest buttons are hidden before the map type switches to
                // Town and CreateMap runs.
                _btnExit.cachedGameObject.SetActive(false);
                _btnCharaQuest.cachedGameObject.SetActive(false);
                _currentMapType = MapType.Town;
                CreateMap(MapType.Area);
                break;

            case PanelAreaMap.AreaMapState.CardNumOver:
                // The selection is cleared before the warning so the same landmark can be chosen
                // again later.
                _panelAreaMap.ClearSelectedState();
                SetCardNumOverWarning();
                break;

            case PanelAreaMap.AreaMapState.CheckAP:
                SetHomeSideButtonActive(false, false, false, false, false);
                // All other selection kinds are cleared so that only the quest stays selected.
                _selectedQuest = _panelAreaMap.GetSelectedQuest();
                _selectedRaidInfo = null;
                _selectedConquest = null;
                _selectedTotalWarTargetInfo = null;
                _selectedUzu = null;

                float apBonus = DataManager.various.GetAPBonus(_selectedQuest.quest_id);
                // The cast truncates toward zero. For example, stamina 15 with a bonus of 0.5
                // gives 7.5, which becomes 7.
                int stamina = (int)(_selectedQuest.stamina * apBonus);
                {
                    // With enough AP the panel executes the target. Otherwise it switches to item
                    // selection.
                    bool hasEnoughAp = CheckAP(stamina);
                    if (hasEnoughAp)
                    {
                        _panelAreaMap.ExecTarget();
                    }
                    else
                    {
                        _panelAreaMap.SelectItem();
                    }
                    if (SequenceManager.IsTutorial())
                    {
                        _mapTutorial.OnTapGUI();
                    }
                }
                break;

            case PanelAreaMap.AreaMapState.SelectBattleTarget:
                _selectedQuest      = _panelAreaMap.GetSelectedQuest();
                _selectedRaidInfo   = null;
                _selectedConquest   = null;
                _selectedTotalWarTargetInfo = null;
                _selectedUzu = null;
                // With no quest selected, the state is left as it is and nothing else changes.
                if (_selectedQuest == null)
                    break;

                _execMode = TownExecMode.Quest;
                // Outside the tutorial the helper-selection path is always used.
                bool has_helper = true;
                if (SequenceManager.IsTutorial())
                {

                    //recruit吊う前はhelper効かないので、チュートリアルルートを途中では編成へ飛ばさない
                    TutorialManager.TutorialStep step = TutorialManager.GetCurrentTutorialStep();
                    // Before the step where helpers open, the quest runs directly with no helper.
                    if (step < TutorialManager.TutorialStep.TownEvent_HelperActive)
                    {
                        // This comparison relies on the declaration order of TutorialStep values.
                        has_helper = false;
                    }
                }

                // このタイミングで他の画面を閉じる
                if (_panelTouha != null)
                {
                    // These panels are hidden before branching, so both the helper path and the
                    // direct path start without them.
                    _panelTouha.gameObject.SetActive(false);
                }
                if (_panelMopUp != null)
                {
                    _panelMopUp.gameObject.SetActive(false);
                }
                if (_casinoState != null)
                {
                    _casinoState.gameObject.SetActive(false);
                }
                if (_casinoInfo != null)
                {
                    _casinoInfo.gameObject.SetActive(false);
                }
                if (_uzu != null)
                {
                    _uzu.gameObject.SetActive(false);
                    NGUITools.Destroy(_uzu.gameObject);
                    _uzu = null;
                }
                if (_panelTotalWar != null)
                {
                    _panelTotalWar.SetAllActive(false);
                }
                if (_areaConquestState != null)
                {
                    _areaConquestState.gameObject.SetActive(false);
                }
                if (_conquestIcon != null)
                {
                    _conquestIcon.ShowInfomation(false);
                }
                if (_expUpIcon != null)
                {
                    _expUpIcon.gameObject.SetActive(false);
                }

                if ( has_helper )
                {
                    // The quest id is stored before the fade. The callback then dismisses the area
                    // map and opens helper selection.
                    _selectedQuestId = _selectedQuest.quest_id;

                    _state = MapSeqState.FadeWait;
                    SequenceManager.StartTransition(TransitionType.Fade,
                        delegate()
                        {
                            SequenceManager.FinishTransition();
                            _panelAreaMap.Dismiss();
                            CreateHelperSelect();

                        }
                    );
                }
                else
                {
                    DebugUtils.Assert(_selectedQuest != null, "SeqMap: Questが選ばれているのに、_selectedQuestがnullです");
                    // On the direct path there is no transition: the town return mode is set, any
                    // selected helper is cleared, and the quest runs at once.
                    PanelTown.lastMode = PanelTown.LastMode.AfterQuest;
                    DataManager.battle.selectedHelper = null;
                    ExecQuest();
                }
                break;

            case PanelAreaMap.AreaMapState.TreasureGet:
                ItemDetail treasure = _panelAreaMap.GetEarnedItem();
                // The earned item reported by the panel is passed straight to the treasure-box
                // effect.
                OpenTreasureBox(treasure);
                break;
    
            case PanelAreaMap.AreaMapState.RouteRewardGet:
                daPlaceReward reward = _panelAreaMap.GetPlaceReward();
                // The place reward reported by the panel drives the reward effect.
                SetRewardGetEffect(reward);
                break;

            case PanelAreaMap.AreaMapState.Update:
                // A pending goRaidArea opens raid boss selection when no raid panel exists yet.
                if (_panelRaid == null && DataManager.clientData.goRaidArea > 0)
                {
                    SelectRaidBoss();
                }

                // This mirrors the world-map Update case, except that _selectedQuestId is not
                // reset to -1 and the common home objects and banners are not hidden.
                if (_panelRaid != null && _panelRaid.IsRaidSelected())
                {
                    _selectedRaidInfo = _panelRaid.GetSelectedRaidBossInfo();
                    _selectedQuest = _panelRaid.GetSelectedQuest();
                    if (_selectedRaidInfo != null || _selectedQuest != null)
                    {
                        if (_selectedRaidInfo != null)
                        {
                            _selectedQuestId = _selectedRaidInfo.boss_id;
                        }
                        else if (_selectedQuest != null)
                        {
                            _selectedQuestId = _selectedQuest.quest_id;
                        }

                        _state = MapSeqState.FadeWait;
                        SequenceManager.StartTransition(TransitionType.Fade,
                            delegate()
                            {
                                SequenceManager.FinishTransition();
                                if (_selectedRaidInfo != null)
                                {
                                    _execMode = TownExecMode.Raid;
                                }
                                else if (_selectedQuest != null)
                                {
                                    _execMode = TownExecMode.Quest;
                                }
                                if (_panelWorldMap != null)
                                {
                                    _panelWorldMap.gameObject.SetActive(false);
                                }
                                if (_panelTown != null)
                                {
                                    _panelTown.Dismiss(false);
                                }
                                if (_panelRaid != null)
                                {
                                    _panelRaid.gameObject.SetActive(false);
                                }
                                if (_panelAreaMap != null)
                                {
                                    _panelAreaMap.Dismiss();
                                }
                                if (_panelTouha != null)
                                {
                                    _panelTouha.gameObject.SetActive(false);
                                }
                                if (_panelMopUp != null)
                                {
                                    _panelMopUp.gameObject.SetActive(false);
                                }
                                if (_casinoState != null)
                                {
                                    _casinoState.gameObject.SetActive(false);
                                }
                                if (_casinoInfo != null)
                                {
                                    _casinoInfo.gameObject.SetActive(false);
                                }
                                if (_uzu != null)
                                {
                                    _uzu.gameObject.SetActive(false);
                                    NGUITools.Destroy(_uzu.gameObject);
                                    _uzu = null;
                                }
                                if (_panelTotalWar != null)
                                {
                                    _panelTotalWar.SetAllActive(false);
                                }
                                if (_areaConquestState != null)
                                {
                                    _areaConquestState.gameObject.SetActive(false);
                                }
                                if (_conquestIcon != null)
                                {
                                    _conquestIcon.ShowInfomation(false);
                                }
                                if (_expUpIcon != null)
                                {
                                    _expUpIcon.gameObject.SetActive(false);
                                }

                                CreateHelperSelect();
                            }
                        );
                    }
                }
                break;
        }
    }


}
