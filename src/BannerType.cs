/// <summary>
/// PremiumGacha equals Gacha (1) and InfoApp equals Information (6), so each pair compares equal;
/// numbering continues from there, giving Max the value 40.
/// </summary>
public enum BannerType
{
	Unknown,
	Gacha,
	PremiumGacha = 1,
	CompMapEvent,
	RaidBoss,
	SpecialQuest,
	ChainQuest,
	Information,
	InfoApp = 6,
	InfoExt,
	Shop,
	Compose,
	Present,
	SideStory,
	CollaboStory,
	Mission,
	Casino,
	RingShop,
	Conquest,
	ConquestShop,
	MainStory,
	ChainQuestTab,
	SideStoryTab,
	ExpUp,
	CharaQuestJump,
	Uzu,
	SearchMaterial,
	Alchemy,
	SpeedRun,
	Sortie,
	TotalWar,
	Legend1Area,
	Legend2Area,
	EventArea,
	CollaboArea,
	WeekArea,
	ChallengeArea,
	MedalHuntShop,
	PastArea,
	Mission1,
	Mission2,
	GrandSagaArea,
	Max
}
