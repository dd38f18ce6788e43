/*
 * Keeps battle data in static fields: enemy waves, a randomly generated set of rare waves, and the
 * starting main and sub character id lists. SetEnemyList copies each EnesetList into EnesetListS
 * and EnemyInfoS objects, whose values sit in MemShuffle wrappers, and also builds a pinned native
 * copy of the waves. SetRareEnemyList reads the waves stored by SetEnemyList, so it must run after
 * it. It spreads random enemy counts over the waves, fills slots through RareEnemy, sorts each
 * wave by wait, re-rolls shared positions and stores each wait as a gap from the previous enemy.
 * The character lists are created on first use and fall back to default ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class BattleDataManager : ScriptableObject
{
	// レアモンスター出現上限数
	public static int _rareEnemyWaveMax = 10;

	/// 敵情報(可変長データ対応)
	public class EnemyInfoS
	{
		private MemShuffle.ParamS_int _eneid = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _wait = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _px = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _pz = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _advent = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _hp = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _attack = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _hpCrnt = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _hpMax = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _enemyIdx = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _treasure = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_float _m_spd = new MemShuffle.ParamS_float(0.0f);
		private MemShuffle.ParamS_float _atk_spd = new MemShuffle.ParamS_float(0.0f);
		private MemShuffle.ParamS_int _skill0 = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _skill1 = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _skill2 = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _skill3 = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _generateIdx = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _warningInfo = new MemShuffle.ParamS_int(0);

		public int eneid { get { return _eneid.Value;} set { _eneid.Value = value; } }
		public int wait { get { return _wait.Value;} set { _wait.Value = value; } }
		public int px { get { return _px.Value;} set { _px.Value = value; } }
		public int pz { get { return _pz.Value;} set { _pz.Value = value; } }
		public int advent { get { return _advent.Value;} set { _advent.Value = value; } }
		public int hp { get { return _hp.Value;} set { _hp.Value = value; } }
		public int attack { get { return _attack.Value;} set { _attack.Value = value; } }
		public int hpCrnt { get { return _hpCrnt.Value;} set { _hpCrnt.Value = value; } }
		public int hpMax { get { return _hpMax.Value;} set { _hpMax.Value = value; } }
		public int enemyIdx { get { return _enemyIdx.Value;} set { _enemyIdx.Value = value; } }
		public TreasureType treasure { get { return (TreasureType)_treasure.Value;} set { _treasure.Value = (int)value; } }
		public float m_spd { get { return _m_spd.Value; } set { _m_spd.Value = value; } }
		/// <summary>
		/// atk_spd and the four skill slots treat 0 as empty: setting 0 drops the wrapper to null
		/// and the getter then returns 0, while any other value creates the wrapper again when
		/// needed.
		/// </summary>
		public float atk_spd { get { return (_atk_spd != null) ? _atk_spd.Value : 0.0f; }
								set { if( value == 0 ) _atk_spd = null;
									  else if( _atk_spd != null ) _atk_spd.Value = value;
									  else if( _atk_spd == null ) _atk_spd = new MemShuffle.ParamS_float(value); } }
		public int skill0 { get { return (_skill0 != null) ? _skill0.Value : 0; }
							set { if( value == 0 ) _skill0 = null;
								  else if( _skill0 != null ) _skill0.Value = value;
								  else if( _skill0 == null ) _skill0 = new MemShuffle.ParamS_int(value); } }
		public int skill1 { get { return (_skill1 != null) ? _skill1.Value : 0; }
							set { if( value == 0 ) _skill1 = null;
								  else if( _skill1 != null ) _skill1.Value = value;
								  else if( _skill1 == null ) _skill1 = new MemShuffle.ParamS_int(value); } }
		public int skill2 { get { return (_skill2 != null) ? _skill2.Value : 0; }
							set { if( value == 0 ) _skill2 = null;
								  else if( _skill2 != null ) _skill2.Value = value;
								  else if( _skill2 == null ) _skill2 = new MemShuffle.ParamS_int(value); } }
		public int skill3 { get { return (_skill3 != null) ? _skill3.Value : 0; }
							set { if( value == 0 ) _skill3 = null;
								  else if( _skill3 != null ) _skill3.Value = value;
								  else if( _skill3 == null ) _skill3 = new MemShuffle.ParamS_int(value); } }
		public int generateIdx { get { return _generateIdx.Value; } set { _generateIdx.Value = value; } }
		/// <summary>
		/// Stored as 3 or 0 and read back as "not zero", so other code must go through this
		/// property and not the raw field.
		/// </summary>
		public bool warningInfo { get { return (_warningInfo.Value != 0); } set { _warningInfo.Value = value ? 3 : 0 ; } }

		/// <summary>
		/// Copies every field of an EnemyInfo through the setters, so a zero speed or skill ends up
		/// as a null wrapper. Any nonzero warningInfo becomes true.
		/// </summary>
		public void	FromObject( EnemyInfo info )
		{
			eneid	 = info.eneid;
			wait	 = info.wait;
			px		 = info.px;
			pz		 = info.pz;
			advent	 = info.advent;
			hp		 = info.hp;
			attack	 = info.attack;
			hpCrnt	 = info.hpCrnt;
			hpMax	 = info.hpMax;
			enemyIdx = info.enemyIdx;
			treasure = info.treasure;
			m_spd	 = info.m_spd;
			atk_spd	 = info.atk_spd;
			skill0   = info.skill0;
			skill1   = info.skill1;
			skill2   = info.skill2;
			skill3   = info.skill3;
			generateIdx = info.generateIdx;
			warningInfo = (info.warningInfo == 0) ? false : true;
		}

		/// <summary>
		/// Builds a fresh EnemyInfo from the properties. warningInfo comes out as 1 or 0, so a
		/// source value of 5 comes back as 1 after FromObject and this call.
		/// </summary>
		public EnemyInfo	makeEnemyInfo()
		{
			return new EnemyInfo() {
									  eneid		= this.eneid,
									  wait		= this.wait,
									  px		= this.px,
									  pz		= this.pz,
									  advent	= this.advent,
									  hp		= this.hp,
									  attack	= this.attack,
									  hpCrnt	= this.hpCrnt,
									  hpMax		= this.hpMax,
									  enemyIdx	= this.enemyIdx,
									  treasure	= this.treasure,
									  m_spd		= this.m_spd,
									  atk_spd	= this.atk_spd,
									  skill0	= this.skill0,
									  skill1	= this.skill1,
									  skill2	= this.skill2,
									  skill3	= this.skill3,
									  generateIdx = this.generateIdx,
									  warningInfo = (this.warningInfo == true) ? 1 : 0,
								  };
		}
	}

	/// <summary>
	/// Sequential layout keeps the fields in declaration order in memory, so adding, removing or
	/// reordering fields changes the layout that native code reads through the pinned pointers made
	/// in InitializeEnesetArray.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct EnemyInfoNative
	{
		public int eneid;	/// 対戦相手id
		public int wait;	/// ウェイト

		public int px;	/// 立ち位置x
		public int pz;	/// 立ち位置z

		public int advent;	/// 登場時アクション
		public int hp;
		public int attack;	/// 攻撃力
		public int hpCrnt;	/// 現在のHP量
		public int hpMax;	/// 最大HP
		public int enemyIdx;	/// 1ウェーブ中での敵固有番号
		public int treasure;	/// ドロップする財宝
		public float m_spd;	/// 移動スピード
		public float atk_spd;	/// 攻撃クールタイム
		public int skill0;	/// 発動スキル
		public int skill1;	/// 発動スキル
		public int skill2;	/// 発動スキル
		public int skill3;	/// 発動スキル
		public int generateIdx;	///データテーブル
		public int warningInfo;	///警戒情報

		/// <summary>
		/// Plain field copy. Unlike EnemyInfoS, zero values stay as zeros, and treasure and
		/// warningInfo keep their raw integer values.
		/// </summary>
		public void FromObject( EnemyInfo info )
		{
			eneid	 = info.eneid;
			wait	 = info.wait;
			px		 = info.px;
			pz		 = info.pz;
			advent	 = info.advent;
			hp		 = info.hp;
			attack	 = info.attack;
			hpCrnt	 = info.hpCrnt;
			hpMax	 = info.hpMax;
			enemyIdx = info.enemyIdx;
			treasure = (int)info.treasure;
			m_spd	 = info.m_spd;
			atk_spd	 = info.atk_spd;
			skill0   = info.skill0;
			skill1   = info.skill1;
			skill2   = info.skill2;
			skill3   = info.skill3;
			generateIdx = info.generateIdx;
			warningInfo = info.warningInfo;
		}
	}

	/// バトル用攻撃対象リスト(可変長データ対応)
	public class EnesetListS
	{
		public EnemyInfoS[] enemy;
		private MemShuffle.ParamS_int _seq = new MemShuffle.ParamS_int(0);
		private MemShuffle.ParamS_int _boss = new MemShuffle.ParamS_int(0);

		public int seq { get { return _seq.Value; } set { _seq.Value = value; } }
		/// <summary>
		/// Stored as 2 or 0 and read back as "not zero"; InitializeEnesetArray writes the native
		/// flag as 1 or 0.
		/// </summary>
		public bool boss { get { return (_boss.Value != 0); } set { _boss.Value = value ? 2 : 0; } }

		/// <summary>
		/// When the source has no enemies, or a null array, enemy is not assigned and stays null on
		/// a new object. Null entries in the source leave null slots at the same index, so callers
		/// must check each element.
		/// </summary>
		public void	FromObject( EnesetList eneset )
		{
			seq = eneset.seq;
			boss = eneset.boss;
			if( eneset.enemy != null && eneset.enemy.Length > 0 )
			{
				int enemyLength = eneset.enemy.Length;
				enemy = new EnemyInfoS[enemyLength];
				for( int i = 0 ; i < eneset.enemy.Length ; i++ )
				{
					EnemyInfo info = eneset.enemy[i];
					if( info == null )
						continue;
					enemy[i] = new EnemyInfoS();
					enemy[i].FromObject( info );
				}
			}
		}
	}

	/// バトル用攻撃対象リスト(ネイティブ連携用)
	[StructLayout(LayoutKind.Sequential)]
	public struct EnesetListNative
	{
		public int seq;
		public int boss;	/// デバッグ用画面上ボス表記
		public IntPtr enemy;
		public int enemy_num;	/// 1waveの最大敵数
	};

	/// <summary>
	/// _rareEnemy stays null when there is no mop-up target or the looked-up character is missing;
	/// SetRareEnemyList then leaves that slot out.
	/// </summary>
	public class RareEnemy
	{
		public EnemyInfo _rareEnemy;
		/// <summary>
		/// Uses the mop-up target's point to pick the Rare or Normal enemy id, looks that character
		/// up, and copies its base attack and HP into a new EnemyInfo. The index it is given
		/// becomes enemyIdx.
		/// </summary>
		public RareEnemy(int idx, bool rare = false)
		{
			charaParameter data = null;
			if (DataManager.battle.mopupTarget != null)
			{
				int target_point_id = DataManager.battle.mopupTarget.target_point_id;
				if (rare)
				{
					int enemy_id = DataManager.gameinfo.cover.point_list.GetEnemyID(target_point_id, TargetInfo.TargetType.Rare);
					data = DataManager.chara.get(enemy_id);
				}
				else
				{
					int enemy_id = DataManager.gameinfo.cover.point_list.GetEnemyID(target_point_id, TargetInfo.TargetType.Normal);
					data = DataManager.chara.get(enemy_id);
				}
				if (data != null)
				{
					_rareEnemy = new EnemyInfo();
					_rareEnemy.advent = 1;
					_rareEnemy.atk_spd = 0.0f;
					_rareEnemy.attack = data.iniap;
					_rareEnemy.eneid = data.cid;
					_rareEnemy.enemyIdx = idx;
					_rareEnemy.hp = 100;
					_rareEnemy.hpMax = 0;
					_rareEnemy.hpCrnt = data.inihp;
					_rareEnemy.m_spd = 1.0f;
				}
			}
		}
	}

	// 起動時の開始ウェーブID
	static public int startWave { get; set; }

	static private List<int> _initialMainCharaList;
	static private List<int> _initialSubCharaList;

	/// <summary>
	/// Only fills the list with ids 1 to 4 when it has never been created. An existing list, even
	/// an empty one, is left as it is.
	/// </summary>
	static public void	CheckDefaultMain()
	{
		if( _initialMainCharaList == null )
		{
			_initialMainCharaList = new List<int>(4);
			_initialMainCharaList.Add(1);
			_initialMainCharaList.Add(2);
			_initialMainCharaList.Add(3);
			_initialMainCharaList.Add(4);
		}
	}
	static public void	CheckDefaultSub()
	{
		if( _initialSubCharaList == null )
		{
			_initialSubCharaList = new List<int>(4);
			_initialSubCharaList.Add(5);
			_initialSubCharaList.Add(6);
			_initialSubCharaList.Add(7);
			_initialSubCharaList.Add(8);
		}
	}

	// データ参照関数
	// ネイティブ側の機能を使用する場合は事前に以下の関数を呼んでデータを参照できるようにしておく
	static private int _enesetID;
	static private EnesetListS[] _enesetList;
	static private EnesetListS[] _rareEnesetList;

	/// データセット
	static public void SetEnemyList( int enesetID , EnesetList[] list )
	{
		_enesetID = enesetID;
		{
			int	len = list.Length;
			_enesetList = new EnesetListS[len];
			for( int i=0; i<list.Length; i++ )
			{
				EnesetList eneset	 = list[i];
				// 初期化
				_enesetList[i] = new EnesetListS();
				_enesetList[i].FromObject( eneset );
			}
		}
		InitializeEnesetArray( list );
		startWave = 0;
	}

	/// <summary>
	/// Returns a.wait minus b.wait, so Array.Sort puts the smallest wait first.
	/// </summary>
	static private int CompareWait( EnemyInfo a , EnemyInfo b )
	{
		int a_wait = a.wait;
		int b_wait = b.wait;
		return - 1 * ( b_wait - a_wait );
	}

	/// <summary>
	/// Builds _rareEnesetList with one entry per stored wave. appear_num normal and rare_appear_num
	/// rare enemies are first dealt out at random, then moved away from boss waves and waves over
	/// _rareEnemyWaveMax. The slots are filled through RareEnemy, sorted by wait, spread out where
	/// positions clash, and their waits turned into gaps.
	/// </summary>
	static public void SetRareEnemyList(int appear_num, int rare_appear_num)
	{
		int count = _enesetList.Length;

		List<EnesetListS> all_list = new List<EnesetListS>();
		EnesetList[] rare_enesets = new EnesetList[count];
		int[] enemy_count = new int[count];
		int[] rare_enemy_count = new int[count];

		// Random.Range with ints excludes its upper bound, so with more than one wave the last
		// wave gets no enemies in the first random pass. With 3 waves the range is 2, which hits
		// only waves 0 and 1.
		int appear_range = count;
		if (count > 1)
		{
			appear_range--;
		}

		for (int i = 0; i < appear_num; i++)
		{
			int rand = UnityEngine.Random.Range(0, appear_range);
			enemy_count[rand]++;
		}
		for (int i = 0; i < rare_appear_num; i++)
		{
			int rand = UnityEngine.Random.Range(0, appear_range);
			rare_enemy_count[rand]++;
		}

		// With a cap of 10, if wave 0 holds 13 and non-boss waves 1 and 2 hold 9 and 10, the first
		// pass moves one to wave 1 (12/10/10). The next pass finds no wave under the cap, so wave
		// 0 keeps 12.
		for (int i = 0; i < enemy_count.Length; i++)
		{
			// The loop exits once this wave holds at most _rareEnemyWaveMax enemies and, if it is
			// a boss wave, none, or once no non-boss wave under the cap is left to take them. Each
			// pass hands one enemy to every non-boss wave still under the cap.
			bool moved = true;
			while (moved && (enemy_count[i] > _rareEnemyWaveMax || (_enesetList[i].boss == true && enemy_count[i] > 0)))
			{
				moved = false;
				for (int j = 0; j < enemy_count.Length; j++)
				{
					if ((enemy_count[j] < _rareEnemyWaveMax &&
							(_enesetList[j].boss == false && enemy_count[i] > 0)))
					{
						enemy_count[j]++;
						enemy_count[i]--;
						moved = true;
					}
				}
			}
		}
		// Same rebalancing as above, applied to the rare counts. The boss flags come from the same
		// stored waves.
		for (int i = 0; i < enemy_count.Length; i++)
		{
			bool moved = true;
			while (moved && (rare_enemy_count[i] > _rareEnemyWaveMax || (_enesetList[i].boss == true && rare_enemy_count[i] > 0)))
			{
				moved = false;
				for (int j = 0; j < rare_enemy_count.Length; j++)
				{
					if ((rare_enemy_count[j] < _rareEnemyWaveMax &&
							(_enesetList[j].boss == false && rare_enemy_count[i] > 0)))
					{
						rare_enemy_count[j]++;
						rare_enemy_count[i]--;
						moved = true;
					}
				}
			}
		}
		
		for (int count_i = 0; count_i < count; count_i++)
		{
			rare_enesets[count_i] = new EnesetList();
			if (rare_enesets[count_i].enemy == null)
			{
				// One slot for each normal and rare enemy counted for this wave. Slots that
				// RareEnemy cannot fill stay null and are removed below.
				rare_enesets[count_i].enemy = new EnemyInfo[enemy_count[count_i] + rare_enemy_count[count_i]];
			}
			// ウェイト比
			float wait_rate = 0.0f;
			// Sum of the original wave's waits. Each new enemy's random wait is drawn from 0 up to
			// this sum plus 1.
			for (int i = 0; i < _enesetList[count_i].enemy.Length; ++i)
			{
				wait_rate += _enesetList[count_i].enemy[i].wait;
			}
			for (int i = 0; i < rare_enesets[count_i].enemy.Length; i++)
			{
				RareEnemy rare = null;
				if (rare_enesets[count_i].enemy[i] != null)
				{
					continue;
				}

				// Rare slots are filled first. The rare count drops even when the lookup fails and
				// the slot is left empty.
				if (0 < rare_enemy_count[count_i])
				{
					// enemyIdx is slot + 10 × wave + 10000, so slot 3 of wave 2 gets 10023.
					rare = new RareEnemy(i + 10 * count_i + 10000, true);
					rare_enemy_count[count_i]--;
				}
				else
				{
					rare = new RareEnemy(i + 10 * count_i + 10000, false);
				}
				if (rare._rareEnemy == null)
				{
					continue;
				}

				rare_enesets[count_i].enemy[i] = new EnemyInfo();
				rare_enesets[count_i].enemy[i].advent = 1;
				rare_enesets[count_i].enemy[i].atk_spd = rare._rareEnemy.atk_spd;
				rare_enesets[count_i].enemy[i].attack = rare._rareEnemy.attack;
				rare_enesets[count_i].enemy[i].eneid = rare._rareEnemy.eneid;
				rare_enesets[count_i].enemy[i].enemyIdx = rare._rareEnemy.enemyIdx;
				rare_enesets[count_i].enemy[i].hp = rare._rareEnemy.hp;
				rare_enesets[count_i].enemy[i].hpMax = rare._rareEnemy.hpMax;
				rare_enesets[count_i].enemy[i].hpCrnt = rare._rareEnemy.hpCrnt;
				rare_enesets[count_i].enemy[i].m_spd = rare._rareEnemy.m_spd;
				// px is 1 or 2 and pz is 0, 1 or 2, because the upper bound is excluded.
				rare_enesets[count_i].enemy[i].px = UnityEngine.Random.Range(1, 3);
				rare_enesets[count_i].enemy[i].pz = UnityEngine.Random.Range(0, 3);
				rare_enesets[count_i].enemy[i].generateIdx = -1;
				int remain_num = (rare_enesets[count_i].enemy.Length - i - 1);
				if (remain_num <= 0)
				{
					remain_num = 1;
				}
				int rand = UnityEngine.Random.Range(0, (int)wait_rate + 2);
				rare_enesets[count_i].enemy[i].wait = rand;
			}
			// Drops the slots whose character lookup failed, so the wave can end up shorter than
			// its count, or empty.
			rare_enesets[count_i].enemy = Array.FindAll(rare_enesets[count_i].enemy, e => e != null);
		}

		for (int k = 0; k < rare_enesets.Length; k++)
		{
			if (rare_enesets[k].enemy != null && rare_enesets[k].enemy.Length > 0)
			{
				//ウェイト順にソート
				Array.Sort(rare_enesets[k].enemy, new Comparison<EnemyInfo>(CompareWait));

				//同一ウェイトの情報をリストでまとめる
				List<int> same_waits = new List<int>();

				// same_waits gathers the indices of a run of equal waits. When the next wait
				// differs, or the array ends, the run is checked for shared positions and then
				// cleared.
				for (int i = 1; i <= rare_enesets[k].enemy.Length; ++i)
				{
					if (i < rare_enesets[k].enemy.Length && rare_enesets[k].enemy[i - 1].wait == rare_enesets[k].enemy[i].wait)
					{
						if (!same_waits.Contains( i - 1 ))
						{
							same_waits.Add( i - 1);
						}
						if (!same_waits.Contains( i ))
						{
							same_waits.Add( i );
						}
						continue;
					}

					// Up to 10 re-rolls in all for this run, each counted when a clash is found.
					// After that, shared positions can remain.
					int itr_num	= 0;
					int itr_max	= 10;
					while( itr_num < itr_max )
					{
						bool same = false;
						// j starts at 1, so the first index in a run keeps its position and only
						// the later ones are re-rolled.
						for( int j = 1; j < same_waits.Count; ++j )
						{
							if (same_waits[j] < 0)
								continue;

							//waitが同じものでpx,pzが同じ場合は押し出しさせる
							for( int k2 = 0; k2 < same_waits.Count; ++k2 )
							{
								if( j!=k2 && rare_enesets[k].enemy[ same_waits[j] ].px == rare_enesets[k].enemy[ same_waits[k2] ].px &&
									rare_enesets[k].enemy[ same_waits[j] ].pz == rare_enesets[k].enemy[ same_waits[k2] ].pz )
								{
									rare_enesets[k].enemy[ same_waits[j] ].px = UnityEngine.Random.Range(1,3);
									rare_enesets[k].enemy[ same_waits[j] ].pz = UnityEngine.Random.Range(0,3);
									same = true;
									itr_num++;
								}
							}
						}
						if( !same )
						{
							break;
						}
					}
					same_waits = new List<int>();
				}

				//差分を設定
				int[] sabun = new int[rare_enesets[k].enemy.Length];
				for (int i = 0; i < rare_enesets[k].enemy.Length; ++i)
				{
					sabun[i] = rare_enesets[k].enemy[i].wait;
					if (i > 0)
					{
						rare_enesets[k].enemy[i].wait = sabun[i] - sabun[i-1];
					}
				}
			}
			// An entry is added for every wave, even an empty one, so index k in the result
			// matches wave k of _enesetList.
			all_list.Add( new EnesetListS() );
			if( rare_enesets[k] == null )
			{
				continue;
			}
			all_list[k].FromObject( rare_enesets[k] );
		}

		_rareEnesetList = all_list.ToArray();
	}

	/// <summary>
	/// Copies each wave into an EnesetListNative whose enemy field points to a pinned array of
	/// pointers to pinned EnemyInfoNative copies. Then it pins the outer pointer array as well.
	/// Every handle, the outer one included, is freed before the method returns.
	/// </summary>
	static private void	InitializeEnesetArray( EnesetList[] array )
	{
		List<GCHandle>	HandleList = new List<GCHandle>();
		var enesetList = new IntPtr[array.Length];
		for( int i=0 ; i<array.Length ; i++ )
		{
			EnesetList eneset = array[i];
			// EnesetListNative用構造体へのコンバート
			EnesetListNative eneset_native;
			eneset_native = new EnesetListNative();
			eneset_native.seq = eneset.seq;
			eneset_native.boss = eneset.boss ? 1 : 0;

			// EnesetListNativeを作成
			var createEnemyArray = new IntPtr[eneset.enemy.Length];
			for( int j=0 ; j<eneset.enemy.Length ; j++ )
			{
				EnemyInfoNative	enemyInfoNative;
				enemyInfoNative = new EnemyInfoNative();
				enemyInfoNative.FromObject( eneset.enemy[j] );
				// Allocating a handle for a struct pins a boxed copy, so later changes to
				// enemyInfoNative do not reach the pinned memory.
				GCHandle handle = GCHandle.Alloc( enemyInfoNative , GCHandleType.Pinned );
				HandleList.Add(handle);
				IntPtr handleptr = handle.AddrOfPinnedObject();
				createEnemyArray[j] = handleptr;
			}
			GCHandle enemyArrayHandle = GCHandle.Alloc( createEnemyArray , GCHandleType.Pinned );
			HandleList.Add(enemyArrayHandle);
			IntPtr enemyArrayHandleptr = enemyArrayHandle.AddrOfPinnedObject();
			eneset_native.enemy = enemyArrayHandleptr;
			eneset_native.enemy_num = eneset.enemy.Length;
			GCHandle enesetHandle = GCHandle.Alloc( eneset_native , GCHandleType.Pinned );
			HandleList.Add(enesetHandle);
			IntPtr enesetHandleptr = enesetHandle.AddrOfPinnedObject();
			enesetList[i] = enesetHandleptr;
		}
		{
			GCHandle handle = GCHandle.Alloc( enesetList , GCHandleType.Pinned );
			IntPtr handleptr = handle.AddrOfPinnedObject();
			int size = array.Length;
			handle.Free();
		}
		for( int i=0;i<HandleList.Count;i++)
		{
			HandleList[i].Free();
		}
	}

	/// <summary>
	/// Returns the stored array itself, not a copy, so changes made by callers show up in later
	/// calls. It is null until SetEnemyList has run.
	/// </summary>
	static public EnesetListS[]	GetEnemyList()
	{
		return _enesetList;
	}

	/// <summary>
	/// Null before SetRareEnemyList runs and again after ClearRareEnemyList.
	/// </summary>
	static public EnesetListS[]	GetRareEnemyList()
	{
		return _rareEnesetList;
	}

	static public void			ClearRareEnemyList()
	{
		if( _rareEnesetList != null )
		{
			_rareEnesetList = null;
		}
	}

	/// <summary>
	/// Replaces the list with the first size entries of charaList. A size larger than the array
	/// throws IndexOutOfRangeException.
	/// </summary>
	static public void			SetInitialMainChara( int[] charaList , int size )
	{
		if( _initialMainCharaList == null )
		{
			_initialMainCharaList = new List<int>(4);
		}
		_initialMainCharaList.Clear();
 		for( int i=0;i<size;i++)
		{
			_initialMainCharaList.Add(charaList[i]);
		}
	}

	/// <summary>
	/// Returns 0 while the list has never been created. It does not create the default ids.
	/// </summary>
	static public int			GetInitialMainCharaNum()
	{
		if( _initialMainCharaList == null )
		{
			return 0;
		}
		return _initialMainCharaList.Count;
	}

	/// <summary>
	/// An index out of range, or a list that was never created, returns 0 and also creates the
	/// default list if it is missing. A later count can then be 4 where it was 0.
	/// </summary>
	static public int			GetInitialMainChara( int index )
	{
		if( _initialMainCharaList == null || index < 0 || index >= _initialMainCharaList.Count )
		{
			CheckDefaultMain();
			return 0;
		}
		return _initialMainCharaList[index];
	}

	/// <summary>
	/// Creates the defaults first if needed, then returns a copy, so editing the result does not
	/// change the stored list.
	/// </summary>
	static public int[]			GetInitialMainCharaList()
	{
		CheckDefaultMain();
		return _initialMainCharaList.ToArray();
	}

	/// <summary>
	/// An instance method that changes the shared static list. It adds the id even when it is
	/// already present.
	/// </summary>
	public void					AddMainChara( int id )
	{
		if( _initialMainCharaList == null )
		{
			_initialMainCharaList = new List<int>();
		}
		_initialMainCharaList.Add( id );
	}

	/// <summary>
	/// List.Remove takes out only the first matching entry, so a duplicated id stays in the list.
	/// </summary>
	public void					RemoveMainChara( int id )
	{
		if( _initialMainCharaList == null )
		{
			return;
		}
		_initialMainCharaList.Remove( id );
	}

	/// <summary>
	/// Linear scan. A list that was never created counts as containing no ids.
	/// </summary>
	static public bool			IsMainCharacter( int id )
	{
		if( _initialMainCharaList == null )
		{
			return false;
		}
		foreach( int chara in _initialMainCharaList )
		{
			if( chara == id )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same contract as SetInitialMainChara, for the sub list.
	/// </summary>
	static public void			SetInitialSubChara( int[] charaList , int size )
	{
		if( _initialSubCharaList == null )
		{
			_initialSubCharaList = new List<int>(4);
		}
		_initialSubCharaList.Clear();
 		for( int i=0;i<size;i++)
		{
			_initialSubCharaList.Add(charaList[i]);
		}
	}

	static public int			GetInitialSubCharaNum()
	{
		if( _initialSubCharaList == null )
		{
			return 0;
		}
		return _initialSubCharaList.Count;
	}

	/// <summary>
	/// Like GetInitialMainChara: out-of-range input returns 0 and creates the default ids 5 to 8 if
	/// the list is missing.
	/// </summary>
	static public int			GetInitialSubChara( int index )
	{
		if( _initialSubCharaList == null || index < 0 || index >= _initialSubCharaList.Count )
		{
			CheckDefaultSub();
			return 0;
		}
		return _initialSubCharaList[index];
	}

	static public int[]			GetInitialSubCharaList()
	{
		CheckDefaultSub();
		return _initialSubCharaList.ToArray();
	}

	/// <summary>
	/// Also an instance method over the shared static list. Duplicates are allowed.
	/// </summary>
	public void					AddSubChara( int id )
	{
		if( _initialSubCharaList == null )
		{
			_initialSubCharaList = new List<int>(4);
		}
		_initialSubCharaList.Add( id );
	}

	/// <summary>
	/// Removes only the first occurrence of the id.
	/// </summary>
	public void					RemoveSubChara( int id )
	{
		if( _initialSubCharaList == null )
		{
			return;
		}
		_initialSubCharaList.Remove( id );
	}

	/// <summary>
	/// Linear scan. A list that was never created counts as containing no ids.
	/// </summary>
	static public bool			IsSubCharacter( int id )
	{
		if( _initialSubCharaList == null )
		{
			return false;
		}
		foreach( int chara in _initialSubCharaList )
		{
			if( chara == id )
			{
				return true;
			}
		}
		return false;
	}

}
