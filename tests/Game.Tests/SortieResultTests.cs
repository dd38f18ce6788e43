/*
 * Opens the sortie result screen through SortieResultExample and checks the damage count-up, the
 * chain digits, the grade animation, the treasure chests, the new-record markers and the battle
 * log. As the tests use it, the first argument is damage, the second the chain, the fourth the
 * grade, the fifth an optional chest list of id:count pairs, and a trailing record argument shows
 * the new-record marks. ScreenTap taps through FingerGestures and settles, which skips or advances
 * the sequence.
 */
using UnityEngine;
using Xunit;

// The sortie result screen, opened as examples/SortieResult opens it.
public class SortieResultTests : GameTest
{
	private const string Panel = "SortieResult/Panel_SortieResult/";

	private static SortieResultManager Open(params string[] args)
	{
		SortieResultManager manager = SortieResultExample.Open(args);
		// Settle before returning so the screen's first objects exist when the test looks them up.
		Settle();
		return manager;
	}

	private static void ScreenTap()
	{
		FingerGestures.Tap(0, new Vector2(0f, 0f));
		Settle();
	}

	/// <summary>
	/// Reads which digit sprite a chain number object shows.
	/// </summary>
	private static string Sprite(string name) { return GameObject.Find(Panel + "Null_Chain/" + name).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void TheDamageCountsUpTheChainAndGradeFollowAndTheChestsOpenOnATap()
	{
		Open("1234567", "12", "3400", "SS", "1:2,16:3", "record");
		// Before any tap the label is still counting, so it lies strictly between 0 and the full
		// damage.
		Assert.InRange(int.Parse(Text(Panel + "DamageLabel").Replace(",", "")), 1, 1234566);
		ScreenTap();
		// The tap jumps the count to the full value, with thousands separators.
		Assert.Equal("1,234,567", Text(Panel + "DamageLabel"));
		// A chain of 12 shows 1 in the tens sprite and 2 in the ones sprite.
		Assert.Equal("Result_Number_1", Sprite("ChainNumberTen"));
		Assert.Equal("Result_Number_2", Sprite("ChainNumberOne"));
		Assert.True(GameObject.Find(Panel + "Null_DamageNewRecord") != null);

		FramesUntil(() => GameObject.Find("SequenceManager/TouchPlease") != null);
		Assert.Equal("Result_Evaluation_High_Loop", GameObject.Find(Panel + "Animation").GetComponent<Animation>().clip);
		Assert.True(GameObject.Find(Panel + "Null_EvalationNewRecord") != null);
		Assert.Equal("寶箱", Text(Panel + "NullTreasure/Panel_TreasureBox/_label"));
		ScreenTap();
		FramesUntil(() => GameObject.Find(Panel + "Null_OkButton") != null);
		// The chest 1:2 is revealed after the tap as item 1 ×2.
		Assert.Equal("item 1 ×2", Text(Panel + "NullTreasure/Panel_TreasureBox/_label"));
		Tap("Null_OkButton", "OnClick");
		// OK on the result screen quits the application.
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void ALowGradeWithNoChestsShowsOneDigitAndEndsOnATap()
	{
		Open("5000", "7", "0", "B");
		// 150 frames let the count-up finish with no tap at all.
		Frames(5 * 30);
		Assert.Equal("5,000", Text(Panel + "DamageLabel"));
		// A one-digit chain of 7 has no tens sprite.
		Assert.Null(GameObject.Find(Panel + "Null_Chain/ChainNumberTen"));
		Assert.Equal("Result_Number_7", Sprite("ChainNumberOne"));
		FramesUntil(() => GameObject.Find("SequenceManager/TouchPlease") != null);
		// With no chest argument the treasure holder stays empty.
		Assert.Equal(0, GameObject.Find(Panel + "NullTreasure").transform.childCount);
		ScreenTap();
		FramesUntil(() => GameObject.Find(Panel + "Null_OkButton") != null);
		Assert.Equal("Result_Evaluation_Low_Loop", GameObject.Find(Panel + "Animation").GetComponent<Animation>().clip);
		Assert.Null(GameObject.Find(Panel + "Null_DamageNewRecord"));
	}

	[Fact]
	public void TheBattleLogOpensOnceWithTheNumbersAndTheBackKeyClosesIt()
	{
		Open("90000", "3", "0", "S");
		ScreenTap();
		FramesUntil(() => GameObject.Find("SequenceManager/TouchPlease") != null);
		ScreenTap();
		FramesUntil(() => GameObject.Find(Panel + "Null_LogButton") != null);
		Tap("Null_LogButton", "OnClick");
		// A second tap does not open a second log; the holder keeps one child.
		Tap("Null_LogButton", "OnClick");
		Assert.Equal(1, GameObject.Find(Panel + "Null_BattleLog").transform.childCount);
		const string Log = Panel + "Null_BattleLog/SortieBattleLogDialog/";
		// The totals line formats damage with separators and includes the chain.
		Assert.Equal("總傷害 90,000　連勝 3", Text(Log + "_totals"));
		Assert.Equal("S", Text(Log + "_grade"));
		Assert.Equal("艾莉亞 60,000", Text(Log + "_charaList/Chara0"));
		Assert.NotNull(GameObject.Find(Log + "_grade/EvaluationParticleLoop"));

		// Escape closes the log dialog.
		Engine.PressKey(KeyCode.Escape);
		Settle();
		Assert.Null(GameObject.Find(Log));
	}
}
