/*
 * Checks the conquest state the client holds after a transfer login to the prepared account
 * 200015, reading it through DataManager.conquest. Each test logs in with Login and then queries
 * one area: which event is chosen, the courage counts and timers, expedition blocks and bases,
 * reward and effect markers, and parties built from decks. Some tests first edit the server's
 * game.json or an account's items, and that edit must come before the login that reads it. Tests
 * that need the item list go to the Option sequence and tap its first row, which here is a courage
 * pipe.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// 200015/conq15 takes part in conquest event 1 (running; event 2 has ended): expedition 12 of blocks
// 1-10, 11-20, 21-30; bases 101 (party 0, turn ended), 102 (a boss), 103 (rare, party 1, cleared).
public class ConquestTests : GameTest
{
	/// <summary>
	/// Reads DataManager.conquest on every access rather than caching it, since GameTest clears the
	/// statics between tests.
	/// </summary>
	private static daConquest Conquest { get { return DataManager.conquest; } }

	private void Login()
	{
		// The title's account transfer, so every query below sees the state the server returned
		// for this account.
		Transfer("200015", "conq15");
	}

	[Fact]
	public void TheRunningEventIsCurrentAndPlayable()
	{
		Login();
		// Both lookups agree on event 1 here; the next test shows they differ once another running
		// event ends later.
		Assert.Equal(1, Conquest.getCurrentCoquestEventData().subjugation_id);
		Assert.Equal(1, Conquest.getCoquestEventData().subjugation_id);
		Assert.True(Conquest.isConquestPlayable());
		Assert.Equal(301, Conquest.getCurrentSuicideId());
		// Start and end come from different entries of gameinfo.subjugation, the start from entry
		// 1 and the end from entry 0, so the test pins which entry each getter reads.
		Assert.Equal(DataManager.gameinfo.subjugation[1].event_start, Conquest.getConquestStartDate());
		Assert.Equal(DataManager.gameinfo.subjugation[0].event_end, Conquest.getConquestEndDate());
		Assert.True(Conquest.isValid());
		Assert.True(Conquest.isConquestOpen());
	}

	[Fact]
	public void TheLatestEndingRunningEventWinsAndAnEndedOneIsNotPlayable()
	{
		// Gives event 2 a window that is running now and ends at 864000, later than event 1's
		// 604800, so the choice of running event moves to event 2.
		EditData("game.json", "\"event_start\": -2592000, \"event_end\": -1728000", "\"event_start\": -3600, \"event_end\": 864000");
		Login();
		Assert.Equal(2, Conquest.getCoquestEventData().subjugation_id);
		Assert.Null(Conquest.getCurrentCoquestEventData());	// taking part in 1, which ends sooner
		Assert.False(Conquest.isConquestPlayable());
		// Restart clears memory but keeps the files, and the server's edited data stays as it is,
		// so the second half must reverse the edit before logging in again.
		Restart();

		EditData("game.json", "\"event_start\": -3600, \"event_end\": 864000", "\"event_start\": -2592000, \"event_end\": -1728000");
		// Puts event 2 back to ended and moves event 1's end to 60 seconds before now, so no event
		// is running and getCoquestEventData returns null.
		EditData("game.json", "\"event_end\": 604800", "\"event_end\": -60");
		Login();
		Assert.Null(Conquest.getCoquestEventData());
		Assert.False(Conquest.isConquestPlayable());
	}

	[Fact]
	public void CourageCountsAPartialIntervalAsWholeAndComesBackWithTime()
	{
		Login();
		// InRange bounds rather than exact values leave 29 seconds of slack for the time the login
		// takes before these checks.
		Assert.InRange(Conquest.braveFillTime, 121, 150);
		Assert.Equal(2, Conquest.braveNow);		// 5 at most, one a minute: two and a part to wait
		Assert.True(Conquest.isbraveryTime);
		Assert.InRange(Conquest.braveryTime, 271, 300);
		Assert.InRange(Conquest.bonusTime, 871, 900);
		// 900 frames are expected to carry the clock past the next courage point, raising braveNow
		// from 2 to 3.
		Frames(30 * 30);
		Assert.Equal(3, Conquest.braveNow);
	}

	[Fact]
	public void TheExpeditionIsQueriedAndChanged()
	{
		Login();
		Assert.Equal(1, Conquest.getCurrentExpenditionData().subjugation_id);
		// Expedition 12 falls in the block starting at 11, and 25 is block 2 of three, so block
		// numbers count from 0: 1-10 is 0, 11-20 is 1, 21-30 is 2.
		Assert.Equal(11, Conquest.getCurrentBlock(12).start_expedition_cnt);
		Assert.Equal(2, Conquest.getBlockNum(25));
		Assert.Equal(1, Conquest.getCurrentBlockNum());
		// The last expedition number is the end of the final block, 30.
		Assert.Equal(30, Conquest.getLastExpenditionNum());
		Assert.Equal(15, Conquest.getCurrentFirstClearReward().num);
		Assert.True(Conquest.isBossBatlte());
		Assert.Equal(1, Conquest.getRareBatlteNum());
		Assert.True(Conquest.active);
		// Two bases are not cleared, 101 and boss 102, because 103 is cleared; isTurnEnd stays
		// false while 102 has not ended its turn.
		Assert.Equal(2, Conquest.getNotClearNum());
		Assert.False(Conquest.isTurnEnd());

		// Sending party 1 against base 102 sets the attack and bravery flags to 1 and leaves no
		// current party (-1); party 0 then counts as out on another field.
		Conquest.execConquestTarget(Conquest.findConquestParam(102), 1);
		Assert.Equal(1, Conquest.fullAttack);
		Assert.Equal(1, Conquest.bravery);
		Assert.Equal(-1, Conquest.CurrentPartyIdx());
		Assert.True(Conquest.isExpeditionOtherField(0));
		Conquest.setExpedition(true);
		Assert.False(Conquest.isExpedition());		// only a reward point makes a new expedition
		Conquest.setRewardPoint(7, 10, 1);
		Assert.True(Conquest.isExpedition());
	}

	[Fact]
	public void ARemovedBaseIsGoneAndTheListClosesOnlyWhenEmpty()
	{
		Login();
		// The removed boss base no longer turns up in the lookup or the boss check.
		Conquest.removeConquestParam(102);
		Assert.Null(Conquest.findConquestParam(102));
		Assert.False(Conquest.isBossBatlte());
		Assert.True(Conquest.isTurnEnd());			// the rest have ended their turn
		// changeOpenFlag(false) refuses while any base remains; once the last two are removed and
		// listEnable is set it succeeds and active turns false.
		Assert.False(Conquest.changeOpenFlag(false));
		Conquest.removeConquestParam(101);
		Conquest.removeConquestParam(103);
		Conquest.listEnable = true;
		Assert.True(Conquest.changeOpenFlag(false));
		Assert.False(Conquest.active);
	}

	[Fact]
	public void TheEffectsAreKeptAndReported()
	{
		Login();
		Assert.False(Conquest.isRareEffect());		// nothing recorded yet
		// The recorded pre-values are the baseline the effect checks compare against: appending
		// rare base 104 afterwards makes isRareEffect true, and isSettleEffect holds until
		// setPreSettledTime records the settle time.
		Conquest.setPreExpeditionCnt();
		Conquest.setPreEnemyNum();
		// conquestEventList is an array, so the new base is added by building a longer copy.
		Conquest.conquestEventList = Conquest.conquestEventList.Concat(new[] { new ConquestParam { base_id = 104, rare = true } }).ToArray();
		Assert.True(Conquest.isRareEffect());
		Assert.True(Conquest.isSettleEffect());
		Conquest.setPreSettledTime();
		Assert.False(Conquest.isSettleEffect());

		// setRewardItem takes id, count, kind and box type; resetRewardItem zeroes the count and
		// puts the box type back to Normal.
		Conquest.setRewardItem(16, 3, TreasureKind.item, TreasureType.Gold);
		Assert.Equal(16, Conquest.getRewardItemId());
		Assert.Equal(TreasureType.Gold, Conquest.getRewardBoxType());
		Conquest.resetRewardItem();
		Assert.Equal(0L, Conquest.getRewardItemNum());
		Assert.Equal(TreasureType.Normal, Conquest.getRewardBoxType());
		Conquest.setRewardPoint(7, 10, 2);
		// The third argument of setRewardPoint comes back from getTreasureTyupe.
		Assert.Equal(2, Conquest.getTreasureTyupe());
		// isAlreadyCleared compares the recorded reached count with the current one: true right
		// after recording, false once the current count goes up by one.
		Conquest.setPreReachedExpeditionCnt();
		Assert.True(Conquest.isAlreadyCleared());
		Conquest.data.reached_expedition_cnt++;
		Assert.False(Conquest.isAlreadyCleared());
	}

	[Fact]
	public void ThePartiesComeFromTheDecksWithTheirMembersChecked()
	{
		// One courage pipe is given before login, so the item list later has a row to tap and its
		// count can fall to 0.
		Account("200015").player["item"] = new JsonArray(new JsonObject { ["item_id"] = 18, ["cnt"] = 1 });
		Login();
		// Party 1 holds deck member 3, character 1003, with supporter character 1002.
		Assert.Equal(new long[] { 3 }, Conquest.GetParty(1));
		Assert.Equal(new[] { 1003 }, Conquest.GetPartyCharaID(1));
		Assert.Equal(new[] { 1002 }, Conquest.GetSupportersCharaID(1));
		Assert.True(Conquest.isExpeditionParty(1));
		Assert.False(Conquest.isExpeditionParty(2));
		Assert.True(Conquest.isExpenditionPartyMember(2));		// the same character as party 0's
		Assert.True(Conquest.isExpenditionPartyMember(3));		// party 1's supporter
		Assert.False(Conquest.isExpenditionPartyMember(4));

		// Removing member 3 from the deck is the change the pipe's reply below must leave alone.
		Conquest.deck.remove(3);
		Assert.Empty(Conquest.GetParty(3));

		// A reply without decks, a courage pipe's, leaves the parties as they are.
		Goto("Option");
		Tap("ItemListItem_000", "OnTapItem");
		Tap("Panel_Common", "OnClickOK");
		// The server's count at 0 shows the pipe was used, so a reply did arrive before the party
		// is checked again.
		Assert.Equal(0, (long)Account("200015").player["item"][0]["cnt"]);
		Assert.Empty(Conquest.GetParty(3));
	}

	[Fact]
	public void TheCourageRefillKeepsItsTimeOnTheServersClock()
	{
		Login();
		// The wait of over a second means a value counted from the moment of login would differ;
		// equal values show the refill time follows the server's clock.
		int refill = Conquest.data.cmdRefillTime;
		Restart();
		System.Threading.Thread.Sleep(1100);
		Login();
		Assert.Equal(refill, Conquest.data.cmdRefillTime);
	}

	[Fact]
	public void APlayerOutsideTheEventReadsACouragePipeWithoutAnError()
	{
		Account("200003").player["item"] = new JsonArray(new JsonObject { ["item_id"] = 18, ["cnt"] = 1 });
		var errors = new List<string>();
		// Collects errors and exceptions the engine logs for the rest of the test, so the last
		// assertion shows the pipe's dialog came up without any.
		Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(message); };
		Transfer("200003", "map333");
		// Account 200003 is outside the conquest event, so isValid is false, yet the pipe's dialog
		// still reads a courage maximum.
		Assert.False(Conquest.isValid());
		Goto("Option");
		Tap("ItemListItem_000", "OnTapItem");	// no soul stones: the pipe comes first; the running event's maximum
		Assert.Contains("（現在的勇氣值 5/5）", Text("Option/Panel_Common/_message"));
		Assert.Empty(errors);
	}

	[Fact]
	public void TheEventsAbilitiesAndPointsAreRead()
	{
		Login();
		CoverEventAbilityInfo ability = DataManager.cover.event_ability;
		// Quest 180001 has two meta entries with rates 1.5 and 2.0 in that order; an unknown quest
		// gives null, not an empty list.
		Assert.Equal(new[] { 1.5f, 2.0f }, ability.GetMetaQuestInfo(180001).Select(m => m.rate).ToArray());
		Assert.Null(ability.GetMetaQuestInfo(180002));
		Assert.Equal(3, ability.GetEventAbilityInfo(1001).pointid);
		Assert.True(ability.IsStartQuest(180001));
		// GetPoint gives 30 for id 2 and 0 for id 3; after Clear even id 0 reads -1, so -1 rather
		// than 0 is what a cleared store returns.
		Assert.Equal(30L, DataManager.cover.cur_point.GetPoint(2));
		Assert.Equal(0L, DataManager.cover.cur_point.GetPoint(3));
		DataManager.cover.cur_point.Clear();
		Assert.Equal(-1L, DataManager.cover.cur_point.GetPoint(0));
	}
}
