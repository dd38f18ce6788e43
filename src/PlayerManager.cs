/*
 * Computes a critical-rate bonus for one attacking player character. It sums critical values from
 * the abilities of every living player-side character, then clamps the total to the range 0 to
 * 0.5. One pass over the party collects direct bonuses from active characters and backup bonuses
 * from inactive ones. The same pass records which active characters hold any of five union ability
 * types. Those holders are resolved afterwards in separate passes that count how many party
 * members meet each ability's job, weapon or home condition. Battle state comes from the battle,
 * interface and enemy managers, the mana gauge panel, and three field-type bitmasks held by the
 * class.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the battle-side state the critical calculation reads: references to the battle and
/// interface managers, a gate flag, and job, weapon and home bitmasks that the union passes test
/// ability flags against.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Source of the player character list that GetAbilityCritical walks once for direct bonuses
    /// and again inside every union pass for counting.
    /// </summary>
    private BattleManager _battleManager;
    /// <summary>
    /// Used only to look up the currently selected character for the SelectCharacter ability.
    /// </summary>
    private InterfaceManager _interfaceManager;
    /// <summary>
    /// Gate for the whole ability scan. When false, GetAbilityCritical runs no loop, every
    /// accumulator stays 0, and the result is 0.
    /// </summary>
    private bool _bHaveCriticalUpAbility;
    /// <summary>
    /// Bitmask indexed by 1 &lt;&lt; job type. A UnionJob ability applies only when every bit of
    /// its job flag is also set here.
    /// </summary>
    private int _FieldJobType;
    /// <summary>
    /// Weapon counterpart of _FieldJobType. A UnionWeapon flag must be fully contained in this mask
    /// before any counting is done.
    /// </summary>
    private long _FieldWeaponType;
    /// <summary>
    /// Home-type bitmask. UnionHome needs all of its decoded home bits present here, while the
    /// UnionCount sub key needs only one overlapping bit.
    /// </summary>
    private int _FieldHomeType;

    /// <summary>
    /// param describes the attacker. Its job, weapon attack flag, home and behavior feed every
    /// condition, and comparing it by reference with a holder's _param tells whether a bonus
    /// concerns the holder's own attack. The result is the sum of all accumulators, limited to 0
    /// through 0.5.
    /// </summary>
    public float GetAbilityCritical( BattleParam param, CharaBehavior target )
    {
        // critical gathers the general bonuses; the other accumulators hold the weapon, home,
        // backup and union parts, and all are added together just before the clamp.
        float critical = 0.0f;
        float uwcritical = 0.0f;
        float uhcritical = 0.0f;
        float BackupCritical = 0.0f;
        float SameCharaCritial = 0.0f;
        float CountPCCritical = 0.0f;
        float CountCritical = 0.0f;

        if( _bHaveCriticalUpAbility )
        {
            // Holds every player-side character, possibly including null, dead and inactive
            // entries, which each loop below filters out itself.
            List<CharaBehavior> AllCharaList = _battleManager.GetAllCharaList( eCharaType.PLAYER );

            // The attacker's weapon flag is read once here and reused by the StrengthWeapon check.
            long weaponFlags = param.weaponTypeAttackFlag;
            charaParameter charaParam = param.getCharaParameter();
            int charaHome = charaParam.home;
            // Cast to int so it can be used in the 1 << jobType bit tests; it is cast back to
            // JOB_TYPE where Constants.GetJobFlag needs it.
            int jobType = (int)param.jobType;

            // Each list stays null unless some active character holds the matching union ability.
            // Every later pass tests for null first, so an ability nobody holds costs no
            // allocation or loop.
            List<CharaBehavior> unionjobCharaList = null;
            List<CharaBehavior> unionweaponCharaList = null;
            List<CharaBehavior> unionhomeCharaList = null;
            List<CharaBehavior> unioncountCharaList = null;
            List<CharaBehavior> newgenerationCharaList = null;

            // First pass. Only non-null living characters are considered. Active ones add direct
            // bonuses and are recorded as union holders. Inactive ones contribute only through
            // their Backup and BackUpTargetStage abilities.
            for ( int i = 0; i < AllCharaList.Count; i++ )
            {
                CharaBehavior targetChara = AllCharaList[i];
                if ( targetChara == null || !targetChara.IsAlive() )
                {
                    continue;
                }
                if( targetChara._isActive )
                {
                    // A character can hold several union types and then appears in several lists.
                    // Their effects are not applied here, because each one needs a count over the
                    // whole party, which is done after this loop.
                    bool haveAbility = targetChara._param.haveAbility( ABILITY_TYPE.UnionJob );
                    if ( haveAbility )
                    {
                        if ( unionjobCharaList == null )
                        {
                            // Capacity is the party size, so the list never needs to grow during
                            // this pass.
                            unionjobCharaList = new List<CharaBehavior>( AllCharaList.Count );
                        }
                        unionjobCharaList.Add( targetChara );
                    }
                    haveAbility = targetChara._param.haveAbility( ABILITY_TYPE.UnionWeapon );
                    if ( haveAbility )
                    {
                        if ( unionweaponCharaList == null )
                        {
                            unionweaponCharaList = new List<CharaBehavior>( AllCharaList.Count );
                        }
                        unionweaponCharaList.Add( targetChara );
                    }
                    haveAbility = targetChara._param.haveAbility( ABILITY_TYPE.UnionHome );
                    if ( haveAbility )
                    {
                        if ( unionhomeCharaList == null )
                        {
                            unionhomeCharaList = new List<CharaBehavior>( AllCharaList.Count );
                        }
                        unionhomeCharaList.Add( targetChara );
                    }
                    haveAbility = targetChara._param.haveAbility( ABILITY_TYPE.UnionCount );
                    if ( haveAbility )
                    {
                        if ( unioncountCharaList == null )
                        {
                            unioncountCharaList = new List<CharaBehavior>( AllCharaList.Count );
                        }
                        unioncountCharaList.Add( targetChara );
                    }
                    haveAbility = targetChara._param.haveAbility( ABILITY_TYPE.UnionNewGeneration );
                    if ( haveAbility )
                    {
                        if ( newgenerationCharaList == null )
                        {
                            newgenerationCharaList = new List<CharaBehavior>( AllCharaList.Count );
                        }
                        newgenerationCharaList.Add( targetChara );
                    }

                    // 武器攻撃力アップ_会心
                    List<skillParameter> abilitys1 = targetChara._param.GetAbilityList( ABILITY_TYPE.StrengthWeapon );
                    if ( abilitys1.Count > 0 )
                    {
                        for ( int j = 0; j < abilitys1.Count; j++ )
                        {
                            skillParameter abilityParam = abilitys1[ j ];
                            if ( abilityParam == null )
                            {
                                continue;
                            }
                            // param0 equal to 1 marks a StrengthWeapon ability that also covers
                            // its holder's own attacks.
                            bool bmain = ( (int)abilityParam.param0 == 1 );
                            bool bFlag = false;

                            // The bonus applies to any other character's attack, and to the
                            // holder's own attack only when bmain is true.
                            if ( param != targetChara._param || ( bmain && param == targetChara._param ) )
                            {
                                bFlag = true;
                            }
                            if ( bFlag )
                            {
                                //武器属性チェック
                                long flag = abilityParam.flag;
                                // The ability flag must share at least one bit with the attacker's
                                // weapon flag. A zero flag is not read as any weapon here: it
                                // never matches, so such an entry adds nothing.
                                if ( ( weaponFlags & flag ) == 0 )
                                {
                                    bFlag = false;
                                }
                            }

                            if ( bFlag )
                            {
                                // The critical amount of this ability is param4, kept in its own
                                // accumulator.
                                uwcritical += abilityParam.param4;
                            }
                        }
                    }

                    List<skillParameter> homestos = targetChara._param.GetAbilityList(ABILITY_TYPE.StrengthHome);
                    if (homestos.Count > 0)
                    {
                        for (int j = 0; j < homestos.Count; j++)
                        {
                            skillParameter abilityParam = homestos[j];
                            if (abilityParam == null)
                            {
                                continue;
                            }
                            // Whether a StrengthHome entry covers the attacker is decided entirely
                            // by BattleParam.IsEnablePTAbility_StrengthHome. A match adds param4
                            // to uhcritical.
                            bool bFlag = BattleParam.IsEnablePTAbility_StrengthHome(abilityParam, param);

                            if (bFlag)
                            {
                                uhcritical += abilityParam.param4;
                            }
                        }

                    }

                    List<skillParameter> targets = targetChara._param.GetAbilityList(ABILITY_TYPE.TargetStageAll);
                    if (targets.Count > 0)
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            skillParameter ab_param = targets[j];
                            if (ab_param == null)
                            {
                                continue;
                            }

                            // Stage-wide bonus. The only condition is that IsTargetStage accepts
                            // param0. The attacker's job, weapon and home are not checked, so each
                            // holder adds param4 to every attacker.
                            if (BattleParam.IsTargetStage((int)ab_param.param0) == false)
                            {
                                continue;
                            }

                            critical += ab_param.param4;
                        }
                    }

                    // 会心率アップ
                    List<skillParameter> abilitys11 = targetChara._param.GetAbilityList(ABILITY_TYPE.ManaSlotUp);
                    if (abilitys11.Count > 0)
                    {
                        for (int j = 0; j < abilitys11.Count; j++)
                        {
                            skillParameter abilityParam = abilitys11[j];
                            if (abilityParam == null)
                            {
                                continue;
                            }
                            // IsAbilityTarget decides from param0 whether the attacker is covered,
                            // given both the attacker's behavior and the holder.
                            if (!BattleParam.IsAbilityTarget((int)abilityParam.param0, param.myCharaBehavior, targetChara))
                            {
                                continue;
                            }
                            float slotRate = BattleParam.GetManaSlotUpRate(abilityParam);
                            // The bonus scales with the mana slot rate. For example, param4 0.05
                            // with a rate of 2 adds 0.1.
                            float rate = (abilityParam.param4 * slotRate);
                            critical += rate;
                        }
                    }

                    // ジョブ別攻撃力アップ_会心
                    if ( targetChara._param.haveAbility( ABILITY_TYPE.StrengthJob2 ) )
                    {
                        List<skillParameter> abilitys12 = targetChara._param.GetAbilityList( ABILITY_TYPE.StrengthJob2 );

                        if ( abilitys12.Count > 0 )
                        {
                            for ( int j = 0; j < abilitys12.Count; j++ )
                            {
                                skillParameter abilityParam = abilitys12[ j ];
                                if ( abilityParam == null )
                                {
                                    continue;
                                }
                                // For StrengthJob2, param0 equal to 0 excludes the holder's own
                                // attacks; any other value lets the holder benefit too.
                                if ( (int)abilityParam.param0 == 0 )
                                {
                                    if ( param == targetChara._param )
                                    {
                                        continue;
                                    }
                                }
                                // << binds tighter than &, so this tests bit jobType of iParam0.
                                // For example, jobType 3 gives 8, and iParam0 10 (binary 1010) has
                                // that bit, so param4 is added.
                                if ( ( 1 << jobType & abilityParam.iParam0 ) == 0 )
                                {
                                    continue;
                                }

                                critical += abilityParam.param4;
                            }
                        }
                    }

                    //魔神カオ戦
                    List<skillParameter> abilitys15 = targetChara._param.GetAbilityList( ABILITY_TYPE.BossBattleAll );
                    if ( abilitys15.Count > 0 )
                    {
                        for ( int j = 0; j < abilitys15.Count; j++ )
                        {
                            skillParameter abilityParam = abilitys15[ j ];
                            if ( abilityParam == null )
                            {
                                continue;
                            }
                            // The boss bonus reads param6 rather than param4. It depends only on
                            // EnemyManager existing and reporting boss mode, not on the attacker.
                            if ( EnemyManager.Get() != null &&
                                    EnemyManager.Get().IsBossMode() )
                            {
                                critical += abilityParam.param6;
                            }
                        }
                    }

                    //英傑の刻
                    List<skillParameter> abilitys16 = targetChara._param.GetAbilityList( ABILITY_TYPE.HeroicElapsedTime );
                    if ( abilitys16.Count > 0 )
                    {
                        // Elapsed-time bonuses need the player's heroic character to exist, be
                        // alive and be active. Otherwise the whole list is skipped.
                        CharaBehavior heroChara = BattleManager.Get().GetHeroicChara( eCharaType.PLAYER );

                        if ( heroChara != null &&
                                heroChara.IsAlive() &&
                                heroChara._isActive )
                        {
                            for ( int j = 0; j < abilitys16.Count; j++ )
                            {
                                skillParameter abilityParam = abilitys16[ j ];
                                if ( abilityParam == null )
                                {
                                    continue;
                                }
                                // Here param0 equal to 0 limits the bonus to the holder's own
                                // attacks, the reverse of the StrengthJob2 rule.
                                if ( (int)abilityParam.param0 == 0 )
                                {
                                    if ( param != targetChara._param )
                                    {
                                        continue;
                                    }
                                }

                                // The filter order is home, then job, then weapon. Home is read
                                // from param9. Job comes from iParam0, where 0 means any job.
                                // Weapon comes from flag, where 0 means any weapon. OverHP,
                                // HoldManaAll, PositionAll and SelectCharacter repeat this filter,
                                // but each reads home from a different field.
                                if ( !BattleParam.IsTargetHome( (int)abilityParam.param9, param ) )
                                {
                                    continue;
                                }

                                if ( abilityParam.iParam0 != 0 )
                                {
                                    if ( !Constants.GetJobFlag( abilityParam.iParam0, (JOB_TYPE)jobType ) )
                                    {
                                        continue;
                                    }
                                }
                                if ( abilityParam.flag != 0 )
                                {
                                    if ( ( abilityParam.flag & param.weaponTypeAttackFlag ) == 0 )
                                    {
                                        continue;
                                    }
                                }

                                float timeValue = heroChara.GetHeroPassTime();
                                // One step is counted per param8 of elapsed hero time, capped at
                                // param1 steps. For example, 25 with param8 10 gives 2 steps; with
                                // param1 3 the count stays 2, adding param6 * 2.
                                int count = (int)( timeValue / abilityParam.param8 );

                                if ( count >= (int)abilityParam.param1 )
                                {
                                    count = (int)abilityParam.param1;
                                }
                                // A count of zero, before the first full interval, adds nothing.
                                if ( count > 0 )
                                {
                                    critical += abilityParam.param6 * count;
                                }
                            }
                        }
                    }

                    List<skillParameter> abilitys17 = targetChara._param.GetAbilityList( ABILITY_TYPE.OverHP );
                    if ( abilitys17.Count > 0 )
                    {
                        for ( int j = 0; j < abilitys17.Count; j++ )
                        {
                            skillParameter abilityParam = abilitys17[ j ];
                            if ( abilityParam == null )
                            {
                                continue;
                            }
                            // As with the elapsed-time bonus, param0 equal to 0 limits OverHP to
                            // the holder's own attacks. Home is read from param6 for this type.
                            if ( (int)abilityParam.param0 == 0 )
                            {
                                if ( param != targetChara._param )
                                {
                                    continue;
                                }
                            }
                            if ( !BattleParam.IsTargetHome( (int)abilityParam.param6, param ) )
                            {
                                continue;
                            }

                            if ( abilityParam.iParam0 != 0 )
                            {
                                if ( !Constants.GetJobFlag( abilityParam.iParam0, (JOB_TYPE)jobType ) )
                                {
                                    continue;
                                }
                            }
                            if ( abilityParam.flag != 0 )
                            {
                                if ( ( abilityParam.flag & param.weaponTypeAttackFlag ) == 0 )
                                {
                                    continue;
                                }
                            }

                            // Adds param4 only while the attacker's overHpRate is above zero.
                            if ( param.overHpRate > 0.0f )
                            {
                                critical += abilityParam.param4;
                            }
                        }
                    }

                    List<skillParameter> abilitys18 = targetChara._param.GetAbilityList( ABILITY_TYPE.HoldManaAll );
                    if ( abilitys18.Count > 0 )
                    {
                        for ( int j = 0; j < abilitys18.Count; j++ )
                        {
                            if ( abilitys18[j] == null )
                            {
                                continue;
                            }
                            if ( !BattleParam.IsTargetHome( (int)abilitys18[j].param9, param ) )
                            {
                                continue;
                            }

                            // For HoldManaAll the job filter is iParam1, because iParam0 carries
                            // the job flag passed to the mana gauge test below.
                            if ( abilitys18[j].iParam1 != 0 )
                            {
                                if ( !Constants.GetJobFlag( abilitys18[j].iParam1, (JOB_TYPE)jobType ) )
                                {
                                    continue;
                                }
                            }
                            if ( abilitys18[j].flag != 0 )
                            {
                                if ( ( abilitys18[j].flag & param.weaponTypeAttackFlag ) == 0 )
                                {
                                    continue;
                                }
                            }

                            int jobFlag = abilitys18[j].iParam0;

                            int mana_type = (int)abilitys18[j].param0;

                            // param6 equal to 0 selects the "or" test on the mana gauge panel; any
                            // other value selects the "and" test. Both tests receive the iParam0
                            // job flag and the param0 mana type. This block has no param0 owner
                            // check, so holders apply it to every attacker that passes the
                            // filters.
                            bool orFlag = (int)abilitys18[j].param6 == 0 ? true : false;
                            PanelManaGage panel = InterfaceManager.Get().GetManaGagePanel();

                            bool bMutchFlag = orFlag ? panel.isCurrentManaJob_or( jobFlag, mana_type ) :
                                                        panel.isCurrentManaJob_and( jobFlag, mana_type );

                            if ( bMutchFlag )
                            {
                                // The HoldManaAll amount is param7.
                                critical += abilitys18[j].param7;
                            }
                        }
                    }
                    //位置情報用
                    List<skillParameter> abilitys191 = targetChara._param.GetAbilityList( ABILITY_TYPE.PositionAll );
                    if ( abilitys191.Count > 0 )
                    {
                        for ( int j = 0; j < abilitys191.Count; j++ )
                        {
                            if ( abilitys191[j] == null )
                            {
                                continue;
                            }
                            if ( !BattleParam.IsTargetHome( (int)abilitys191[j].param9, param ) )
                            {
                                continue;
                            }

                            if ( abilitys191[j].iParam0 != 0 )
                            {
                                if ( !Constants.GetJobFlag( abilitys191[j].iParam0, (JOB_TYPE)jobType ) )
                                {
                                    continue;
                                }
                            }
                            if ( abilitys191[j].flag != 0 )
                            {
                                if ( ( abilitys191[j].flag & param.weaponTypeAttackFlag ) == 0 )
                                {
                                    continue;
                                }
                            }

                            //条件判定
                            bool inPosFlag = BattleParam.IsInPositionAbility( abilitys191[j].param0 == 0, abilitys191[j].param6, param.myCharaBehavior.cachedTransform.position );

                            if ( inPosFlag )
                            {
                                critical += abilitys191[j].param7;
                            }
                        }
                    }

                    //selectcharacter
                    List<skillParameter> abilitys18_1 = targetChara._param.GetAbilityList( ABILITY_TYPE.SelectCharacter );
                    if ( abilitys18_1.Count > 0 )
                    {
                        // The selected character comes from the interface's character info. If
                        // none is selected, or it is dead or inactive, SelectCharacter adds
                        // nothing for any holder.
                        CharaBehavior charaBehavior = _interfaceManager.GetCharaInfo().GetCurrentChara();

                        if ( charaBehavior != null &&
                                charaBehavior.IsAlive() &&
                                charaBehavior._isActive )
                        {
                            for ( int j = 0; j < abilitys18_1.Count; j++ )
                            {
                                skillParameter abilityParam = abilitys18_1[ j ];
                                if ( abilityParam == null )
                                {
                                    continue;
                                }
                                if ( (int)abilityParam.param0 == 0 )
                                {
                                    if ( param != targetChara._param )
                                    {
                                        continue;
                                    }
                                }
                                // This type reads its home target from param8.
                                if ( !BattleParam.IsTargetHome( (int)abilityParam.param8, param ) )
                                {
                                    continue;
                                }

                                if ( abilityParam.iParam0 != 0 )
                                {
                                    if ( !Constants.GetJobFlag( abilityParam.iParam0, (JOB_TYPE)jobType ) )
                                    {
                                        continue;
                                    }
                                }
                                if ( abilityParam.flag != 0 )
                                {
                                    if ( ( abilityParam.flag & param.weaponTypeAttackFlag ) == 0 )
                                    {
                                        continue;
                                    }
                                }

                                // Only a holder that is itself the selected character adds param6.
                                // Other holders add nothing, even when the attacker passes every
                                // filter.
                                if ( targetChara == charaBehavior )
                                {
                                    critical += abilityParam.param6;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Inactive characters support the attacker through Backup entries. param0 is a
                    // home target, iParam0 a job flag and flag a weapon flag, where 0 in either
                    // flag means no restriction.
                    List<skillParameter> backup0s = targetChara._param.GetAbilityList( ABILITY_TYPE.Backup );

                    charaParameter charaParam0 = param.getCharaParameter();

                    JOB_TYPE jobType0 = param.jobType;
                    long weaponFlags0 = param.weaponTypeAttackFlag;

                    for ( int j = 0; j < backup0s.Count; j++ )
                    {
                        skillParameter abilityParam = backup0s[ j ];
                        int home = (int)abilityParam.param0;

                        if ( !BattleParam.IsTargetHome( home, param ) )
                        {
                            continue;
                        }
                        int jobFlag = abilityParam.iParam0;
                        long flag = abilityParam.flag;
                        if ( jobFlag != 0 )
                        {
                            if ( !Constants.GetJobFlag( jobFlag, jobType0 ) )
                            {
                                continue;
                            }
                        }
                        // A zero weapon flag passes. A non-zero one must share a bit with the
                        // attacker's weapon flag.
                        if ( flag != 0 && ( flag & weaponFlags0 ) == 0 )
                        {
                            continue;
                        }

                        // Backup amounts go into BackupCritical, not critical, so they appear as
                        // their own term in the final sum.
                        BackupCritical += abilityParam.param4;
                    }

                    // BackUpTargetStage uses the stage check on param0 instead of a home check,
                    // keeps the same job and weapon filters, and adds to the same BackupCritical.
                    List<skillParameter> backuptargetstageabilitys = targetChara._param.GetAbilityList( ABILITY_TYPE.BackUpTargetStage );

                    for ( int j = 0; j < backuptargetstageabilitys.Count; j++ )
                    {
                        skillParameter abilityParam = backuptargetstageabilitys[ j ];

                        //CheckStage

                        if ( BattleParam.IsTargetStage( (int)abilityParam.param0 ) == false )
                        {
                            continue;
                        }

                        int jobFlag = abilityParam.iParam0;
                        long flag = abilityParam.flag;
                        if ( jobFlag != 0 )
                        {
                            if ( !Constants.GetJobFlag( jobFlag, jobType0 ) )
                            {
                                continue;
                            }
                        }
                        if ( flag != 0 && ( flag & weaponFlags0 ) == 0 )
                        {
                            continue;
                        }

                        BackupCritical += abilityParam.param4;
                    }
                }
            }

            //JOB
            if ( unionjobCharaList != null &&
                    unionjobCharaList.Count > 0 )
            {
                // Each UnionJob holder contributes separately, using the single entry
                // GetAbility_Param4 returns for it. The attacker's job bit must be in jobFlag, and
                // every bit of jobFlag must be set in _FieldJobType. For example, jobFlag 0110
                // passes with _FieldJobType 1110 but fails with 0100.
                for ( int i = 0; i < unionjobCharaList.Count; i++ )
                {
                    CharaBehavior unionChara = unionjobCharaList[ i ];
                    skillParameter abilityParam = unionChara._param.GetAbility_Param4( ABILITY_TYPE.UnionJob, null, true );

                    if ( abilityParam != null )
                    {
                        int jobFlag = abilityParam.iParam0;
                        if ( ( jobFlag & ( 1 << jobType ) ) != 0 &&
                                ( jobFlag & _FieldJobType ) == jobFlag )
                        {
                            int count = (int)abilityParam.param0;
                            int myCount = 0;

                            // Counts living active players whose job bit is in jobFlag, the
                            // attacker included. param0 is the number required.
                            for ( int j = 0; j < AllCharaList.Count; j++ )
                            {
                                CharaBehavior targetChara = AllCharaList[ j ];
                                if ( targetChara == null || !targetChara.IsAlive() )
                                {
                                    continue;
                                }
                                if ( targetChara._isActive )
                                {
                                    if ( ( ( 1 << (int)targetChara._param.jobType ) & jobFlag ) != 0 )
                                    {
                                        myCount++;
                                    }
                                }
                            }

                            // For example, param0 3 with three matching members adds param4, while
                            // two members add nothing. Two qualifying holders each add their own
                            // param4.
                            if ( myCount >= count )
                            {
                                CountCritical += abilityParam.param4;
                            }
                        }
                    }
                }
            }

            //WEAPON
            if ( unionweaponCharaList != null &&
                    unionweaponCharaList.Count > 0 )
            {
                for ( int i = 0; i < unionweaponCharaList.Count; i++ )
                {
                    CharaBehavior unionChara = unionweaponCharaList[ i ];
                    skillParameter abilityParam = unionChara._param.GetAbility_Param4( ABILITY_TYPE.UnionWeapon, null, true );

                    if ( abilityParam != null )
                    {
                        long flag = abilityParam.flag;

                        // The flag must contain a weapon bit under sAttackFlagWeaponMask and share
                        // a bit with the attacker's weapon flag; otherwise this holder is skipped.
                        if ( ( flag & Constants.sAttackFlagWeaponMask ) == 0 ||
                                ( param.weaponTypeAttackFlag & flag ) == 0 )
                        {
                            continue;
                        }

                        // Every bit of the flag must also be in _FieldWeaponType before members
                        // are counted.
                        if ( ( flag & _FieldWeaponType ) == flag )
                        {
                            int count = (int)abilityParam.param0;
                            int myCount = 0;

                            for ( int j = 0; j < AllCharaList.Count; j++ )
                            {
                                CharaBehavior targetChara = AllCharaList[ j ];
                                if ( targetChara == null || !targetChara.IsAlive() )
                                {
                                    continue;
                                }
                                if ( targetChara._isActive )
                                {
                                    // A member with any shared weapon bit counts once, however
                                    // many bits match.
                                    if ( ( targetChara._param.weaponTypeAttackFlag & flag ) != 0 )
                                    {
                                        myCount++;
                                    }
                                }
                            }

                            if ( myCount >= count )
                            {
                                CountCritical += abilityParam.param4;
                            }
                        }
                    }
                }
            }

            //HOME
            if ( unionhomeCharaList != null &&
                    unionhomeCharaList.Count > 0 )
            {
                for ( int i = 0; i < unionhomeCharaList.Count; i++ )
                {
                    CharaBehavior unionChara = unionhomeCharaList[ i ];
                    skillParameter abilityParam = unionChara._param.GetAbility_Param4( ABILITY_TYPE.UnionHome, null, true );

                    if ( abilityParam != null )
                    {
                        // param8 packs up to three home values as two-digit groups. For example,
                        // 30512 sets bit 12 (30512 % 100), bit 5 (305 % 100) and bit 3 (3 % 100).
                        // A value of 0 or below disables the ability.
                        int home = (int)abilityParam.param8;
                        int home_flag = 0;

                        if ( home > 0 )
                        {
                            // The attacker itself must meet the packed home target before the
                            // field mask is checked.
                            if ( BattleParam.IsTargetHome( home, param.myCharaBehavior ) )
                            {
                                home_flag |= ( 1 << ( home % 100 ) );

                                if ( ( home / 100 ) > 0 )
                                {
                                    home_flag |= ( 1 << ( ( home / 100 ) % 100 ) );
                                }
                                if ( ( home / 10000 ) > 0 )
                                {
                                    home_flag |= ( 1 << ( ( home / 10000 ) % 100 ) );
                                }

                                // All decoded home bits must be present in _FieldHomeType.
                                if ( ( home_flag & _FieldHomeType ) == home_flag )
                                {
                                    int count = (int)abilityParam.param0;
                                    int myCount = 0;

                                    for ( int j = 0; j < AllCharaList.Count; j++ )
                                    {
                                        CharaBehavior targetChara = AllCharaList[ j ];
                                        if ( targetChara == null || !targetChara.IsAlive() )
                                        {
                                            continue;
                                        }
                                        if ( targetChara._isActive )
                                        {
                                            // Members are counted with IsTargetHome on the packed
                                            // value, not by comparing decoded bits.
                                            if ( BattleParam.IsTargetHome( home, targetChara ) )
                                            {
                                                myCount++;
                                            }
                                        }
                                    }

                                    if ( myCount >= count )
                                    {
                                        CountCritical += abilityParam.param4;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //COUNT
            if ( unioncountCharaList != null &&
                    unioncountCharaList.Count > 0 )
            {
                // Unlike the other union passes, UnionCount reads every UnionCount entry of the
                // holder. Each entry has a key (iParam0, flag, param8) that decides which members
                // are counted, and a sub key (iParam1, flag1, param9) that decides which attackers
                // benefit.
                for ( int i = 0; i < unioncountCharaList.Count; i++ )
                {
                    CharaBehavior unionChara = unioncountCharaList[ i ];
                    List<skillParameter> abilitys = unionChara._param.GetAbilityList( ABILITY_TYPE.UnionCount );
                    foreach ( skillParameter abilityParam in abilitys )
                    {
                        if ( abilityParam != null )
                        {
                            int jobFlag = abilityParam.iParam0;
                            long flag = abilityParam.flag;
                            int home = (int)abilityParam.param8;
                            int home_flag = 0;

                            int sjobFlag = abilityParam.iParam1;
                            long sflag = abilityParam.flag1;
                            int shome = (int)abilityParam.param9;
                            int shome_flag = 0;

                            //KEY
                            if ( home > 0 )
                            {
                                // Same two-digit decoding as in the UnionHome pass, applied to the
                                // key home.
                                home_flag |= ( 1 << ( home % 100 ) );

                                if ( ( home / 100 ) > 0 )
                                {
                                    home_flag |= ( 1 << ( ( home / 100 ) % 100 ) );
                                }
                                if ( ( home / 10000 ) > 0 )
                                {
                                    home_flag |= ( 1 << ( ( home / 10000 ) % 100 ) );
                                }
                            }

                            //SUB KEY
                            if ( shome > 0 )
                            {
                                // Same decoding for the sub key home. Its bits are only compared
                                // against _FieldHomeType in the entry gate below.
                                shome_flag |= ( 1 << ( shome % 100 ) );

                                if ( ( shome / 100 ) > 0 )
                                {
                                    shome_flag |= ( 1 << ( ( shome / 100 ) % 100 ) );
                                }
                                if ( ( shome / 10000 ) > 0 )
                                {
                                    shome_flag |= ( 1 << ( ( shome / 10000 ) % 100 ) );
                                }
                            }

                            // Entry gate: the attacker's job bit is in the sub job flag, or the
                            // sub weapon flag has a masked weapon bit shared with the attacker, or
                            // any decoded sub home bit is in _FieldHomeType. The last case looks
                            // at the field mask, not the attacker; the attacker's own home is
                            // checked after counting.
                            if ( ( sjobFlag & ( 1 << jobType ) ) != 0 ||
                                    ( ( sflag & Constants.sAttackFlagWeaponMask ) != 0 && ( param.weaponTypeAttackFlag & sflag ) != 0 ) ||
                                    ( shome_flag & _FieldHomeType ) != 0 )
                            {
                                int count = (int)abilityParam.param0;
                                int myCount = 0;

                                for ( int j = 0; j < AllCharaList.Count; j++ )
                                {
                                    CharaBehavior targetChara = AllCharaList[ j ];
                                    if ( targetChara == null || !targetChara.IsAlive() )
                                    {
                                        continue;
                                    }
                                    if ( targetChara._isActive )
                                    {
                                        // An else-if chain, so a member is counted once: first on
                                        // a key weapon match, else a key job match, else a key
                                        // home match when home is non-zero.
                                        if ( ( targetChara._param.weaponTypeAttackFlag & flag ) != 0 )
                                        {
                                            myCount++;
                                        }
                                        else if ( targetChara._isActive && ( ( 1 << (int)targetChara._param.jobType ) & jobFlag ) != 0 )
                                        {
                                            myCount++;
                                        }
                                        else if ( targetChara._isActive && BattleParam.IsTargetHome( home, targetChara ) && home != 0 )
                                        {
                                            myCount++;
                                        }
                                    }
                                }

                                if ( myCount >= count )
                                {
                                    // After the count is met, the holder must be active and the
                                    // attacker must match the sub key. A match means sharing a bit
                                    // with flag1, having its job bit in iParam1, or meeting
                                    // IsTargetHome on param9 when that is non-zero.
                                    if ( ( unionChara._isActive && ( param.weaponTypeAttackFlag & sflag ) != 0 ) ||
                                            ( ( unionChara._isActive && ( ( 1 << (int)param.jobType ) & sjobFlag ) != 0 ) ) ||
                                            ( unionChara._isActive && BattleParam.IsTargetHome( shome, param.myCharaBehavior ) && shome != 0 ) )
                                    {
                                        CountCritical += abilityParam.param4;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //NEWGENERATION
            if ( newgenerationCharaList != null &&
                    newgenerationCharaList.Count > 0 )
            {
                for ( int i = 0; i < newgenerationCharaList.Count; i++ )
                {
                    CharaBehavior unionChara = newgenerationCharaList[ i ];
                    // One UnionNewGeneration entry per holder. Holders that are no longer alive
                    // are skipped.
                    skillParameter abilityParam = unionChara._param.GetAbility_Param4( ABILITY_TYPE.UnionNewGeneration, null, true );

                    if ( !unionChara.IsAlive() )
                    {
                        continue;
                    }

                    if ( abilityParam != null )
                    {
                        int jobFlag = abilityParam.iParam0;
                        long flag = abilityParam.flag;
                        int shome = (int)abilityParam.param9;

                        // Entry gate: the attacker's job bit, a masked weapon bit shared with the
                        // attacker, any positive param9 home, or an entry with no weapon, job or
                        // home condition at all. A positive home passes here whatever the
                        // attacker's home; that is checked at the end.
                        if ( ( jobFlag & ( 1 << jobType ) ) != 0 ||
                                ( ( flag & Constants.sAttackFlagWeaponMask ) != 0 && ( param.weaponTypeAttackFlag & flag ) != 0 ) ||
                                ( shome > 0 ||
                                    ( ( flag & Constants.sAttackFlagWeaponMask ) == 0 && jobFlag == 0 && shome == 0 ) ) )
                        {
                            int count = (int)abilityParam.param0;
                            int myCount = 0;

                            for ( int j = 0; j < AllCharaList.Count; j++ )
                            {
                                CharaBehavior targetChara = AllCharaList[ j ];
                                charaParameter targetCharaParam = targetChara != null ? targetChara._param.getCharaParameter() : null;
                                // Only living members with a character parameter whose denju_from
                                // is positive take part. All others are never counted.
                                if ( targetChara == null || !targetChara.IsAlive() || (
                                targetCharaParam == null ) || targetCharaParam.denju_from <= 0 )
                                {
                                    continue;
                                }
                                if ( targetChara._isActive )
                                {
                                    // Active members count on a weapon, job or home match, or
                                    // automatically when the entry is unconditional. Inactive
                                    // members count only for an unconditional entry.
                                    if ( ( targetChara._param.weaponTypeAttackFlag & flag ) != 0 )
                                    {
                                        myCount++;
                                    }
                                    else if ( targetChara._isActive && ( ( 1 << (int)targetChara._param.jobType ) & jobFlag ) != 0 )
                                    {
                                        myCount++;
                                    }
                                    else if ( targetChara._isActive && BattleParam.IsTargetHome( shome, targetChara ) && shome > 0 )
                                    {
                                        myCount++;
                                    }
                                    else if ( ( ( flag & Constants.sAttackFlagWeaponMask ) == 0 && jobFlag == 0 && shome == 0 ) )
                                    {
                                        myCount++;
                                    }
                                }
                                else if ( ( flag & Constants.sAttackFlagWeaponMask ) == 0 && jobFlag == 0 && shome == 0 )
                                {
                                    myCount++;
                                }
                            }

                            if ( myCount >= count )
                            {
                                // The attacker itself must have denju_from above zero and the
                                // holder must be active. The attacker must also match weapon, job,
                                // or home (with param9 non-zero), or the entry must be
                                // unconditional.
                                if ( param.getCharaParameter() != null && param.getCharaParameter().denju_from > 0 && unionChara._isActive )
                                {
                                    if ( ( param.weaponTypeAttackFlag & flag ) != 0 ||
                                            ( ( 1 << (int)param.jobType ) & jobFlag ) != 0 ||
                                            ( BattleParam.IsTargetHome( shome, param.myCharaBehavior ) && shome != 0 || ( ( flag & Constants.sAttackFlagWeaponMask ) == 0 && jobFlag == 0 && shome == 0 ) ) )
                                    {
                                        CountCritical += abilityParam.param4;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Every accumulator is summed before clamping, so no single group can push the result past
        // the cap on its own.
        critical = critical + uwcritical + uhcritical + BackupCritical + SameCharaCritial + CountPCCritical + CountCritical;

        // Clamp to 0 through 0.5. For example, a sum of 0.62 returns 0.5 and a sum of -0.1 returns
        // 0.
        if ( critical > 0.50f )
        {
            critical = 0.50f;
        }
        if ( critical < 0.0f )
        {
            critical = 0.0f;
        }

        return critical;
    }
}
