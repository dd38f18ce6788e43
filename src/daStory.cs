using System.Collections.Generic;

public class daStory
{
	public List<string> storyList;
}
