/// <summary>
/// Battle modes, numbered from Quest at 0 to SpeedRun at 6.
/// </summary>
public enum BattleMode
{
        Quest,
        RaidBoss,
        Conquest,
        TotalWar,
        Uzu,
        Tower,
        SpeedRun
}
