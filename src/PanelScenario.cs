/// <summary>
/// The story book's categories, in the order of their panels' prefabs.
/// </summary>
public class PanelScenario
{
	public enum ScenarioType
	{
		MainStory,
		TrajectoryStory,
		SideStory,
		Chronicle,
		Campaign,
		Character,
		Event,
		Collaboration,
		CollaboStory,
		Free,
		MopUp,
		Max,
	}
}
