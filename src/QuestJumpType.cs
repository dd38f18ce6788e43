/// <summary>
/// Quest jump targets: None is 0, the six story kinds take 1 to 6, and Max is 7.
/// </summary>
public enum QuestJumpType
{
	None,
	MainStory,
	V12CharacterStory,
	V3CharacterStory,
	ChainStory,
	SideStory,
	SecretStory,
	Max
}
