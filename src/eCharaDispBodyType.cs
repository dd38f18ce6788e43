/// <summary>
/// Num counts the body types and should stay last.
/// </summary>
public enum eCharaDispBodyType
{
	Bone,
	ChangeForm,
	Mutate,
	Default,
	Num
}
