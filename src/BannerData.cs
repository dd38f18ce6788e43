/*
 * Banner tabs and target platforms; BannerTarget starts at 1, so Both is 3.
 */
using System;

[Serializable]
public enum BannerTab
{
	None,
	Event,
	Quest
}
[Serializable]
public enum BannerTarget
{
	iOS = 1,
	Android,
	Both
}
