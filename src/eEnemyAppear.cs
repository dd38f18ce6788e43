/// <summary>
/// kApFixed is 0, the default appearance mode.
/// </summary>
public enum eEnemyAppear
{
	kApFixed,
	kApWave,
	kApNewWave,
	kApNewWaveBoss
}
