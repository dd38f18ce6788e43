/*
 * Resolves one incoming hit on a character. It first decides whether the hit lands at all, then
 * scales the damage through bullet reflection, defence abilities, height difference, status
 * modifiers, guarding and countering, and finally subtracts it from HP and handles staggering,
 * revival and kill rewards. Control runs top to bottom through one method, and early exits return
 * 0 when the battle is not in its Battle sequence or the target is in a state that ignores hits.
 * The shared buffer `_listSkillParameterListBuf` is cleared and refilled by GetAbilityList for one
 * ability type at a time, so each stage must finish reading it before the next refill. damage,
 * damageType, attackFlag and pushPower are rewritten in place, and later stages read the rewritten
 * values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using CTypes;
using UnityEngine;

public partial class CharaBehavior : MonoBehaviour, ICharaMotionEvent
{
	/// <summary>
	/// Returns the damage actually applied, or 0 when the hit is ignored, fully reflected or
	/// zeroed. bNoSkillShock stops the stagger from Skill and Chronicle hits. The effect and sound
	/// arguments are passed on to EffectDamage, and atkEffCtrl is told about positive damage and
	/// about kills made by a player.
	/// </summary>
	private int Attacked(eDamageType damageType, CharaBehavior attacker, int damage, float pushPower, long attackFlag, Bullet bullet, bool bNoSkillShock, int effDmgFlag, bool hitEffect, string hitEffectName, bool isPlaySE, AttackEffectCtrl atkEffCtrl)
	{
		// Kept because damageType can later become Guard or Counter; OnDeadAbilityCommon near the
		// end is given this first type instead.
		eDamageType originalDamageType = damageType;
		bool inHitDamageSkill = false;
		// Skill damage is not checked against jump immunity.
		if (damageType != eDamageType.Skill)
		{
			if (this.isJumpNoDamage())
			{
				return 0;
			}
		}
		// In any phase other than Battle the hit is dropped with no sound, effect or state change.
		BattleManager.eBattleSeq battleSequence = this._battleManager.GetBattleSequence();
		if (battleSequence != BattleManager.eBattleSeq.Battle)
		{
			return 0;
		}
		// Steel guard blocks every hit. Poison and crack-up hits are blocked without the shake and
		// guard sound that other hits trigger.
		if (this._charaStatus.isSteelGuard())
		{
			if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISPOISON) && !Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISCRACKUP))
			{
				this.charaMat.SetShake(CharaMaterial.eShakeMode.OneShot, 0.3f, 2f);
				SoundManager.GetSePlayer().PlaySE("SE_GUARD", this.cachedTransform.position, 1f, false);
			}
			return 0;
		}
		// Unlike steel guard, damage-zero plays the guard sound for every blocked hit, poison
		// included.
		if (this._charaStatus.isDamageZero())
		{
			SoundManager.GetSePlayer().PlaySE("SE_GUARD", this.cachedTransform.position, 1f, false);
			return 0;
		}
		eBehaviorMode behaviorMode = this.GetBehaviorMode();
		// While a forced skill is running, the character only takes hits in Skill or ExAttack
		// behavior mode.
		if (this.isForceSkillProcess)
		{
			if (behaviorMode != eBehaviorMode.Skill)
			{
				if (behaviorMode != eBehaviorMode.ExAttack)
				{
					return 0;
				}
			}
		}
		if (behaviorMode == eBehaviorMode.Skill)
		{
			if (this.isSkillAction)
			{
				if (!this.isSkillAccumulate)
				{
					// A player using a skill (not charging it) is immune to everything but Force
					// damage, unless the skill type allows hits. When it does, inHitDamageSkill records this
					// so the hit does not cause a stagger later.
					if (this._type == eCharaType.PLAYER)
					{
						if (damageType != eDamageType.Force)
						{
							SKILL_TYPE sKILL_TYPE;
							// The skill type comes from skillUtil when there is one, otherwise
							// from the parameter's active skill id.
							if (this.skillUtil != null)
							{
								sKILL_TYPE = this.skillUtil.SkillType;
							}
							else
							{
								sKILL_TYPE = this._param.atvSkillID;
							}
							if (Constants.isSkillHitDamage(sKILL_TYPE))
							{
								inHitDamageSkill = true;
							}
							else
							{
								return 0;
							}
						}
					}
				}
			}
		}
		// An invisible character ignores bullet hits, unless the damage is Skill or Force.
		if (!this._isVisible && damageType != eDamageType.Skill && damageType != eDamageType.Force)
		{
			if (Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISBULLET))
			{
				return 0;
			}
		}
		// Mutating, resurrecting, dead or parachuting characters take no hits.
		if (this.isMutating())
		{
			return 0;
		}
		if (this.isResurrecting())
		{
			return 0;
		}
		if (!this.IsAlive())
		{
			return 0;
		}
		if (this.isParachuting())
		{
			return 0;
		}
		// An attacker in a forced skill bypasses both height rules below: the 0.5 immunity here
		// and the 1.5x bonus further down.
		bool attackerInForceSkill = false;
		if (attacker != null)
		{
			if (attacker.isForceSkillProcess)
			{
				attackerInForceSkill = true;
			}
		}
		// Height of this character relative to the attacker, or its own jump height when there is
		// no attacker. Example: target at 0.7 and attacker at 0.1 gives 0.6, which is above 0.5,
		// so the hit is ignored. Target at 0.3 gives 0.2, which passes here and later earns the
		// 1.5x bonus.
		float heightAboveAttacker = (!(attacker != null)) ? this.JumpHeight : (this.JumpHeight - attacker.JumpHeight);
		if (!attackerInForceSkill)
		{
			if (heightAboveAttacker > 0.5f)
			{
				return 0;
			}
		}
		// Computed once; used both for guarding bullets and for the NO_DEAD clamp after HP is
		// reduced.
		long powupFlags = this.CalcPowupFlag();
		bool guarded = false;
		bool flag4 = false;
		// Guarding is only possible while waiting, moving or already guarding.
		bool guardableState = this._state == eCharaState.Wait || this._state == eCharaState.Move || this._state == eCharaState.Guard;
		bool shieldLost = false;
		// A shield user whose shield is gone can no longer guard.
		if (this._param.UseShield && !this._param.HaveShield)
		{
			shieldLost = true;
		}
		if (guardableState && !this._isCounterReq && !this._isCounterAttack && !shieldLost)
		{
			// Skill hits can only be guarded when they carry GUARDABLE; Force hits never can.
			if (damageType != eDamageType.Skill || (damageType == eDamageType.Skill && Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.GUARDABLE)))
			{
				if (damageType != eDamageType.Force)
				{
					if (!this.isMutating())
					{
						if (!this._charaStatus.isStop())
						{
							if (!this._charaStatus.isSteelGuard())
							{
								// Random roll in the 0..1 range against guardRate. Example:
								// guardRate 0.25 guards roughly one hit in four.
								if (UnityEngine.Random.Range(0f, 1f) <= this._param.guardRate)
								{
									guarded = true;
								}
								// Shield jobs and characters with GUARD_BULLET guard every bullet,
								// whatever the roll.
								if (this._param.jobType == JOB_TYPE.SHIELD || Constants.HasPowupFlag(powupFlags, POWERUP_FLAG.GUARD_BULLET))
								{
									if (Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISBULLET))
									{
										guarded = true;
										if (bullet != null)
										{
											// With MULTIHITGURD, a guarded bullet stops hitting
											// again.
											if (Constants.GetActionFlag(this._param.Aparam, ACTION_FLAG.MULTIHITGURD))
											{
												bullet.StopMultihit();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Kept so the reflected bullet can be destroyed at the end if this character dies from the
		// share of damage it still takes.
		Bullet reflectedBullet = null;
		// Stays at the full damage unless a reflection fires; it is one of the three ratios
		// combined below.
		int afterReflection = damage;
		// Reflection only works while this cooldown is at zero or below; a reflection sets it to
		// the merged param5.
		if (this._fReflectionBulletTime <= 0f)
		{
			if (damageType != eDamageType.Skill)
			{
				if (bullet != null)
				{
					if (Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISBULLET))
					{
						// Bullets that were already reflected cannot be reflected again, and
						// neither can bullets hitting a downed, stopped, bone or steel-guarded
						// character.
						bool isReflectedBullet = Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISREFLECTION_BULLET);
						bool cannotReflect = this._charaStatus.isDown() || this._charaStatus.isStop() || this._charaStatus.isBone() || this._charaStatus.isSteelGuard();
						if (!isReflectedBullet && !cannotReflect)
						{
							this._listSkillParameterListBuf.Clear();
							this._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.ReflectionBullet);
							List<skillParameter> listSkillParameterListBuf = this._listSkillParameterListBuf;
							// All ReflectionBullet entries are merged into one: the largest
							// param0..param4, the smallest param5, the OR of the flags, and param6
							// from the first entry. Example: param0 of 0.5 and 0.8 with param5 of
							// 3 and 2 merges to param0 0.8 and param5 2.
							if (listSkillParameterListBuf.Count > 0)
							{
								skillParameter skillParameter = new skillParameter();
								long mergedFlags = 0L;
								float maxParam0 = 0f;
								float maxParam1 = 0f;
								float maxParam2 = 0f;
								float maxParam3 = 0f;
								float maxParam4 = 0f;
								// -1 means "not set yet", so the first entry always replaces it.
								float minParam5 = -1f;
								float reflectionMode = listSkillParameterListBuf[0].param6;
								for (int i = 0; i < listSkillParameterListBuf.Count; i++)
								{
									skillParameter entry = listSkillParameterListBuf[i];
									if (entry.param0 > maxParam0)
									{
										maxParam0 = entry.param0;
									}
									if (entry.param1 > maxParam1)
									{
										maxParam1 = entry.param1;
									}
									if (entry.param2 > maxParam2)
									{
										maxParam2 = entry.param2;
									}
									if (entry.param3 > maxParam3)
									{
										maxParam3 = entry.param3;
									}
									if (entry.param4 > maxParam4)
									{
										maxParam4 = entry.param4;
									}
									if (minParam5 < 0f || entry.param5 < minParam5)
									{
										minParam5 = entry.param5;
									}
									mergedFlags |= entry.flag;
								}
								skillParameter.skillid = listSkillParameterListBuf[0].skillid;
								skillParameter.name = listSkillParameterListBuf[0].name;
								skillParameter.text = string.Empty;
								skillParameter.ability = ABILITY_TYPE.ReflectionBullet;
								skillParameter.param0 = maxParam0;
								skillParameter.param1 = maxParam1;
								skillParameter.param2 = maxParam2;
								skillParameter.param3 = maxParam3;
								skillParameter.param4 = maxParam4;
								skillParameter.param5 = minParam5;
								skillParameter.param6 = reflectionMode;
								skillParameter.iParam0 = 0;
								skillParameter.flag = mergedFlags;
								// The merged values are now held in skillParameter, so the buffer
								// can be freed for later stages.
								this._listSkillParameterListBuf.Clear();
								bool guardedNoCounter = false;
								if (guarded && !this._isCounterReq)
								{
									guardedNoCounter = true;
								}
								bool reflects = false;
								// Mode 0 reflects every eligible bullet, mode 1 reflects only a
								// guarded hit with no pending counter, and any other mode never
								// reflects.
								int reflectionMode = (int)skillParameter.param6;
								if (reflectionMode != 0)
								{
									if (reflectionMode == 1)
									{
										if (guardedNoCounter)
										{
											reflects = true;
										}
									}
								}
								else
								{
									reflects = true;
								}
								bool isMagic = Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISMAGIC);
								// Magic bullets use param2 and param3 for damage rate and speed;
								// other bullets use param0 and param1.
								float reflectDamageRate = (!isMagic) ? skillParameter.param0 : skillParameter.param2;
								float reflectSpeed = (!isMagic) ? skillParameter.param1 : skillParameter.param3;
								if (reflects && reflectDamageRate > 0f)
								{
									if (reflectSpeed > 0f)
									{
										SoundManager.GetSePlayer().PlaySE("SE_BATTLE_ALERT", 1f, false, 4f);
										this._fReflectionBulletTime = skillParameter.param5;
										// Example: a bullet with Damage 200 and a rate of 0.5
										// comes back with 100 damage.
										int reflectedDamage = (int)((float)bullet.Damage * reflectDamageRate);
										// Sends the bullet back the way it came. A bullet moving
										// right (x >= 0) returns at -reflectSpeed; one moving left
										// returns at +reflectSpeed.
										float reflectedVelocityX = (bullet.Velocity.x >= 0f) ? (-reflectSpeed) : reflectSpeed;
										GameObject bulletObject = new GameObject("bullet");
										bulletObject.transform.parent = this._battleManager.Group_Bullet;
										long abilityFlag = skillParameter.flag;
										long flags = attackFlag | abilityFlag;
										flags = Constants.AddAttackFlag(flags, ATTACK_FLAG.ISREFLECTION_BULLET);
										GameObject effect = bullet.effect;
										// Rotates the incoming bullet's effect before it is
										// copied, so the copy faces the new direction.
										if (reflectedVelocityX < 0f)
										{
											effect.transform.Rotate(new Vector3(0f, 180f, 0f));
										}
										// The copy is pre-simulated by one second and then played,
										// so its particles are already running when it appears.
										GameObject effectCopy = UnityEngine.Object.Instantiate<GameObject>(effect);
										ParticleSystem[] componentsInChildren = effectCopy.GetComponentsInChildren<ParticleSystem>();
										if (componentsInChildren != null && componentsInChildren.Length > 0)
										{
											ParticleSystem[] particleSystems = componentsInChildren;
											for (int j = 0; j < particleSystems.Length; j++)
											{
												ParticleSystem particleSystem = particleSystems[j];
												particleSystem.Simulate(1f);
												particleSystem.Play(true);
											}
										}
										Bullet newBullet = bulletObject.AddComponent<Bullet>();
										// The new bullet belongs to this character and its side,
										// carries the incoming flags plus the ability flags plus
										// ISREFLECTION_BULLET, and keeps the original push power.
										newBullet.Initialize(effectCopy, this, this._type, new Vector2(reflectedVelocityX, 0f), reflectedDamage, flags, bullet.PushPower, damageType, false, 0.1f);
										// A character keeps only one reflection effect, so any
										// earlier one is destroyed first.
										Transform oldEffect = this.cachedTransform.Find("REFLECTION_EFF");
										if (oldEffect != null)
										{
											UnityEngine.Object.Destroy(oldEffect.gameObject);
										}
										Vector3 position = this.cachedTransform.position + GroundManager.GetOffsetEffect();
										string name = (!isMagic) ? "Prefab/BtEffect_SP_BarrierShield3" : "Prefab/BtEffect_SP_BarrierShield4";
										bool flyingRight = (reflectedVelocityX <= 0f) ? false : true;
										Transform reflectionEffect = BattleEffectManager.Get().SetParticleSystem(false, name, position, this._bodyLocalScale, 1f, true, true);
										if (reflectionEffect != null)
										{
											reflectionEffect.name = "REFLECTION_EFF";
											reflectionEffect.parent = this.cachedTransform;
											if (!flyingRight)
											{
												reflectionEffect.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
											}
										}
										// The incoming bullet stops hitting again once it has been
										// reflected.
										bullet.StopMultihit();
										// A param4 of 1 means the whole hit is reflected: the
										// method returns 0 at once and skips every later stage,
										// guard break included.
										if (Mathf.Abs(skillParameter.param4 - 1f) <= Mathf.Epsilon)
										{
											return 0;
										}
										// Example: damage 100 with param4 0.3 leaves 70 for this
										// character. A result of 0 is raised to 1.
										afterReflection = (int)((float)damage * (1f - skillParameter.param4));
										if (afterReflection <= 0)
										{
											afterReflection = 1;
										}
										reflectedBullet = newBullet;
									}
								}
							}
						}
					}
				}
			}
		}
		// execReflectionGuardPre may lower afterReflectionGuard through ref. Its return value
		// decides whether execReflectionGuard runs at the very end. It is skipped while guts
		// invincibility lasts.
		int afterReflectionGuard = damage;
		bool guardBreak = false;
		if (!this.isGutsInvincibility)
		{
			guardBreak = this._charaStatus.execReflectionGuardPre(damageType, attacker, ref afterReflectionGuard, pushPower, attackFlag, bullet, bNoSkillShock, effDmgFlag, atkEffCtrl);
		}
		int afterReflectionDamage = damage;
		if (this._param.IsReflectionDamage(damage, attacker, attackFlag, damageType))
		{
			afterReflectionDamage = this._param.ExecReflectionDamage(damage, attacker, attackFlag, damageType);
		}
		int reducedDamage = damage;
		// Each of the three stages was computed from the original damage, so they are combined as
		// ratios. Example: 100 with 70, 50 and 100 gives 100*70/100 = 70, then 70*50/100 = 35,
		// then 35*100/100 = 35.
		reducedDamage = (int)((float)reducedDamage * (float)afterReflection / (float)damage);
		reducedDamage = (int)((float)reducedDamage * (float)afterReflectionGuard / (float)damage);
		reducedDamage = (int)((float)reducedDamage * (float)afterReflectionDamage / (float)damage);
		damage = reducedDamage;
		long defendedFlags = 0L;
		int flagDefenceDiff = 0;
		bool homeMatched = false;
		bool jobMatched = false;
		// Crack-up and GUARD_BREAK hits skip the whole defence stage, including its minimum of 1.
		if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISCRACKUP))
		{
			if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.GUARD_BREAK))
			{
				float abilityDefence = this._param.GetAbilityDefence(this._type, attacker, false, damageType);
				float defenceRate = 1f;
				this._listSkillParameterListBuf.Clear();
				this._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.FlagDefense);
				List<skillParameter> flagDefenses = this._listSkillParameterListBuf;
				if (flagDefenses != null)
				{
					if (flagDefenses.Count > 0)
					{
						for (int k = 0; k < flagDefenses.Count; k++)
						{
							skillParameter entry = flagDefenses[k];
							long abilityFlag = entry.flag;
							long matchedFlags = attackFlag & abilityFlag;
							int targetHome = (int)entry.param2;
							int jobBits = entry.iParam0;
							// An entry applies if its flag overlaps the attack flag, or its home
							// (param2, nonzero) matches the attacker, or the attacker's job bit is
							// set in iParam0. Example: job value 3 matches iParam0 0b1000.
							if (matchedFlags != 0L || (targetHome != 0 && BattleParam.IsTargetHome(targetHome, attacker)) || (attacker != null && (jobBits & 1 << (int)attacker._param.jobType) != 0))
							{
								// Matching entries multiply together. Example: 0.8 and 0.5 give
								// 0.4.
								defenceRate *= entry.param0;
								defendedFlags |= matchedFlags;
								// For a single entry, a home match is recorded in preference to a
								// job match.
								if (targetHome != 0 && BattleParam.IsTargetHome(targetHome, attacker))
								{
									homeMatched = true;
								}
								else
								{
									if (attacker != null)
									{
										if ((jobBits & 1 << (int)attacker._param.jobType) != 0)
										{
											jobMatched = true;
										}
									}
								}
							}
						}
						if (defendedFlags != 0L || homeMatched || jobMatched)
						{
							// Records only the change made by FlagDefense, before ManaCostDefense
							// further changes defenceRate. Example: damage 100 with a combined
							// multiplier of 0.8 gives 80 - 100 = -20.
							flagDefenceDiff = Mathf.FloorToInt((float)damage * defenceRate) - damage;
						}
					}
				}
				this._listSkillParameterListBuf.Clear();
				// ManaCostDefense applies to Skill damage only and multiplies into the same
				// defenceRate.
				if (damageType == eDamageType.Skill)
				{
					this._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.ManaCostDefense);
					List<skillParameter> manaCostDefenses = this._listSkillParameterListBuf;
					if (manaCostDefenses != null)
					{
						if (manaCostDefenses.Count > 0)
						{
							for (int l = 0; l < manaCostDefenses.Count; l++)
							{
								skillParameter entry = manaCostDefenses[l];
								int targetHome = (int)entry.param2;
								int jobBits = entry.iParam0;
								float manaCostRate = 1f;
								// A zero home or zero job mask matches any attacker, but an
								// attacker must exist.
								bool homeMatches = targetHome == 0 || (targetHome != 0 && BattleParam.IsTargetHome(targetHome, attacker));
								bool jobMatches = jobBits == 0 || (attacker != null && (jobBits & 1 << (int)attacker._param.jobType) != 0);
								if (homeMatches && jobMatches && attacker != null)
								{
									// The mana the attacker spent on its last skill, 0 to 4, picks
									// param1 to param5 as the multiplier. Example: 2 uses param3.
									// Any other value leaves the rate unchanged.
									int lastSkillUsedMana = attacker._param.GetLastSkillUsedMana();
									if (lastSkillUsedMana != 0)
									{
										if (lastSkillUsedMana != 1)
										{
											if (lastSkillUsedMana != 2)
											{
												if (lastSkillUsedMana != 3)
												{
													if (lastSkillUsedMana == 4)
													{
														manaCostRate *= entry.param5;
														defenceRate *= entry.param5;
													}
												}
												else
												{
													manaCostRate *= entry.param4;
													defenceRate *= entry.param4;
												}
											}
											else
											{
												manaCostRate *= entry.param3;
												defenceRate *= entry.param3;
											}
										}
										else
										{
											manaCostRate *= entry.param2;
											defenceRate *= entry.param2;
										}
									}
									else
									{
										manaCostRate *= entry.param1;
										defenceRate *= entry.param1;
									}
								}
							}
						}
					}
				}
				// Example: 100 * 0.9 ability defence * 0.5 flag defence = 45. Any result of 0 or
				// below is raised to 1.
				damage = Mathf.FloorToInt((float)damage * abilityDefence * defenceRate);
				if (damage <= 0)
				{
					damage = 1;
				}
			}
		}
		// A target more than 0.1 above the attacker takes 1.5x damage (40 becomes 60) and is
		// forced into a DamageS stagger. The behavior index is moved to the count of
		// _behaviorArray.
		if (!this.isParachuting())
		{
			if (!attackerInForceSkill)
			{
				if (heightAboveAttacker > 0.1f)
				{
					damage = (int)((float)damage * 1.5f);
					this.reqState(eCharaState.DamageS);
					this.SetState(eCharaState.Wait);
					this.SetBehaviorIndex(this._behaviorArray.Count);
				}
			}
		}
		long num27 = 0L;
		float num28 = 1f;
		float num29 = 1f;
		bool cancelStagger = false;
		// CalcAttackedPre can rewrite damage, attackFlag, pushPower, cancelStagger and the
		// flag-defence results through ref. num28 and num29 start at 1 and are multiplied into
		// damage next. num27 is passed on to CalcAttackedPost, CalcAttackedPost_Curse and
		// OnDamagedFrom.
		this._charaStatus.CalcAttackedPre(ref damage, ref attackFlag, ref num27, ref num28, ref num29, ref pushPower, ref cancelStagger, ref defendedFlags, ref flagDefenceDiff, damageType, attacker, this, guarded);
		int damageBeforeRates = damage;
		damage = Mathf.FloorToInt((float)damage * num28 * num29);
		// The minimum of 1 applies only when damage was positive before the rates, so a zero hit
		// stays zero.
		if (damageBeforeRates > 0)
		{
			if (damage <= 0)
			{
				damage = 1;
			}
		}
		// Only non-bullet Normal and Critical hits record the attacker as _damagedTarget.
		if (damageType == eDamageType.Normal || damageType == eDamageType.Critical)
		{
			if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISBULLET))
			{
				this._damagedTarget = attacker;
			}
		}
		// A guarded hit takes 40% damage, and each HighGuard entry shifts that by (param0 - 0.4).
		// Example: one entry with 0.25 gives 0.25; two entries of 0.3 give 0.4 - 0.1 - 0.1 = 0.2.
		if (guarded && !this._isCounterReq)
		{
			float guardDamageRate = 0.4f;
			float highGuardBonus = 0f;
			this._listSkillParameterListBuf.Clear();
			this._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.HighGuard);
			List<skillParameter> highGuards = this._listSkillParameterListBuf;
			if (highGuards != null)
			{
				if (highGuards.Count > 0)
				{
					for (int m = 0; m < highGuards.Count; m++)
					{
						skillParameter entry = highGuards[m];
						if (entry != null)
						{
							highGuardBonus += entry.param0 - 0.4f;
						}
					}
					guardDamageRate += highGuardBonus;
				}
			}
			this._listSkillParameterListBuf.Clear();
			this._param.incGuardNum(attacker, eGuardType.kGuard);
			int damageBeforeGuard = damage;
			damage = Mathf.FloorToInt((float)damage * guardDamageRate);
			if (damageBeforeGuard > 0)
			{
				if (damage <= 0)
				{
					damage = 1;
				}
			}
			// The guard motion, shake and the change to Guard damage type only happen when the hit
			// does not kill; a lethal guarded hit keeps its type.
			if (this._param.hp > damage)
			{
				if (flag4)
				{
					this.SetMotionState(eCharaMotionState.MotionGuard, 1, 1f, 0f, 2f, true);
				}
				else if (Constants.GetActionFlag(this._param.Aparam, ACTION_FLAG.HITSTOP))
				{
					this.SetMotionState(eCharaMotionState.MotionGuard, 1, 1f, 0f, 2f, true);
				}
				else
				{
					this.reqStateSpeed(eCharaState.Guard, 2f);
					this.SetState(eCharaState.Wait);
				}
				this.charaMat.SetShake(CharaMaterial.eShakeMode.OneShot, 0.4f, 1f);
				damageType = eDamageType.Guard;
			}
		}
		else
		{
			// Unguarded KNOCKBACK hits only stagger a walking character struck by a bullet whose x
			// velocity is positive while it faces PLAYER, or negative while it faces ENEMY.
			if (Constants.GetActionFlag(this._param.Aparam, ACTION_FLAG.KNOCKBACK) && !Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.NOT_FALTER))
			{
				bool walking = this._state == eCharaState.Walk;
				if (walking && bullet != null && Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISBULLET))
				{
					float x = bullet.Velocity.x;
					eCharaType direction = this.charaMat.GetDirection();
					if ((x > 0f && direction == eCharaType.PLAYER) || (x < 0f && direction == eCharaType.ENEMY))
					{
						float speed = 2f;
						this.reqStateSpeed(eCharaState.DamageS, speed);
						this.SetState(eCharaState.Wait);
					}
				}
			}
		}
		// This check sits outside the guard branch, so with HIT_DamageS a moving character gets a
		// DamageS request even on a guarded hit.
		bool moving = this._state == eCharaState.Move && this._param != null;
		if (moving)
		{
			if (Constants.GetActionFlag(this._param.Aparam, ACTION_FLAG.HIT_DamageS))
			{
				float speed2 = 2f;
				this.reqStateSpeed(eCharaState.DamageS, speed2);
				this.SetState(eCharaState.Wait);
			}
		}
		// Counters are only for direct hits: not Skill or Force, not bullets, poison or crack-up,
		// with an attacker, no counter already pending or running, the rigor time run out, and
		// this character not in Skill mode.
		if (damageType != eDamageType.Skill && damageType != eDamageType.Force && attacker != null)
		{
			if (!this._isCounterReq && !this._isCounterAttack)
			{
				if (this._CounterRigorTime <= 0f)
				{
					if (bullet == null)
					{
						if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISBULLET))
						{
							if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISPOISON))
							{
								if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISCRACKUP))
								{
									if (this.GetBehaviorMode() != eBehaviorMode.Skill)
									{
										this._listSkillParameterListBuf.Clear();
										this._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.Counter);
										List<skillParameter> counters = this._listSkillParameterListBuf;
										if (counters.Count > 0)
										{
											skillParameter chanceEntry = null;
											skillParameter rateEntry = null;
											skillParameter damageEntry = null;
											skillParameter criticalEntry = null;
											skillParameter rigorEntry = null;
											long counterFlags = 0L;
											float maxChance = 0f;
											float maxRate = 0f;
											float maxDamageRate = 0f;
											float maxCritical = 0f;
											float minRigorTime = 0f;
											int mergedCount = 0;
											// The first entry seeds every value. Later entries
											// keep the largest chance, rate, damage rate and
											// critical value and the smallest rigor time, and
											// their flags are ORed. Each entry variable records
											// which entry supplied its value.
											for (int n = 0; n < counters.Count; n++)
											{
												skillParameter entry = counters[n];
												counterFlags |= entry.flag;
												if (mergedCount == 0)
												{
													maxChance = entry.param0;
													maxRate = entry.param1;
													maxDamageRate = entry.param2;
													maxCritical = entry.param3;
													minRigorTime = entry.param4;
													chanceEntry = entry;
													rateEntry = entry;
													damageEntry = entry;
													criticalEntry = entry;
													rigorEntry = entry;
												}
												else
												{
													if (maxChance < entry.param0)
													{
														maxChance = entry.param0;
														chanceEntry = entry;
													}
													if (maxRate < entry.param1)
													{
														maxRate = entry.param1;
														rateEntry = entry;
													}
													if (maxDamageRate < entry.param2)
													{
														maxDamageRate = entry.param2;
														damageEntry = entry;
													}
													if (maxCritical < entry.param3)
													{
														maxCritical = entry.param3;
														criticalEntry = entry;
													}
													if (minRigorTime > entry.param4)
													{
														minRigorTime = entry.param4;
														rigorEntry = entry;
													}
												}
												mergedCount++;
											}
											if (chanceEntry != null && rateEntry != null && damageEntry != null && criticalEntry != null && rigorEntry != null)
											{
												// Critical hits can only be countered when the best
												// critical value is above 0.
												if (damageType != eDamageType.Critical || (damageType == eDamageType.Critical && criticalEntry.param3 > 0f))
												{
													bool counterRolled = UnityEngine.Random.Range(0f, 1f) <= chanceEntry.param0;
													if (counterRolled)
													{
														bool attackerNear = false;
														// The counter only triggers if the attacker is in
														// this character's near-enemy list.
														for (int i = 0; i < this._nearEnemyList.Count; i++)
														{
															if (this._nearEnemyList[i].Chara == attacker)
															{
																attackerNear = true;
																break;
															}
														}
														if (attackerNear)
														{
															// Turns the hit into a Counter and stores the
															// target, flags and rate for the counter attack to
															// use.
															this._param.incGuardNum(attacker, eGuardType.kCounter);
															damageType = eDamageType.Counter;
															this.ResetActionTime(0f, 0f);
															this._isCounterReq = true;
															this._CounterAttackFlag = counterFlags;
															this._CounterTarget = attacker;
															// While _CounterRigorTime is above 0, the check
															// earlier in this method blocks another counter.
															this._counterRate = rateEntry.param1;
															this._CounterRigorTime = rigorEntry.param4;
															this.SetMotionState(eCharaMotionState.MotionGuard, 1, 1f, 0f, 2f, true);
															this.charaMat.SetShake(CharaMaterial.eShakeMode.OneShot, 0.4f, 0.6f);
															int damageBeforeCounter = damage;
															// Example: 100 damage with param2 0.5 becomes 50,
															// with a minimum of 1 if it was positive.
															damage = Mathf.FloorToInt((float)damage * damageEntry.param2);
															if (damageBeforeCounter > 0)
															{
																if (damage <= 0)
																{
																	damage = 1;
																}
															}
														}
													}
												}
											}
										}
										this._listSkillParameterListBuf.Clear();
									}
								}
							}
						}
					}
				}
			}
		}
		bool revived = false;
		bool savedByNoDead = false;
		// A Warrior-job attacker with the WARRIOR action flag deals 10% more to shield jobs.
		// Example: 50 becomes 55.
		if (attacker != null)
		{
			if (Constants.GetActionFlag(attacker._param.Aparam, ACTION_FLAG.WARRIOR))
			{
				if (attacker._param.jobType == JOB_TYPE.WARRIOR)
				{
					if (this._param.jobType == JOB_TYPE.SHIELD)
					{
						damage = (int)((float)damage * 1.1f);
					}
				}
			}
		}
		// Stays at -1 when there is no curse and is passed to EffectDamage. A curse adds flat
		// damage and is decremented once per hit.
		int curseDamage = -1;
		if (this._charaStatus.isCurse())
		{
			curseDamage = this._charaStatus.getCurseDamage();
			damage += curseDamage;
			this._charaStatus.decCurse();
		}
		// Guts invincibility, hero status and a successful absorb set damage to 0 without calling
		// EffectDamage. A resist-heal hit is forced to 1 and shown.
		if (this.isGutsInvincibility)
		{
			damage = 0;
		}
		else if (this._param.isHero)
		{
			damage = 0;
		}
		else if (damage > 0 && this._param.OnDamageAbilityFlagAbsorb(attacker, damage, attackFlag, damageType))
		{
			damage = 0;
		}
		else if (damage > 0 && this._param.IsResistFlagDamageHeal(attackFlag, damageType, guarded))
		{
			damage = 1;
			this.EffectDamage(damage, num28, num29, damageType, attacker, attackFlag, curseDamage, defendedFlags, flagDefenceDiff, bullet, effDmgFlag, hitEffect, hitEffectName, isPlaySE);
		}
		else
		{
			this.EffectDamage(damage, num28, num29, damageType, attacker, attackFlag, curseDamage, defendedFlags, flagDefenceDiff, bullet, effDmgFlag, hitEffect, hitEffectName, isPlaySE);
		}
		// Force hits go on even at 0 damage, so their stagger, status and ability hooks still run.
		if (damage > 0 || damageType == eDamageType.Force)
		{
			if (damage > 0)
			{
				// A damaging hit makes the character visible again.
				this.SetVisible(true);
			}
			// Read before HP changes so the check at the end can tell that this hit crossed into
			// the warning range.
			bool wasWarnLife = this.isWarnLife();
			int hpBefore = this._param.hp;
			this._param.hp -= damage;
			this._param.incDamagedNum(damage);
			if (this._type == eCharaType.ENEMY)
			{
				// Enemies also add the damage to damageAutoCount.
				this._param.damageAutoCount += damage;
			}
			// NO_DEAD clamps HP at 1. Because hpAfter is then 1, the death path is skipped, and
			// savedByNoDead blocks the guard-break call at the end.
			if (Constants.HasPowupFlag(powupFlags, POWERUP_FLAG.NO_DEAD))
			{
				if (this._param.hp <= 0)
				{
					this._param.hp = 1;
					this._statusGage.SetResultStatus(StatusMessage.eStatusType.NonDead, false);
					savedByNoDead = true;
				}
			}
			int hpAfter = this._param.hp;
			// A surviving target hit by a CANCEL attack has its three skill rates reset to 1. The
			// Cancel message shows only if one of them changed, e.g. skillAtkRate was 1.5.
			if (damage > 0 && hpAfter > 0 && Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.CANCEL))
			{
				float skillAtkRate = this._param.skillAtkRate;
				float skillMovRate = this._param.skillMovRate;
				float skillDefRate = this._param.skillDefRate;
				this._param.skillAtkRate = 1f;
				this._param.skillMovRate = 1f;
				this._param.skillDefRate = 1f;
				if (this._param.skillAtkRate != skillAtkRate || this._param.skillMovRate != skillMovRate || this._param.skillDefRate != skillDefRate)
				{
					this._statusGage.SetResultStatus(StatusMessage.eStatusType.Cancel, false);
				}
			}
			// A raid boss's HP is copied to the enemy manager.
			if (this._param.isRaidBoss)
			{
				this._enemyManager.SetRaidHp(this._param.hp);
			}
			bool noPushBack = false;
			bool stagger = false;
			bool bigBoss = this._param.isBigBossType();
			// A Skill hit staggers unless bNoSkillShock, GUARDABLE, NOT_FALTER or inHitDamageSkill
			// applies. A big boss only staggers while moving or waiting, and a player charging a
			// skill does not stagger.
			if (damageType == eDamageType.Skill && !bNoSkillShock && !Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.GUARDABLE))
			{
				if (!Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.NOT_FALTER))
				{
					if (!inHitDamageSkill)
					{
						if (!bigBoss || this._state == eCharaState.Move || this._state == eCharaState.Wait)
						{
							if (this._type != eCharaType.PLAYER || !this.isSkillAccumulate)
							{
								stagger = true;
							}
						}
					}
				}
			}
			// Chronicle hits stagger unless bNoSkillShock is set.
			if (damageType == eDamageType.Chronicle)
			{
				if (!bNoSkillShock)
				{
					stagger = true;
				}
			}
			// Enemy super armor adds the damage to SuperArmorDamage (Skill hits when param2 > 0,
			// other hits when param1 > 0) and blocks the stagger and push while the total is below
			// param0. Example: param0 500 with 300 stored means no stagger; once 500 is reached,
			// staggers go through.
			if (this.isSkillAction)
			{
				if (this._type == eCharaType.ENEMY)
				{
					skillParameter superArmor = this._param.GetAbility_Param0(ABILITY_TYPE.SuperArmor, null, true);
					if (superArmor != null)
					{
						int superArmorDamage = this.SuperArmorDamage;
						if (damageType == eDamageType.Skill)
						{
							if (superArmor.param2 > 0f)
							{
								superArmorDamage += damage;
							}
						}
						if (damageType != eDamageType.Skill)
						{
							if (superArmor.param1 > 0f)
							{
								superArmorDamage += damage;
							}
						}
						if (stagger)
						{
							if (superArmorDamage < superArmor.param0)
							{
								stagger = false;
								noPushBack = true;
							}
						}
						this.SuperArmorDamage = superArmorDamage;
					}
				}
			}
			// cancelStagger from CalcAttackedPre overrides every rule above and also removes the
			// push.
			if (cancelStagger)
			{
				stagger = false;
				noPushBack = true;
			}
			if (stagger)
			{
				this.reqState(eCharaState.DamageS);
				this.SetState(eCharaState.Wait);
				this.SetBehaviorIndex(this._behaviorArray.Count);
			}
			if (noPushBack)
			{
				pushPower = 0f;
			}
			// Runs on the hit that takes HP from positive to zero or below. Enchanted guts is used
			// first and then cleared. Otherwise the Guts ability is tried.
			if (hpBefore > 0 && hpAfter <= 0)
			{
				if (this._charaStatus.IsEnchantedGuts())
				{
					// Revives at _healHp, capped at hpMax, starts its own invincibility time and
					// can play an effect and grant a timed buff.
					CharaStatus.EnchantGutsParam enchantedGutsParam = this._charaStatus.GetEnchantedGutsParam();
					hpAfter = enchantedGutsParam._healHp;
					hpAfter = Mathf.Min(this._param.hpMax, hpAfter);
					this._param.hp = hpAfter;
					this._fGutsInvincibilityTime = enchantedGutsParam._invincibilityTime;
					revived = true;
					if (!string.IsNullOrEmpty(enchantedGutsParam._effectName))
					{
						Transform transform = BattleEffectManager.Get().SetParticleSystem(false, enchantedGutsParam._effectName, this.cachedTransform.position + GroundManager.GetOffsetEffect(), this.BodyTransform.localScale);
						transform.parent = this.cachedTransform;
					}
					if (Mathf.Abs(enchantedGutsParam._attack_rate) > Mathf.Epsilon || Mathf.Abs(enchantedGutsParam._guard_rate) > Mathf.Epsilon || Mathf.Abs(enchantedGutsParam._move_rate) > Mathf.Epsilon)
					{
						CharaStatus.TimePowerUpData timePowerUpData = new CharaStatus.TimePowerUpData();
						timePowerUpData._attack = enchantedGutsParam._attack_rate;
						timePowerUpData._move = enchantedGutsParam._move_rate;
						timePowerUpData._defense = enchantedGutsParam._guard_rate;
						this._charaStatus.setSupport2(this, null, 0, ABILITY_TYPE.SA_EnchantGuts, SKILL_TYPE.NONE, timePowerUpData, enchantedGutsParam._support_time, true);
					}
					this._charaStatus.ClearEnchantGuts();
				}
				else
				{
					skillParameter guts = this._param.GetAbility_Param0(ABILITY_TYPE.Guts, null, false);
					if (guts != null)
					{
						// Guts passes while _nGutsNum is below param5 and this hit's damage is at
						// least param0. Example: param5 2 passes while the count is 0 or 1, and
						// each revival adds 1.
						if (this._nGutsNum < (int)guts.param5)
						{
							if (damage >= (int)guts.param0)
							{
								// Revives at param4 HP, capped at hpMax, with 3 seconds of guts
								// invincibility.
								hpAfter = (int)guts.param4;
								hpAfter = Mathf.Min(this._param.hpMax, hpAfter);
								this._param.hp = hpAfter;
								this._fGutsInvincibilityTime = 3f;
								this._nGutsNum++;
								float attackUp = guts.param1;
								float moveUp = guts.param2;
								float defenseUp = guts.param3;
								if (Mathf.Abs(attackUp) > Mathf.Epsilon || Mathf.Abs(moveUp) > Mathf.Epsilon || Mathf.Abs(defenseUp) > Mathf.Epsilon)
								{
									float supportTime = guts.param6;
									CharaStatus.TimePowerUpData timePowerUpData2 = new CharaStatus.TimePowerUpData();
									timePowerUpData2._attack = attackUp;
									timePowerUpData2._move = moveUp;
									timePowerUpData2._defense = defenseUp;
									this._charaStatus.setSupport2(this, guts, guts.skillid, guts.ability, SKILL_TYPE.NONE, timePowerUpData2, supportTime, false);
								}
								// A positive param7 also produces mana, using iParam0.
								if ((int)guts.param7 > 0)
								{
									this._param.ProduceManaFromField((int)guts.iParam0, (int)guts.param7);
								}
								revived = true;
							}
						}
					}
				}
				// After a revival, each member from GetMemberList for this side runs
				// ExecDeadBonus, the others also run OnDeadAbilitySuperSkill for this character,
				// and this character runs it too. hpAfter is now positive, so the kill block below
				// is skipped.
				if (revived)
				{
					List<CharaBehavior> memberList = this._battleManager.GetMemberList(this._type, true, false, true, false);
					memberList.ForEach(delegate(CharaBehavior chr)
					{
						chr.ExecDeadBonus();
						if (chr != this)
						{
							chr._param.OnDeadAbilitySuperSkill(this);
						}
					});
					this._param.OnDeadAbilitySuperSkill(this);
				}
			}
			// The post-hit status hooks receive the final damage, which can be 0 for Force hits.
			this._charaStatus.CalcAttackedPost(damage, pushPower, attackFlag, num27, inHitDamageSkill, attacker, damageType);
			this._charaStatus.CalcAttackedPost_Curse(attacker, attackFlag, num27, damageType);
			this.break_shield(attackFlag, attacker, damageType);
			// Bullet healing needs both a bullet and a known attacker.
			if (bullet != null)
			{
				if (attacker != null)
				{
					this.heal_bullet(damage, attackFlag, attacker, damageType, bullet);
				}
			}
			this._charaStatus.execReactiveHeal(attackFlag, attacker, damageType);
			this._param.OnDamageAbilityDamageHeal(damageType, guarded, attackFlag);
			// Checked after revival, so a character saved by guts has hpAfter above zero and gives the
			// attacker no kill rewards.
			if (hpBefore > 0 && hpAfter <= 0)
			{
				if (attacker != null)
				{
					this._listSkillParameterListBuf.Clear();
					// Kill rewards for the attacker. The buffer belongs to this character but is
					// filled from the attacker's abilities. KillUp adds a skill bonus and heals a
					// fraction of the attacker's hpMax. Example: 1000 * 0.1 = 100.
					this._playerManager.checkKillPartyAbility(attacker, this);
					JOB_TYPE jobType = attacker._param.jobType;
					attacker._param.deathEnemy(this, damageType);
					attacker._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.KillUp);
					List<skillParameter> killUps = this._listSkillParameterListBuf;
					for (int i = 0; i < killUps.Count; i++)
					{
						skillParameter entry = killUps[i];
						attacker._param.AddSkillBonus(entry.param1, entry.param2, entry.param3, 0f, 0f);
						float healRate = entry.param4;
						if (Mathf.Abs(healRate) > Mathf.Epsilon)
						{
							attacker.Heal((int)((float)attacker._param.hpMax * healRate), 0L, 0f, false, attacker, eDamageType.Normal);
						}
					}
					this._listSkillParameterListBuf.Clear();
					attacker._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.KillUpPlus);
					List<skillParameter> killUpPluses = this._listSkillParameterListBuf;
					for (int i = 0; i < killUpPluses.Count; i++)
					{
						skillParameter entry = killUpPluses[i];
						// Mode 0 always applies. Mode 1 needs the victim's status attack flag to
						// overlap entry.flag. Mode 2 needs the victim's job in iParam0. Any other
						// mode is skipped.
						int mode = (int)entry.param0;
						if (mode != 0)
						{
							if (mode != 1)
							{
								if (mode != 2)
								{
									continue;
								}
								if (!Constants.GetJobFlag((int)entry.iParam0, this._param.jobType))
								{
									continue;
								}
							}
							else
							{
								long charaStatusAttackFlag = this._charaStatus.getCharaStatusAttackFlag();
								if ((charaStatusAttackFlag & entry.flag) == 0L)
								{
									continue;
								}
							}
						}
						CharaStatus.TimePowerUpData timePowerUpData3 = new CharaStatus.TimePowerUpData();
						timePowerUpData3._attack = entry.param1;
						timePowerUpData3._move = entry.param2;
						timePowerUpData3._defense = entry.param3;
						timePowerUpData3._critical = entry.param5;
						timePowerUpData3._criticalDmgRate = entry.param6;
						// The timed buff lasts param4, and param7 is the heal fraction of the
						// attacker's hpMax.
						attacker._charaStatus.setSupport2(attacker, entry, entry.skillid, entry.ability, SKILL_TYPE.NONE, timePowerUpData3, entry.param4, false);
						float healRate = entry.param7;
						if (Mathf.Abs(healRate) > Mathf.Epsilon)
						{
							attacker.Heal((int)((float)attacker._param.hpMax * healRate), 0L, 0f, false, attacker, eDamageType.Normal);
						}
					}
					this._listSkillParameterListBuf.Clear();
					// KillUpPlusAll uses the same mode filter but gives the buff and a heal to
					// each living, non-null member of the attacker's side, with each heal floored
					// from that member's own hpMax.
					List<CharaBehavior> attackerMembers = this._battleManager.GetMemberList(attacker._type, true, false, true, true);
					attacker._param.GetAbilityList(this._listSkillParameterListBuf, ABILITY_TYPE.KillUpPlusAll);
					List<skillParameter> killUpPlusAlls = this._listSkillParameterListBuf;
					for (int i = 0; i < killUpPlusAlls.Count; i++)
					{
						skillParameter entry = killUpPlusAlls[i];
						int mode = (int)entry.param0;
						if (mode != 0)
						{
							if (mode != 1)
							{
								if (mode != 2)
								{
									continue;
								}
								if (!Constants.GetJobFlag((int)entry.iParam0, this._param.jobType))
								{
									continue;
								}
							}
							else
							{
								long charaStatusAttackFlag = this._charaStatus.getCharaStatusAttackFlag();
								if ((charaStatusAttackFlag & entry.flag) == 0L)
								{
									continue;
								}
							}
						}
						CharaStatus.TimePowerUpData timePowerUpData4 = new CharaStatus.TimePowerUpData();
						timePowerUpData4._attack = entry.param1;
						timePowerUpData4._move = entry.param2;
						timePowerUpData4._defense = entry.param3;
						timePowerUpData4._critical = entry.param5;
						timePowerUpData4._criticalDmgRate = entry.param6;
						for (int j = 0; j < attackerMembers.Count; j++)
						{
							if (!(attackerMembers[j] == null))
							{
								if (attackerMembers[j].IsAlive())
								{
									attackerMembers[j]._charaStatus.setSupport2(attacker, entry, entry.skillid, entry.ability, SKILL_TYPE.NONE, timePowerUpData4, entry.param4, false);
									int healAmount = Mathf.FloorToInt((float)attackerMembers[j]._param.hpMax * entry.param7);
									if (Mathf.Abs((float)healAmount) > Mathf.Epsilon)
									{
										attackerMembers[j].Heal(healAmount, 0L, 0f, false, attacker, eDamageType.Normal);
									}
								}
							}
						}
					}
					this._listSkillParameterListBuf.Clear();
					// A player killing an enemy may drop mana through ManaHunter and updates
					// mission records.
					if (attacker._type == eCharaType.PLAYER)
					{
						if (this._type == eCharaType.ENEMY)
						{
							if (attacker != null)
							{
								List<skillParameter> abilityList = attacker._param.GetAbilityList(ABILITY_TYPE.ManaHunter);
								int stageNo = this._groundManager.GetStageNo();
								int bgFlag = DataManager.battleinfo.GetBgFlag(stageNo);
								float bestChance = 0f;
								float bestStageChance = 0f;
								skillParameter bestEntry = null;
								skillParameter bestStageEntry = null;
								for (int i = 0; i < abilityList.Count; i++)
								{
									skillParameter entry = abilityList[i];
									if (entry != null)
									{
										int stageBit0 = (int)entry.param6;
										int stageBit1 = (int)entry.param7;
										int stageBit2 = (int)entry.param8;
										// Up to three stage bit positions from param6..param8; a
										// value of 0 or below adds no bit. Example: 2, 5 and 0
										// give (1<<2)|(1<<5) = 36, which is then tested against
										// the current stage's bgFlag.
										int stageMask = ((stageBit0 <= 0) ? 0 : (1 << stageBit0)) | ((stageBit1 <= 0) ? 0 : (1 << stageBit1)) | ((stageBit2 <= 0) ? 0 : (1 << stageBit2));
										// The damage type picks the chances: Critical uses param1
										// and param4, Skill uses param2 and param5, and others use
										// param0 and param5. The best general chance and the best
										// stage chance are kept separately.
										if (damageType == eDamageType.Critical)
										{
											float chance = entry.param1;
											if (bestEntry == null || bestChance < chance)
											{
												bestEntry = entry;
												bestChance = chance;
											}
											if ((bgFlag & stageMask) != 0)
											{
												chance = entry.param4;
												if (bestStageEntry == null || bestStageChance < chance)
												{
													bestStageEntry = entry;
													bestStageChance = chance;
												}
											}
										}
										else if (damageType == eDamageType.Skill)
										{
											float chance = entry.param2;
											if (bestEntry == null || bestChance < chance)
											{
												bestEntry = entry;
												bestChance = chance;
											}
											if ((bgFlag & stageMask) != 0)
											{
												chance = entry.param5;
												if (bestStageEntry == null || bestStageChance < chance)
												{
													bestStageEntry = entry;
													bestStageChance = chance;
												}
											}
										}
										else
										{
											float chance = entry.param0;
											if (bestEntry == null || bestChance < chance)
											{
												bestEntry = entry;
												bestChance = chance;
											}
											if ((bgFlag & stageMask) != 0)
											{
												chance = entry.param5;
												if (bestStageEntry == null || bestStageChance < chance)
												{
													bestStageEntry = entry;
													bestStageChance = chance;
												}
											}
										}
									}
								}
								if (bestEntry != null || bestStageEntry != null)
								{
									// One roll against the sum of the two best chances. Example:
									// 0.1 + 0.2 drops a mana bonus when the roll is at most 0.3.
									float roll = UnityEngine.Random.Range(0f, 1f);
									if (roll <= bestChance + bestStageChance)
									{
										this._playerManager.GenerateManaBonus(this.cachedTransform.position);
									}
								}
								if (atkEffCtrl != null)
								{
									atkEffCtrl.OnKilled(this, damageType);
								}
								// Uses the job read before deathEnemy was called, the weapon type
								// when there is one, and records a non-poison finish.
								this._battleManager.Mission_FinishJob(jobType);
								if (attacker._param.WeaponParam != null)
								{
									this._battleManager.Mission_FinishWeapon(attacker._param.WeaponParam.type);
								}
								this._battleManager.Mission_FinishPoison(false);
							}
						}
					}
					// Follows any kill with a known attacker.
					attacker.ResetReturnTime();
					this._charaStatus.ResetStatus(false, true);
				}
				else if (this._type == eCharaType.ENEMY)
				{
					this._battleManager.Mission_FinishJob(JOB_TYPE.MAX);
					this._battleManager.Mission_FinishWeapon(WeaponKind.OTHER);
					if (Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISPOISON))
					{
						this._battleManager.Mission_FinishPoison(true);
					}
					else if (Constants.GetAttackFlag(attackFlag, ATTACK_FLAG.ISCRACKUP))
					{
						this._battleManager.Mission_FinishPoison(true);
					}
				}
				// Records whether Skill damage caused the enemy's death before divideEnemy runs.
				if (this._type == eCharaType.ENEMY)
				{
					if (damageType == eDamageType.Skill)
					{
						this._playerManager.skillFinish = true;
					}
					else
					{
						this._playerManager.skillFinish = false;
					}
					this.divideEnemy(damageType, attacker);
				}
				this._param.OnDeadAbilityCommon(attacker, originalDamageType);
			}
			// A player who crosses into the warning HP range while waiting or moving has its
			// current state set again.
			if (this._type == eCharaType.PLAYER && !wasWarnLife)
			{
				if (this._state == eCharaState.Wait || this._state == eCharaState.Move)
				{
					if (this.isWarnLife())
					{
						this.SetState(this._state);
					}
				}
			}
			// The super skill, awakening and hyper mode hooks receive the final damage.
			this._param.OnAttackedAbilitySuperSkill(damage);
			this._param.OnAttackedAbilityAwakening(damage);
			this._param.OnAttackedAbilityHyperMode(damage);
		}
		// A bullet reflected by a character who then died is destroyed.
		if (reflectedBullet != null)
		{
			if (!this.IsAlive())
			{
				UnityEngine.Object.Destroy(reflectedBullet.cachedGameObject);
			}
		}
		// The echo area and the attack effect controller are only notified of positive damage.
		if (damage > 0)
		{
			this._battleManager.notifyAttakedToEchoArea(this, damage, damageType, attackFlag);
			if (atkEffCtrl != null)
			{
				atkEffCtrl.OnDamagedFrom(this, damageType, num27);
			}
		}
		// The guard-break reflection runs only if this hit did not cause a revival, guts
		// invincibility is not active, and NO_DEAD did not save the character.
		if (guardBreak)
		{
			if (!revived)
			{
				if (!this.isGutsInvincibility)
				{
					if (!savedByNoDead)
					{
						this._charaStatus.execReflectionGuard();
					}
				}
			}
		}
		// Final applied damage; 0 when the hit was absorbed or zeroed.
		return damage;
	}
}
