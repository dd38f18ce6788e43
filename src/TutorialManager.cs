using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class TutorialManager
{
	/// <summary>
	/// Values double as indices into _tutorialSeqName, so a new step needs an entry there at the
	/// same position. IsTutorial also takes DirectToPresent as the last valid step.
	/// </summary>
	public enum TutorialStep
	{
		None = -1,

		IntroDrama,	// Intro D

		UserNameEntry,	// Intro C
		IntroEnd,		// Intro B

		TutorialQuest_1,// Intro_A & Battle_1
		TutorialQuest_2,// Intro_A & Battle_1

		SelectRouteQuest,// First_A & Event_A & Event_B & First_B & Event_C &  RouteQuest_drama_1 & RouteQuest_drama_2 & Lottery_A

		RouteBattle_1,	// Event_D & Battle_2

		TownEvent_IntroToMainQuest,	// First_A ~ First_C ( Event_obj_17, 21, 4 )

		MainQuest_1_1,	// Event_E & Battle_3 & Event_F

		TownEvent_ChapterInfo,	// Helper_A & First_D ~ First_F

		MainQuest_1_2,	// Event_G & Battle_4 & Chapter_clear_effect_A ~ Chapter_clear_effect_C

		TownEvent_DirectToBar,	// Event_J & Let little girls move to the Bar

		FortuneTellerComment,	// Lottery_D

		MainQuest_2_1,	// Event_H & Battle_5 & Lottery_B

		TownEvnet_PartyInfo, // FirstA ~ First F

		MainQuest_2_2, // Event_I & Battle_6 & Lottery_C

		TownEvent_HelperActive, // Helper_B

		RouteBattle_2,	// RouteQuest_drama_03 & Battle_7

		RouteBattle_3,	// RouteQuest_drama_04 & Battle_8 & Chapter_clear_effect_D ~ Chapter_clear_effect_F

		IntroduceCompose,	// Event_K

		DirectToPresent,		// Event_K

		Max,
	}

	// Tutorial sequence array  ( TutorialManager.TutorialStep index )
	private static readonly string[] _tutorialSeqName = new string[] {
		"Intro",	// IntroDrama,	// Intro D

		"Intro",	// UserNameEntry,	// Intro C
		"Intro",	// IntroEnd,		// Intro B
		"Event",	// TutorialQuest_1,// Intro_A & Battle_1
		"Event",	// TutorialQuest_2,// Intro_A & Battle_1
		"Map",	// SelectRouteQuest,// First_A & Event_A & Event_B & First_B & Event_C &  RouteQuest_drama_1 & RouteQuest_drama_2 & Lottery_A

		"Map",      // RouteBattle_1,	// Event_D & Battle_2

		"Map",	// TownEvent_IntroToMainQuest,	// First_A ~ First_C ( Event_obj_17, 21, 4 )

		"Map",	// MainQuest_1_1,	// Event_E & Battle_3
		"Map",	// TownEvent_ChapterInfo,	// Helper_A
		"Map",	// MainQuest_1_2,	// Battle_4 & Event_F & Event_G

		"Map",	// TownEvent_DirectToBar,	// Let little girls move to the Bar

		"Lottery",	// FortuneTellerComment,	// Lottery_D

		"Map",	// MainQuest_2_1,	// Event_H & Battle_5 & Lottery_B
		"Map",	// TownEvnet_PartyInfo, // FirstA ~ First F
		"Map",	// MainQuest_2_2, // Event_I & Battle_6 & Lottery_C
		"Map",	// TownEvent_HelperActive, // Helper_B
		"Map",	// RouteBattle_2,	// RouteQuest_drama_3 & Battle_7
		"Map",	// RouteBattle_3,	// RouteQuest_drama_4 & Battle_8
		"Map",	// IntroduceCompose
		"Map",	// DirectToPresent
	};

	// Current drama chapter number
	private static int _tutorialDramaChapter = 1;

	/// <summary>
	/// Current tutorial step
	/// </summary>
	private static TutorialStep _tutorialStep = TutorialStep.Max;
	public static TutorialStep GetCurrentTutorialStep()
	{
		return _tutorialStep;
	}

	public static bool _showTutorialEndNotify = false;

	public static int _tutorialQuestID = 210001;

	public static readonly string _playerPrefSkipTutorial = "SkipTutorial";

	/// <summary>
	/// Start the tutorial from the player's current step
	/// </summary>
	public static string StartTutorial( bool changeSequence )
	{
		return StartTutorial( (TutorialStep)DataManager.user.player.tutorial, changeSequence );
	}

	/// <summary>
	/// Sets the step, chapter, quest ID and map position for the given step, and returns the scene
	/// to go to. For TutorialQuest_1/2 with changeSequence set, the returned name is "Map", while
	/// the real transition happens later in the quest-entry callback.
	/// </summary>
	public static string StartTutorial( TutorialManager.TutorialStep step, bool changeSequence = false )
	{
		_showTutorialEndNotify = false;
		SeqCompose._baseCharaIdx = -1;

		// チュートリアル開始ステップ設定
		_tutorialStep = step;

		// チャプター無効値リセット
		_tutorialDramaChapter = GetDramaChapter( step );
		// GetDramaChapter returns -1 for steps that do not change the chapter, such as IntroDrama,
		// so fall back to chapter 1.
		if ( _tutorialDramaChapter <= 0 )
		{
			_tutorialDramaChapter = 1;
		}

		string nextSeq = "Map";

		// チュートリアルスキップ確認
		int skipTutorial = PlayerPrefs.GetInt( _playerPrefSkipTutorial, 0 );
		// With the skip flag set to exactly 1, every step up to IntroduceCompose restarts from the
		// Intro scene at World 1, Area 1, before the per-step setup runs.
		if ( skipTutorial == 1 && _tutorialStep <= TutorialManager.TutorialStep.IntroduceCompose )
		{
			_tutorialQuestID = 210001;
			SeqMap._currentMapType = SeqMap.MapType.Area;
			SeqMap._currentWorldID = 1;
			SeqMap._currentAreaID  = 1;
			SeqMap._currentTownID  = -1;

			InitPlayerPrefs();

			nextSeq = "Intro";

			if ( changeSequence ) SequenceManager.ChangeSequence( nextSeq );

			return nextSeq;
		}

		switch ( step )
		{
		case TutorialManager.TutorialStep.IntroDrama:
		case TutorialManager.TutorialStep.UserNameEntry:
		case TutorialManager.TutorialStep.IntroEnd:

			_tutorialQuestID = 210001;

			SeqMap._currentMapType = SeqMap.MapType.Area;
			SeqMap._currentWorldID = 1;
			SeqMap._currentAreaID = 1;
			SeqMap._currentTownID = -1;

			InitPlayerPrefs();
			break;

		case TutorialManager.TutorialStep.TutorialQuest_1:
		case TutorialManager.TutorialStep.TutorialQuest_2:

			_tutorialQuestID = 210001;	// 第一話（チュートリアル）クエスト1話目のクエストID

			SeqMap._currentMapType = SeqMap.MapType.Area;
			SeqMap._currentWorldID = 1;
			SeqMap._currentAreaID = 1;
			SeqMap._currentTownID = -1;
			break;

		case TutorialManager.TutorialStep.SelectRouteQuest:
		case TutorialManager.TutorialStep.RouteBattle_1:
		case TutorialManager.TutorialStep.TownEvent_IntroToMainQuest:
		case TutorialManager.TutorialStep.RouteBattle_2:
		case TutorialManager.TutorialStep.RouteBattle_3:
		case TutorialManager.TutorialStep.IntroduceCompose:
		case TutorialManager.TutorialStep.DirectToPresent:

			_tutorialQuestID = -1;

			SeqMap._currentWorldID = 1;
			SeqMap._currentTownID = -1;

			int skipState = PlayerPrefs.GetInt( _playerPrefSkipTutorial, 0 );
			// Any positive skip value opens the world map with no area selected. The value 1 only
			// reaches this point for DirectToPresent, because the earlier check returns first for
			// other steps.
			if ( skipState > 0)
			{
				SeqMap._currentMapType = SeqMap.MapType.World;
				SeqMap._currentAreaID = -1;
			}
			else
			{
				SeqMap._currentMapType = SeqMap.MapType.Area;
				SeqMap._currentAreaID = 1;
			}

			if ( step == TutorialManager.TutorialStep.SelectRouteQuest )
			{
				// SelectRouteQuest advances one step through the server immediately, without a
				// scene change, and returns the scene name of the following step.
				return NextTutorialSequence( false );
			}

			break;

		case TutorialManager.TutorialStep.FortuneTellerComment:

			_tutorialQuestID = -1;

			SeqMap._currentMapType = SeqMap.MapType.Town;
			SeqMap._currentWorldID = 1;
			SeqMap._currentAreaID = 1;
			SeqMap._currentTownID = 1;
			break;

		default:

			_tutorialQuestID = -1;

			SeqMap._currentMapType = SeqMap.MapType.Town;
			SeqMap._currentWorldID = 1;
			SeqMap._currentAreaID = 1;
			SeqMap._currentTownID = 1;
			break;
		}

		if ( changeSequence )
		{
			// チュートリアル進行シーケンスに遷移
			if ( _tutorialStep == TutorialStep.TutorialQuest_1 ||
				 _tutorialStep == TutorialStep.TutorialQuest_2 )
			{// ベースキャラ編成以降なら、最初からバトルへ遷移
				DataManager.battle.selectedHelper = null;

				SequenceManager.ShowProgressIcon( true );

				// 敵の初期編成情報はサーバーにて設定済み　→　問題ない
				DataManager.accessor.questEntry( ( DP_RESULT result )=>
				{
					SequenceManager.ShowProgressIcon( false );

					if ( result != DP_RESULT.OK )
					{
						// Failure is raised as an exception named "ReturnToTitle". The progress
						// icon is hidden first, so it does not stay on screen.
						throw new System.Exception( "ReturnToTitle" );
					}

					PanelTown._setQuestEffect = true;
					PanelAreaMap._setRouteOpenEffect = true;

					// Re-read the step, because the quest entry may have advanced it on the
					// server.
					_tutorialStep = (TutorialStep)DataManager.user.player.tutorial;

					// 次に実行すべきステップに移行
					if ( DataManager.battle.hasDrama )
					{
						SeqEvent.SetDramaInfo( DataManager.battle.drama.dramaID, DataManager.battle.drama.chapter, false, DataManager.battle.drama );
						SequenceManager.ChangeSequence( "Event", TransitionType.FadeWait );
					}
					else
					{
						SequenceManager.ChangeSequence( SequenceManager.ChangePattern.Battle );
					}
				}, QuestType.Main, _tutorialQuestID, -1 );
			}
			else
			{
				// 次に進むべきレールに乗せてもらえるぞっ
				nextSeq = GetTutorialSeqName( _tutorialStep );
				SequenceManager.ChangeSequence( nextSeq );
			}
		}

		return nextSeq;
	}

	/// <summary>
	/// Initialize PlayerPrefs for Tutorial Event
	/// </summary>
	public static void InitPlayerPrefs()
	{
		// Resets the stored world, party and per-area movement keys to their start values. For
		// example, area 3 gets "LastFrom3" = -1 and "LastTo3" = -1.
		PlayerPrefs.SetInt( "WorldId", 1 );				// 1st tutorial started on World 1-1 ( SeqCampaignStart Button )
		PlayerPrefs.SetInt( "BattlePartyIdx", 0 );		// BattlePartyIdx resets to the default value 0

		daAreaInfo[] areaArray = DataManager.map.getAreas();
		if ( areaArray != null )
		{
			for ( int i = 0; i < areaArray.Length; ++i )
			{
				PlayerPrefs.SetInt( "LastFrom" + areaArray[ i ].areaId, -1 );		// Set Bugfix Flag : value = -1 => not moving
				PlayerPrefs.SetInt( "LastTo" + areaArray[ i ].areaId, -1 );			// Set Bugfix Flag : value = -1 => not moving

				List<daPlaceInfo> placesList = areaArray[ i ].places;
				if ( placesList != null )
				{
					for ( int j = 0; j < placesList.Count; ++j )
					{
						int gacha = placesList[ j ].gacha;
						// Gacha 1 is stored as 1, and every higher gacha number is stored as 0.
						// Non-positive values are left untouched.
						if ( gacha == 1 )
						{
							PlayerPrefs.SetInt( "FirstTimeGachaFlg_1", 1 );	// Reset sequence ... SeqRouletteRoulette : _currentGacha = 0 (default)
						}
						else if ( gacha > 1 )
						{
							PlayerPrefs.SetInt( "FirstTimeGachaFlg_" + gacha, 0 );	// Reset sequence ... SeqRouletteRoulette : _currentGacha = Int32.Parse( str[ 4 ] )
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// チュートリアルフラグが立っているか
	/// </summary>
	/// <returns><c>true</c>, if tutorial was ised, <c>false</c> otherwise.</returns>
	public static bool IsTutorial()
	{
		if ( !DataManager.isInitialize() ) return false;
		if ( DataManager.user == null || DataManager.user.player == null ) return false;

		int tutorialStep = DataManager.user.player.tutorial;
		// 0..20 covers IntroDrama through DirectToPresent. None (-1) and Max (21) count as outside
		// the tutorial.
		if ( tutorialStep < (int)TutorialStep.IntroDrama || tutorialStep > (int)TutorialStep.DirectToPresent ) return false;	// 値が範囲外ならチュートリアル外

		return true;
	}

	public static bool IsTutorialBattle ()
	{
		if ( _tutorialStep == TutorialStep.None || _tutorialStep == TutorialStep.Max )
		{
			return false;
		}

		// For these steps, the answer is false only while a scene whose name starts with "Battle"
		// is active. All other running steps return true.
		if ( _tutorialStep == TutorialStep.RouteBattle_1 || 
			_tutorialStep == TutorialStep.MainQuest_1_1 || 
			_tutorialStep == TutorialStep.MainQuest_1_2 || 
			_tutorialStep == TutorialStep.RouteBattle_3 )
		{
			string sceneName = SceneManager.GetActiveScene().name;
			if ( Regex.IsMatch( sceneName, "^Battle.*" ) )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// チュートリアルの次シーケンス
	/// </summary>
	/// <param name="changeSequence"></param>
	public static string NextTutorialSequence( bool changeSequence )
	{
		// The target scene comes from the locally stored step + 1 and is computed before any
		// server reply. The callbacks change to this name, not to the scene of the step the server
		// returns.
		int step = (int)_tutorialStep;
		TutorialStep nextStep = (TutorialStep)(step + 1);
		string nextSeq = GetTutorialSeqName( nextStep );
		string currentSeq = SceneManager.GetActiveScene().name;

		if ( nextStep == TutorialStep.TutorialQuest_1 ||  
			 nextStep == TutorialStep.TutorialQuest_2 )
		{
			// ベースキャラ編成以降なら、最初からバトルへ遷移
			DataManager.battle.selectedHelper = null;

			SequenceManager.ShowProgressIcon( true );

			// 敵の初期編成情報はサーバーにて設定済み　→　問題ない
			DataManager.accessor.questEntry( ( DP_RESULT result )=>
			{
				SequenceManager.ShowProgressIcon( false );

				if ( result != DP_RESULT.OK )
				{
					throw new System.Exception( "ReturnToTitle" );
				}

				PanelTown._setQuestEffect = true;
				PanelAreaMap._setRouteOpenEffect = true;

				_tutorialStep = (TutorialStep)DataManager.user.player.tutorial;

				// チャプター変更ステップならチャプター進行
				int chapter = GetDramaChapter( _tutorialStep );
				if ( chapter > 0 )
				{
					_tutorialDramaChapter = chapter;
				}

				// 次に実行すべきステップに移行
				if ( DataManager.battle.hasDrama )
				{
					SeqEvent.SetDramaInfo( DataManager.battle.drama.dramaID, DataManager.battle.drama.chapter, false, DataManager.battle.drama );
					SequenceManager.ChangeSequence( "Event", TransitionType.FadeWait );
				}
				else
				{
					SequenceManager.ChangeSequence( SequenceManager.ChangePattern.Battle );
				}
			}, QuestType.Main, _tutorialQuestID, -1 );
		}
		else if ( nextStep == TutorialStep.RouteBattle_1 && currentSeq == "Event" )
		{
			// ベース選択処理の後(元々Battle_1をはさむ ) に遷移するイベントシーケンス
			// PullGachaを挟んで処理してほしい

			_tutorialStep = (TutorialStep)DataManager.user.player.tutorial;
			nextSeq = GetTutorialSeqName( _tutorialStep );

			int chapter = GetDramaChapter( _tutorialStep );
			if ( chapter > 0 )
			{
				_tutorialDramaChapter = chapter;
			}

			if ( changeSequence )
			{
				if ( currentSeq != nextSeq )
				{
					SequenceManager.ChangeSequence( nextSeq );
				}
			}

			return nextSeq;
		}
		else
		{
			SequenceManager.ShowProgressIcon( true );

			// Sends the step before advancing. The server's reply becomes the new local step.
			DataManager.accessor.proceedTutorial( ( DP_RESULT ret ) =>
				{
					SequenceManager.ShowProgressIcon( false );

					if ( ret != DP_RESULT.OK )
					{
						throw new System.Exception( "ReturnToTitle" );
					}

					_tutorialStep = (TutorialStep)DataManager.user.player.tutorial;

					// When the server step leaves the 0..20 range, only the end notice is flagged,
					// and no chapter update or scene change happens.
					if ( !IsTutorial() )
					{// チュートリアルが完了していたら
						_showTutorialEndNotify = true;

						return;
					}

					// チャプター変更ステップならチャプター進行
					int chapter = GetDramaChapter( _tutorialStep );
					if ( chapter > 0 )
					{
						_tutorialDramaChapter = chapter;
					}

					if ( changeSequence )
					{
						string sceneName = SceneManager.GetActiveScene().name;
						if ( sceneName != nextSeq )
						{
							SequenceManager.ChangeSequence( nextSeq );
						}
					}
				}, (int)_tutorialStep );
		}

		return nextSeq;
	}

	/// <summary>
	/// チュートリアルStepを更新
	/// </summary>
	public static void UpdateTutorialStep()
	{
		_tutorialStep = (TutorialStep)DataManager.user.player.tutorial;
	}


	public static void UpdateDramaChapter()
	{
		// チャプター変更ステップならチャプター進行
		int chapter = GetDramaChapter( _tutorialStep );
		if ( chapter > 0 )
		{
			_tutorialDramaChapter = chapter;
		}
	}


	/// <summary>
	/// 次のシーケンス名取得
	/// </summary>
	/// <returns>The next tutorial sequence.</returns>
	public static string GetNextTutorialSequence()
	{
		int step = (int)_tutorialStep + 1;
		return GetTutorialSeqName( (TutorialStep)step );
	}

	/// <summary>
	/// チュートリアルstep名取得
	/// </summary>
	/// <returns>The tutorial seq name.</returns>
	/// <param name="step">Tutorial step.</param>
	public static string GetTutorialSeqName( TutorialStep step )
	{
		// Max or higher maps to "Map". None maps to "Intro".
		if ( step >= TutorialStep.Max )
		{
			return "Map";	// 存在しないはずのステップ
		}

		if ( step == TutorialStep.None )
		{
			return "Intro";
		}

		// "チュートリアルスキップ"機能追加にともない、チュートリアルイントロシーケンスから再開できるように仕様変更
		int skipTutorial = PlayerPrefs.GetInt( _playerPrefSkipTutorial, 0 );
		// This checks the stored current step, not the step argument. As a result, a skip flag of
		// 1 returns "Intro" for any argument while the current step is at most IntroduceCompose.
		if ( skipTutorial == 1 && _tutorialStep <= TutorialManager.TutorialStep.IntroduceCompose )
		{
			return "Intro";
		}

		return _tutorialSeqName[ (int)step ];
	}

	/// <summary>
	/// Determines whether this instance is special sequence.
	/// </summary>
	/// <returns><c>true</c> if this instance is special sequence; otherwise, <c>false</c>.</returns>
	public static bool IsTutorialSequence()
	{
		if ( !IsTutorial() )
		{
			return false;
		}

		string scene = SceneManager.GetActiveScene().name;
		string lastSeq = SequenceManager.GetLastSequenceName();

		switch ( GetCurrentTutorialStep() )
		{
			case TutorialStep.TutorialQuest_1:
			case TutorialStep.TutorialQuest_2:
				// バトルシーンの遷移だったら特別コメントを出す
				if ( Regex.IsMatch( scene, "^Battle.*" ) )
				{
					return true;
				}
				break;

			case TutorialStep.SelectRouteQuest:
				// 報酬受け取りシーンだったら特別コメントを出す
				if ( scene == "Reward" )
				{
					return true;
				}
				break;

			case TutorialStep.FortuneTellerComment:
				// 報酬受け取りシーンだったら特別コメントを出す
				if ( scene == "Lottery" )
				{
					return true;
				}
				break;

			case TutorialStep.TownEvent_HelperActive:
				if ( scene == "Map" )
				{
					return true;
				}
				break;

			case TutorialStep.RouteBattle_1:
			case TutorialStep.MainQuest_1_1:
			case TutorialStep.MainQuest_1_2:
			case TutorialStep.TownEvent_DirectToBar:
			case TutorialStep.MainQuest_2_1:
			case TutorialStep.TownEvnet_PartyInfo:
			case TutorialStep.MainQuest_2_2:
			case TutorialStep.RouteBattle_2:
			case TutorialStep.RouteBattle_3:
			case TutorialStep.IntroduceCompose:
				break;

			case TutorialStep.TownEvent_IntroToMainQuest:
			case TutorialStep.TownEvent_ChapterInfo:
			case TutorialStep.DirectToPresent:
				return true;
		}

		return false;
	}

	/// <summary>
	/// Tutorial Event スクリーン（告知時の表示名）取得　A / B / C
	/// </summary>
	/// <returns>The part name.</returns>
	/// <param name="step">Step.</param>
	public static string GetPartName( TutorialStep step )
	{
		// Steps are grouped in enum order. None through IntroEnd give "A", the two tutorial quests
		// give "B", SelectRouteQuest through FortuneTellerComment give "C", and everything later,
		// including Max, gives "D".
		if ( step <= TutorialStep.IntroEnd )
		{
			return "A";
		}
		else if ( step <= TutorialStep.TutorialQuest_2 )
		{
			return "B";
		}
		else if ( step <= TutorialStep.FortuneTellerComment )
		{
			return "C";
		}

		return "D";
	}

	/// <summary>
	/// Tutorial Event スクリーン（告知時の表示名）取得　A / B / C ( neo )
	/// </summary>
	/// <returns>The part name.</returns>
	public static string GetCurrentPartName()
	{
		TutorialStep step = GetCurrentTutorialStep();
		return GetPartName( step );
	}

	/// <summary>
	/// チュートリアル進行状況によって、章情報を設定
	/// </summary>
	/// <returns>The chapter number, or -1 if the step does not change the chapter.</returns>
	/// <param name="step">Step.</param>
	private static int GetDramaChapter( TutorialStep step )
	{
		switch ( step )
		{
			case TutorialStep.UserNameEntry:
			case TutorialStep.SelectRouteQuest:
			case TutorialStep.RouteBattle_1:
			case TutorialStep.MainQuest_2_1:
				return 1;

			case TutorialStep.IntroEnd:
			case TutorialStep.TownEvent_IntroToMainQuest:
			case TutorialStep.TownEvnet_PartyInfo:
				return 2;

			case TutorialStep.MainQuest_1_1:
				return 3;

			case TutorialStep.TownEvent_ChapterInfo:
			case TutorialStep.MainQuest_2_2:
				return 4;

			case TutorialStep.MainQuest_1_2:
			case TutorialStep.TownEvent_HelperActive:
				return 5;

			case TutorialStep.TownEvent_DirectToBar:
			case TutorialStep.RouteBattle_2:
				return 6;

			case TutorialStep.RouteBattle_3:
				return 7;

			case TutorialStep.FortuneTellerComment:
			case TutorialStep.IntroduceCompose:
				return 8;

			case TutorialStep.DirectToPresent:
				return 11;
			default:
				break;
		}

		return -1;	// default
	}

	/// <summary>
	/// 現在のチャプター数取得
	/// </summary>
	/// <returns>The current chapter no.</returns>
	public static int GetCurrentChapterNo()
	{
		return _tutorialDramaChapter;
	}

	public static void NextChapter()
	{
		// No upper bound is applied.
		_tutorialDramaChapter++;
	}

	/// <summary>
	/// チュートリアル終了時に一回だけ飛ぶイベント
	/// </summary>
	public static void FinishTutorial()
	{
		Dictionary<string, string> eventValues = new Dictionary<string, string>();
		eventValues.Add( "tutorial_end", "1" );

		// Sends the AppsFlyer event "tutorial_complete" with tutorial_end = "1".
		AppsFlyer.trackRichEvent( "tutorial_complete", eventValues );
	}

	/// <summary>
	/// チュートリアルデータ クリア
	/// </summary>
	public static void ClearTutorialData()
	{
		// Restores the same values the static fields start with.
		_tutorialDramaChapter = 1;
		_tutorialQuestID = 210001;
		_tutorialStep = TutorialStep.Max;
		_showTutorialEndNotify = false;
	}
}
