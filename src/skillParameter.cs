using System;
using System.Collections.Generic;

/// <summary>
/// Skill kinds that the card filters offer.
/// </summary>
public class skillParameter
{
	public enum eSkillFilterType
	{
		None,
		Attack,
		Guard,
		Heal,
		Buff,
		Debuff,
	}

	/// <summary>
	/// Bond skill kinds by index, None left out.
	/// </summary>
	public static Dictionary<int, string> GetKizunaFilterIndexNameList()
	{
		return IndexNameList<eSkillFilterType>();
	}

	/// <summary>
	/// Ability kinds by index, NONE left out.
	/// </summary>
	public static Dictionary<int, string> GetAbilityFilterIndexNameList()
	{
		return IndexNameList<ABILITY_TYPE>();
	}

	private static Dictionary<int, string> IndexNameList<T>() where T : struct, Enum
	{
		Dictionary<int, string> list = new Dictionary<int, string>();
		foreach (T value in Enum.GetValues<T>()) {
			int index = Convert.ToInt32(value);
			if (index != 0 && !list.ContainsKey(index)) {
				list.Add(index, value.ToString());
			}
		}
		return list;
	}
}
