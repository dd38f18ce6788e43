using System.Collections.Generic;

public class daStory
{
	public List<string> storyList;
	public StoryInfo[] book = new StoryInfo[0];		// the story book's stories
	public StoryInfo clear;							// the story quest just cleared; null for none
}
