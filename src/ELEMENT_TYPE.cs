public enum ELEMENT_TYPE
{
	BLUE = 0,	//青
	GREEN,	//緑
	PURPLE,	//紫
	RED,	//赤
	YELLOW,	//黄
	SCRAP,	//魂
	TENMA,	//天魔
	MAJIN,	//真魔
	/// <summary>
	/// Number of colours (8). Keep it last so that new colours stay below it.
	/// </summary>
	MAX
}

//フラグ化した際の値
public enum ELEMENT_TYPE_FLAG
{
	BLUE	= 1 << (int)ELEMENT_TYPE.BLUE,	//青
	GREEN	= 1 << (int)ELEMENT_TYPE.GREEN,	//緑
	PURPLE	= 1 << (int)ELEMENT_TYPE.PURPLE,	//紫
	/// <summary>
	/// Each bit is 1 shifted by the colour's index, e.g. RED 3 gives 8.
	/// </summary>
	RED		= 1 << (int)ELEMENT_TYPE.RED,	//赤
	YELLOW	= 1 << (int)ELEMENT_TYPE.YELLOW,	//黄
	SCRAP	= 1 << (int)ELEMENT_TYPE.SCRAP,	//魂
	TENMA	= 1 << (int)ELEMENT_TYPE.TENMA,	//天魔
	MAJIN	= 1 << (int)ELEMENT_TYPE.MAJIN,	//真魔
}
