/*
 * Holds the list kinds and the filter and sort choices for card lists, with helpers that filter
 * and sort lists of MemberData. Sort type, sort order and filter lists are kept per list kind in
 * static arrays indexed by ListType, so every PartyManager instance reads and writes the same
 * state. The filter helpers never change the list passed by ref: each returns a new list, or the
 * same list when there is nothing to filter. The sort helpers reorder in place or assign a new
 * list to the ref argument. RemoveComposedCards prunes the members of every set after a resource
 * fusion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public partial class PartyManager
{
    /// <summary>
    /// Each value is an index into the per-list arrays below, so the order of these values must
    /// stay fixed once any state has been saved under them.
    /// </summary>
    public enum ListType
    {
        AdvKaBoard,
        ArcanaList,
        CharaReinList,
        WeaponEvoList,
        WeaponReinList,
        CharaComposeBase,
        WeaponComposeBase,
        WeaponEvoBase,
        WeaponSkinBase,
        LimitBreakBase,
        SellChara,
        SellCharaRein,
        SellWeaponEvo,
        SellWeaponRein,
        BattleHelperList,
        BattleUzuHelperList,
        BattleTowerHelperList,
        KizunaSelect,
        UzuEnemyList,
        PartySelect,
        MaterialSeacher,
        // Values up to 41 are list slots too (the title clears their keys).
        Max = 42,
    }

    public enum CharacterType { None, Party, Sub, Hero, SP }

    public enum MemberType { NormalParty, NormalSub, NormalSupport, NormalHero }

    public enum PartyType { Normal, Conquest, Tower }

    public enum FilterCategoryType { Filter_Normal, Filter_Voice, Filter_Illust, Filter_Union }

    /// <summary>
    /// Filter lists hold plain ints that are cast back to these values. R3 to R7 must stay
    /// contiguous and in order, because Matches works out the rarity from the offset: R5 is 3 + (R5
    /// - R3) = 3 + 2 = 5.
    /// </summary>
    public enum FilterType
    {
        HP,         // support kinds: the card's highest status
        ATK,
        DEF,
        R3,         // rarities
        R4,
        R5,
        R6,
        R7,
        NO_BADGE,
    }

    public enum FilterGroup { RARITY, BADGE, HOME, ABILITY, SUPPORT, UNION, Num }

    public enum SortType { Level, Rarity, HP, ATK, DEF, Acquired }

    public enum SortOrder { Descending, Ascending }

    public enum ComposeType { Base, Resource }

    public static int _maxPartySetNum = 10;
    private const int _maxTowerPartySetNum = 3;
    /// <summary>
    /// This is 42, the length of every per-list array, so any index from 0 to 41 is valid.
    /// </summary>
    private const int FilterIdxMax = (int)ListType.Max;
    private const int _supporterReqLv = 1;
    private const int _supporterReqRank = 20;

    // Shared by every instance: the title loads them through its own instance.
    private static SortType[] _cardSortType = new SortType[FilterIdxMax];
    private static SortOrder[] _cardSortOrder = new SortOrder[FilterIdxMax];
    private static List<int>[] _cardFilterIdxList = new List<int>[FilterIdxMax];
    private static FilterCategoryType[] _cardFilterCategories = new FilterCategoryType[FilterIdxMax];
    private static List<int>[] _homeIdxLists = new List<int>[FilterIdxMax];
    private static List<int>[] _abilityIdxLists = new List<int>[FilterIdxMax];
    // Read through the instance, shared like the rest.
    private List<int>[] _cardFilterHomeIdxList = _homeIdxLists;
    private List<int>[] _cardFilterAbilityIdxList = _abilityIdxLists;
    /// <summary>
    /// Unlike the other filters, this is a single list and not one per list kind.
    /// </summary>
    private static List<int> _cardFilterKizunaIdxList = new List<int>();

    static PartyManager()
    {
        // Every list kind gets its own filter list. The homeland and ability arrays stay null at
        // the KizunaSelect index (17), so anything that reads them there gets null.
        for (int i = 0; i < FilterIdxMax; i++)
        {
            _cardFilterIdxList[i] = new List<int>();
            // The bond list keeps its own filter in place of homelands and abilities.
            if (i != (int)ListType.KizunaSelect)
            {
                _homeIdxLists[i] = new List<int>();
                _abilityIdxLists[i] = new List<int>();
            }
        }
    }

    private void GetCurLockedCards()
    {
        // Takes the card numbers of every locked card the player owns, in the order the player's
        // card list has them.
        _curLockedCard = DataManager.user.player.card.Where(c => c.isLock).Select(c => c.idx).ToList();
    }

    private static string ToBase64(string str)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
    }

    /// <summary>
    /// Input that is not valid Base64 gives an empty string instead of throwing.
    /// </summary>
    private static string FromBase64(string str)
    {
        try
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }
        catch (FormatException)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The filter types of filterList that belong to the group.
    /// </summary>
    public List<FilterType> GetNormalFilterTypeList(FilterGroup group, List<int> filterList)
    {
        // Keeps the original order. Any int outside the named values falls through GroupOf to
        // SUPPORT.
        return filterList.Select(f => (FilterType)f).Where(f => GroupOf(f) == group).ToList();
    }

    /// <summary>
    /// Only RARITY, BADGE and SUPPORT can come back from here, so a card is never put into the
    /// HOME, ABILITY or UNION groups this way.
    /// </summary>
    private static FilterGroup GroupOf(FilterType type)
    {
        if (type >= FilterType.R3 && type <= FilterType.R7) return FilterGroup.RARITY;
        if (type == FilterType.NO_BADGE) return FilterGroup.BADGE;
        return FilterGroup.SUPPORT;
    }

    /// <summary>
    /// HP, ATK and DEF split every card three ways, with exactly one of them true, and ties go to
    /// the earlier status. For hp 100, atk 100 and def 50, HP is true and ATK is false, because ATK
    /// needs atk &gt; hp.
    /// </summary>
    private static bool Matches(CardInfo card, FilterType type)
    {
        switch (type)
        {
            case FilterType.HP: return card.hp >= card.atk && card.hp >= card.def;
            case FilterType.ATK: return card.atk > card.hp && card.atk >= card.def;
            case FilterType.DEF: return card.def > card.hp && card.def > card.atk;
            case FilterType.NO_BADGE: return card.badge == 0;
            default: return card.rarity == 3 + (type - FilterType.R3);
        }
    }

    /// <summary>
    /// Keeps the cards that match any of the types.
    /// </summary>
    private List<MemberData> FilterCards(ref List<MemberData> list, CardInfo baseCardInfo, List<FilterType> types)
    {
        // A card is kept if it matches at least one type. An empty type list keeps nothing.
        return list.Where(m => types.Any(t => Matches(m._cardInfo, t))).ToList();
    }

    private List<MemberData> FilterHomeCards(ref List<MemberData> list, List<int> homeIds)
    {
        // With no homeland chosen, the same list object comes back. With a choice, cards that have
        // no chara parameters are dropped.
        if (homeIds.Count == 0) return list;
        return list.Where(m => m._charaParam != null && homeIds.Contains(m._charaParam.home)).ToList();
    }

    private List<MemberData> FilterAbilityCards(ref List<MemberData> list, List<int> abilities)
    {
        if (abilities.Count == 0) return list;
        return list.Where(m => m._charaParam != null && abilities.Contains((int)m._charaParam.ability)).ToList();
    }

    private List<MemberData> FilterVoiceActor(ref List<MemberData> list, List<int> idxList)
    {
        // The voice actor list is rebuilt from the main party members first, and the indices are
        // looked up in it. Indices out of range are skipped, and an empty index list leaves no
        // cards at all.
        CreateVoiceActorList(ref _memberList[_mainPartyIdx]);
        List<string> names = idxList.Where(i => i >= 0 && i < _voiceActorList.Count).Select(i => _voiceActorList[i]).ToList();
        return list.Where(m => m._charaParam != null && names.Contains(m._charaParam.voice_artist)).ToList();
    }

    private List<MemberData> FilterIllustrator(ref List<MemberData> list, List<int> idxList)
    {
        // This works like the voice actor filter: the index list is resolved against the freshly
        // built illustrator list, and an empty index list leaves no cards.
        CreateGraphicDesignerList(ref _memberList[_mainPartyIdx]);
        List<string> names = idxList.Where(i => i >= 0 && i < _graphicDesignerList.Count).Select(i => _graphicDesignerList[i]).ToList();
        return list.Where(m => m._charaParam != null && names.Contains(m._charaParam.illustrator)).ToList();
    }

    /// <summary>
    /// Keeps the cards whose ability is among the list's union choices; no choice keeps all.
    /// </summary>
    private List<MemberData> FilterUnion(ref List<MemberData> list, ListType listType)
    {
        // ListType.Max and anything above it have no saved union choice, so the list comes back
        // unchanged.
        if (listType >= ListType.Max) return list;
        List<int> abilities = LoadCardFilterUnionList(listType).abilities;
        if (abilities.Count == 0) return list;
        return FilterAbilityCards(ref list, abilities);
    }

    private List<MemberData> FilterSupporter(ref List<MemberData> list, FilterType type, int partyIdx)
    {
        // This uses the same highest-status rule as the HP, ATK and DEF filters.
        return list.Where(m => Matches(m._cardInfo, type)).ToList();
    }

    private List<MemberData> FilterSupporter(ref List<MemberData> list, skillParameter.eSkillFilterType type, int partyIdx)
    {
        // Keeps only the cards whose bond kind equals the type. Cards without chara parameters are
        // dropped.
        return list.Where(m => m._charaParam != null && m._charaParam.kizuna == type).ToList();
    }

    /// <summary>
    /// Acquired returns 0 for every card, so sorting by it falls through to card-number order.
    /// </summary>
    private static int SortKey(CardInfo card, SortType sort)
    {
        switch (sort)
        {
            case SortType.Rarity: return card.rarity;
            case SortType.HP: return card.hp;
            case SortType.ATK: return card.atk;
            case SortType.DEF: return card.def;
            case SortType.Acquired: return 0;
            default: return card.lv;
        }
    }

    /// <summary>
    /// Sorts by the key, then by card number, in the order given.
    /// </summary>
    private void SortCards(ref List<MemberData> list, SortType sort, SortOrder order)
    {
        // The sign also flips the tie-break, so a descending sort puts equal keys in falling
        // card-number order. For two level-10 cards numbered 5 and 7, a descending sort gives 7
        // first, then 5.
        int sign = (order == SortOrder.Ascending) ? 1 : -1;
        list.Sort((x, y) =>
        {
            int c = SortKey(x._cardInfo, sort).CompareTo(SortKey(y._cardInfo, sort));
            if (c == 0) c = x._cardInfo.idx.CompareTo(y._cardInfo.idx);
            return sign * c;
        });
    }

    /// <summary>
    /// The set's party and sub members come first, each part sorted.
    /// </summary>
    private void SortCards(ref List<MemberData> list, SortType sort, SortOrder order, int partyIdx)
    {
        // Party and Sub members come first and everything else follows, with each group sorted on
        // its own. The caller's variable then holds a new list. Except also drops repeated entries
        // from the rest.
        List<MemberData> placed = list.Where(m => m._type == CharacterType.Party || m._type == CharacterType.Sub).ToList();
        List<MemberData> rest = list.Except(placed).ToList();
        SortCards(ref placed, sort, order);
        SortCards(ref rest, sort, order);
        list = placed.Concat(rest).ToList();
    }

    private void SortSupporter(ref List<MemberData> list, SortType sort, SortOrder order)
    {
        SortCards(ref list, sort, order);
    }

    /// <summary>
    /// After a fusion, drops from every set the cards the player no longer owns.
    /// </summary>
    public void RemoveComposedCards(ComposeType type)
    {
        // Only a resource fusion removes cards; a base fusion changes nothing. The set holds the
        // card numbers the player owns now, and every member list loses the cards that are not in
        // it.
        if (type != ComposeType.Resource) return;
        HashSet<long> owned = new HashSet<long>(DataManager.user.player.card.Select(c => c.idx));
        foreach (List<MemberData> list in _memberList)
        {
            list.RemoveAll(m => !owned.Contains(m._cardInfo.idx));
        }
    }
}
