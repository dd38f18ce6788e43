// The sortie result screen as the sortie battle leaves it. The battle is not in this source, so
// this does its part and no more: it fills SortieTemporary from the command line, opens the result
// screen on an object and ends the run at OK; the player's commands drive the rest.
//   dotnet run --project examples/SortieResult -- DAMAGE CHAIN BONUS GRADE [ITEM:NUM,...] [record]
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public static class SortieResultExample
{
	public static void Main(string[] args)
	{
		Program.Start(() => Open(args));
	}

	// What the battle does at its end: the sortie's numbers to SortieTemporary, then the result screen.
	public static SortieResultManager Open(string[] args)
	{
		int damage = int.Parse(args[0]);
		SortieTemporary temporary = SortieTemporary.Instance;
		temporary.SetMasterData(new SortieInfo(), new SortieInfo.ThemeSetting { name = "試煉之戰" });
		temporary.SetValues(new[] {
				new SortieCharaInfo { name = "艾莉亞", damage = damage - damage / 3 },
				new SortieCharaInfo { name = "布蘭", damage = damage / 3 } },
			new[] { 0, 1 }, 0, damage, int.Parse(args[1]), int.Parse(args[2]));
		bool record = args.Contains("record");
		temporary.result = new ResponseSortieEntry {
			evaluation = (SortieEvaluation)Enum.Parse(typeof(SortieEvaluation), args[3]),
			isDamageNewRecord = record,
			isEvaluationNewRecord = record,
			items = (args.Length > 4 && args[4] != "record" ? args[4] : string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
				.Select(i => i.Split(':')).Select(i => new ItemDetail { type = TreasureKind.item, id = int.Parse(i[0]), num = int.Parse(i[1]) }).ToArray() };

		SortieResultManager manager = new GameObject("SortieResult").AddComponent<SortieResultManager>();
		manager.Initialize(new SortieResultManager.InitParams {
			totalDamage = temporary.totalDamage,
			chainCount = temporary.chainNum,
			chainBonusDamage = temporary.chainBonusDamage,
			evaluation = temporary.result.evaluation,
			isDamageNewRecord = temporary.result.isDamageNewRecord,
			isEvaluationNewRecord = temporary.result.isEvaluationNewRecord,
			items = temporary.result.items,
			charaInfos = temporary.attendCharaList,
			themeSetting = temporary.themeSetting });
		manager.StartCoroutine(Run(manager, temporary.result.evaluation));
		return manager;
	}

	private static IEnumerator Run(SortieResultManager manager, SortieEvaluation evaluation)
	{
		yield return manager.StartCoroutine(manager.ResourcesPreLoad(evaluation));
		yield return manager.StartCoroutine(manager.ResultCoroutine());
		manager.SetActiveButtons(true);
		manager.SetOkButtonHandler(Application.Quit);
	}
}
