/*
 * Builds an in-game debug menu from a DebugList prefab; each top-level button opens a nested
 * DebugList submenu that is instantiated as a child of the root. Submenu actions edit player data
 * held in GD.M, call SVC services, move the game clock through GRTimeUtil, or toggle flags stored
 * with ES2 and EasySaveUtility. Create is the entry point, because it adds this component at
 * runtime and then calls Init to fill the list. Every submenu is parented to the root's transform,
 * so CloseDebugMenu removes the whole stack at once. Some actions reset GM.I and change scene
 * before closing the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DebugMenuRoot : MonoBehaviour
{
	/// <summary>
	/// The DebugList component on the root's own prefab instance, which holds the top-level
	/// entries; Init assigns it.
	/// </summary>
	private DebugList DebugList;

	/// <summary>
	/// Instantiates the list prefab under Parent, then adds this component and calls Init. Init has
	/// to be called explicitly here because the component is added after instantiation.
	/// </summary>
	public static void Create(Transform Parent)
	{
		GameObject obj = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), Parent);
		DebugMenuRoot debugMenuRoot = obj.AddComponent<DebugMenuRoot>();
		debugMenuRoot.Init();
	}

	/// <summary>
	/// GetComponent expects a DebugList on the same object, which the prefab supplies. Each AddItem
	/// delegate runs later, when its entry is pressed, so nothing below changes game state during
	/// Init.
	/// </summary>
	public void Init()
	{
		this.DebugList = base.GetComponent<DebugList>();
		// Resets GM.I, takes the second entry of the stage list (index 1), sets a normal stage in
		// area 1, loads the Block scene, and then destroys the menu. The stage must be loaded into
		// SVC.Block before the scene change.
		this.DebugList.AddItem("強制出発", delegate()
		{
			GM.I.Init();
			StageEntity stageEntity = SVC.Stage.GetStageList()[1];
			SVC.Stage.StageTypeValue = StageType.Normal;
			SVC.Block.AreaId = 1;
			SVC.Block.LoadStageEntity(stageEntity);
			GRSceneManagerExt.ChangeScene(SingletonMonoBehaviour<GRSceneManager>.Instance, GRSceneManager.MainScene.Block, false, false, true, false);
			CloseDebugMenu();
		});
		// Resets GM.I and goes to the Home scene, closing the menu afterwards.
		this.DebugList.AddItem("強制ホーム", delegate()
		{
			GM.I.Init();
			GRSceneManagerExt.ChangeScene(SingletonMonoBehaviour<GRSceneManager>.Instance, GRSceneManager.MainScene.Home, false, false, true, false);
			CloseDebugMenu();
		});
		// Uploads contact data, and the callback passes the returned id to the mailer. The second
		// argument is passed as null.
		this.DebugList.AddItem("データアップロード＆メーラー起動", delegate()
		{
			SingletonMonoBehaviour<DataMigrationManager>.Instance.UploadContactUsData(delegate(string CsDataId)
			{
				GRUtil.OpenContactUsMailer(CsDataId);
			}, null);
		});
		this.DebugList.AddItem("プレイヤーデータデバッグ", delegate()
		{
			this.InitPlayerDataDebugList();
		});
		this.DebugList.AddItem("時刻デバッグ", delegate()
		{
			this.InitTimeDebugList();
		});
		this.DebugList.AddItem("アイテムデバッグ", delegate()
		{
			this.InitItemDebugList();
		});
		this.DebugList.AddItem("ステージデバッグ", delegate()
		{
			this.InitStageDebugList();
		});
		this.DebugList.AddItem("ストーリーデバッグ", delegate()
		{
			this.InitStoryDebugList();
		});
		this.DebugList.AddItem("データリセット", delegate()
		{
			this.InitDataResetList();
		});
		this.DebugList.AddItem("デバッグ表示設定", delegate()
		{
			this.InitDebugDisplayList();
		});
		this.DebugList.AddItem("デバッグパラメータ設定", delegate()
		{
			this.InitParameterDebugList();
		});
		this.DebugList.AddItem("リソースバージョン設定", delegate()
		{
			this.InitResourceVersionDebugList();
		});
		// Destroys the parent of this menu, that is, the Parent object given to Create, not just
		// this menu.
		this.DebugList.AddItem("Debugボタン消す(再起動で復活)", delegate()
		{
			this.InitHideDebugEntryButton();
		});
	}

	/// <summary>
	/// Destroying this object also destroys every nested submenu, because they are all children of
	/// this transform.
	/// </summary>
	private void CloseDebugMenu()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Opens a submenu for stamina, experience, volume and tutorial changes on
	/// GD.M.PlayerEntity.Value.
	/// </summary>
	private void InitPlayerDataDebugList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		component.AddItem("APを0にする", delegate()
		{
			GD.M.PlayerEntity.Value.Stamina = 0;
		});
		// The guard keeps stamina from going below 0; pressing at 0 does nothing.
		component.AddItem("APを1ずつ減らす", delegate()
		{
			if (GD.M.PlayerEntity.Value.Stamina > 0)
			{
				GD.M.PlayerEntity.Value.Stamina--;
			}
		});
		component.AddItem("APを1ずつ増やす", delegate()
		{
			GD.M.PlayerEntity.Value.Stamina++;
		});
		// Sets the factor on SVC.CStatus directly, and it stays at 1000 until something else
		// changes it.
		component.AddItem("経験値1000倍", delegate()
		{
			SVC.CStatus.ExpFactor = 1000;
		});
		// The first delegate raises the volume and the second lowers it, each by 0.05 per press.
		// Each press applies the value to the audio manager, saves player data, and rewrites the
		// row title. For example, 0.5 becomes 0.55 after one raise.
		component.AddEditableItem("BGM音量調整: " + GD.M.PlayerEntity.Value.BgmVolume, delegate(Text title)
		{
			GD.M.PlayerEntity.Value.BgmVolume = GD.M.PlayerEntity.Value.BgmVolume + 0.05f;
			SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume(GD.M.PlayerEntity.Value.BgmVolume);
			GD.M.SavePlayerData();
			title.text = "BGM音量調整: " + GD.M.PlayerEntity.Value.BgmVolume;
		}	, delegate(Text title)
		{
			GD.M.PlayerEntity.Value.BgmVolume = GD.M.PlayerEntity.Value.BgmVolume - 0.05f;
			SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume(GD.M.PlayerEntity.Value.BgmVolume);
			GD.M.SavePlayerData();
			title.text = "BGM音量調整: " + GD.M.PlayerEntity.Value.BgmVolume;
		});
		// Works the same way as the BGM row, but for the sound-effect volume through SetSEVolume.
		component.AddEditableItem("SE音量調整: " + GD.M.PlayerEntity.Value.SeVolume, delegate(Text title)
		{
			GD.M.PlayerEntity.Value.SeVolume = GD.M.PlayerEntity.Value.SeVolume + 0.05f;
			SingletonMonoBehaviour<GRAudioManager>.Instance.SetSEVolume(GD.M.PlayerEntity.Value.SeVolume);
			GD.M.SavePlayerData();
			title.text = "SE音量調整: " + GD.M.PlayerEntity.Value.SeVolume;
		}	, delegate(Text title)
		{
			GD.M.PlayerEntity.Value.SeVolume = GD.M.PlayerEntity.Value.SeVolume - 0.05f;
			SingletonMonoBehaviour<GRAudioManager>.Instance.SetSEVolume(GD.M.PlayerEntity.Value.SeVolume);
			GD.M.SavePlayerData();
			title.text = "SE音量調整: " + GD.M.PlayerEntity.Value.SeVolume;
		});
		// Sets the main tutorial phase to 10 and grants 10 Gold with Tutorial as the origin. The
		// next entry sets phase 16 instead.
		component.AddItem("チュートリアルスキップ(インゲーム)", delegate()
		{
			GD.M.PlayerEntity.Value.MainTutorialPhase = 10;
			SVC.Item.AddItem(ItemKey.Gold, 10, PresentOrigin.Tutorial);
		});
		component.AddItem("チュートリアルスキップ(メイン)", delegate()
		{
			GD.M.PlayerEntity.Value.MainTutorialPhase = 16;
			SVC.Item.AddItem(ItemKey.Gold, 10, PresentOrigin.Tutorial);
		});
		component.AddItem("チュートリアルスキップ(全て)", delegate()
		{
		});
	}

	/// <summary>
	/// Shows the current game time and offers server sync or manual setting.
	/// </summary>
	private void InitTimeDebugList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		Text currentTime = component.AddItem("設定時刻: " + GRTimeUtil.GetDateTime(GRTimeUtil.GetNow()).ToString(), null);
		// Refreshes the time label every frame. AddTo ties the UniRx subscription to the label's
		// GameObject, so destroying the submenu ends the updates.
		Observable.EveryUpdate().Subscribe(delegate(long _)
		{
			currentTime.text = "設定時刻: " + GRTimeUtil.GetDateTime(GRTimeUtil.GetNow()).ToString();
		}).AddTo(currentTime);
		component.AddItem("サーバー時刻と同期", delegate()
		{
			GRTimeUtil.GetServerTimeAsync(null);
		});
		component.AddItem("手動設定", delegate()
		{
			this.InitManualTimeSetting();
		});
	}

	/// <summary>
	/// Each row steps one date/time field up or down. All closures share the single captured now,
	/// which starts from the game time when the submenu opens and does not advance with real time.
	/// Each press therefore sets the clock to that starting value plus the accumulated steps.
	/// </summary>
	private void InitManualTimeSetting()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		DateTime now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());
		Text year = null;
		Text month = null;
		Text day = null;
		Text hour = null;
		Text minute = null;
		Text second = null;
		year = component.AddEditableItem("年: " + now.Year, delegate(Text title)
		{
			now = now.AddYears(1);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		}	, delegate(Text title)
		{
			now = now.AddYears(-1);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		});
		// DateTime.AddMonths clamps the day to the target month's length, so Jan 31 plus one month
		// gives Feb 28, or Feb 29 in a leap year.
		month = component.AddEditableItem("月: " + now.Month, delegate(Text title)
		{
			now = now.AddMonths(1);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		}, delegate(Text title)
		{
			now = now.AddMonths(-1);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		});
		day = component.AddEditableItem("日: " + now.Day, delegate(Text title)
		{
			now = now.AddDays(1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		}, delegate(Text title)
		{
			now = now.AddDays(-1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		});
		hour = component.AddEditableItem("時: " + now.Hour, delegate(Text title)
		{
			now = now.AddHours(1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		}, delegate(Text title)
		{
			now = now.AddHours(-1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		});
		minute = component.AddEditableItem("分: " + now.Minute, delegate(Text title)
		{
			now = now.AddMinutes(1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		}, delegate(Text title)
		{
			now = now.AddMinutes(-1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		});
		second = component.AddEditableItem("秒: " + now.Second, delegate(Text title)
		{
			now = now.AddSeconds(1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		}, delegate(Text title)
		{
			now = now.AddSeconds(-1.0);
			this.UpdateTime(now, year, month, day, hour, minute, second);
		});
	}

	/// <summary>
	/// Converts the target to Unix time and passes its difference from GetNow to
	/// AddDiffTimeFromServer, which shifts the game clock onto the target. For example, if GetNow
	/// returns T and the target converts to T+60, an offset of 60 is added. The labels are then
	/// refreshed from the shifted clock.
	/// </summary>
	private void UpdateTime(DateTime Now, Text Year, Text Month, Text Day, Text Hour, Text Minute, Text Second)
	{
		GRTimeUtil.AddDiffTimeFromServer(GRTimeUtil.GetUnixTime(Now) - GRTimeUtil.GetNow());
		this.UpdateManualTimeDisplay(Year, Month, Day, Hour, Minute, Second);
	}

	/// <summary>
	/// Reads the clock again instead of using the requested DateTime, so the labels show what
	/// GetNow actually returns after the offset.
	/// </summary>
	private void UpdateManualTimeDisplay(Text Year, Text Month, Text Day, Text Hour, Text Minute, Text Second)
	{
		DateTime dateTime = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());
		Year.text = "年: " + dateTime.Year.ToString();
		Month.text = "月: " + dateTime.Month.ToString();
		Day.text = "日: " + dateTime.Day.ToString();
		Hour.text = "時: " + dateTime.Hour.ToString();
		Minute.text = "分: " + dateTime.Minute.ToString();
		Second.text = "秒: " + dateTime.Second.ToString();
	}

	/// <summary>
	/// Opens a submenu that grants currencies, balls and items through SVC.
	/// </summary>
	private void InitItemDebugList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		component.AddItem("コイン10000枚付与", delegate()
		{
			SVC.Item.AddItem(ItemKey.Coin, 10000, PresentOrigin.Debug);
		});
		component.AddItem("コイン10000000枚付与", delegate()
		{
			SVC.Item.AddItem(ItemKey.Coin, 10000000, PresentOrigin.Debug);
		});
		component.AddItem("キセキセキ銀300個付与", delegate()
		{
			SVC.Item.AddItem(ItemKey.Silver, 300, PresentOrigin.Debug);
		});
		component.AddItem("キセキセキ金300個付与", delegate()
		{
			SVC.Item.AddItem(ItemKey.Gold, 300, PresentOrigin.Debug);
		});
		// Adds 1000 KemoPoint to every ball the player already owns.
		component.AddItem("全ボールけもP1000付与", delegate()
		{
			using (List<PlayerBallEntity>.Enumerator enumerator = GD.M.PlayerBallList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PlayerBallEntity playerBallEntity = enumerator.Current;
					playerBallEntity.KemoPoint += 1000;
				}
			}
		});
		component.AddItem("ボール満タン(完全ランダム)", delegate()
		{
			// Draws one random ball per free slot. For example, a maximum of 50 with 47 owned
			// gives 3 draws; if the player already has the maximum or more, nothing is drawn.
			for (int i = SVC.Party.GetMaxBallCount() - GD.M.PlayerBallList.Count; i > 0; i--)
			{
				SVC.Ball.BallGet(SVC.Gacha.GetLotBall(1));
			}
		});
		component.AddItem("全ボール1体付与", delegate()
		{
			// Visits indices 1 through Count-2 and grants each ball whose ThumbnailImage does not
			// match "Enemy" or "enemy".
			for (int i = 1; i < GD.M.BallList.Count - 1; i++)
			{
				BallEntity ballEntity = GD.M.BallList[i];
				if (!Regex.IsMatch(ballEntity.ThumbnailImage, "Enemy.*") && !Regex.IsMatch(ballEntity.ThumbnailImage, "enemy.*"))
				{
					SVC.Ball.BallGet(ballEntity.BallId);
				}
			}
		});
		component.AddItem("設定完了したボールのみ付与", delegate()
		{
			// Uses the same index range, but grants only BallIds from 100000 to 200000 inclusive,
			// as one-ball rewards through SVC.Reward.Earn.
			for (int i = 1; i < GD.M.BallList.Count - 1; i++)
			{
				BallEntity ballEntity = GD.M.BallList[i];
				if (ballEntity.BallId >= 100000 && ballEntity.BallId <= 200000)
				{
					CommonRewardEntity commonRewardEntity = new CommonRewardEntity();
					commonRewardEntity.Type = ItemKey.Ball;
					commonRewardEntity.Param = ballEntity.BallId;
					commonRewardEntity.Count = 1;
					SVC.Reward.Earn(commonRewardEntity, true, PresentOrigin.Debug, string.Empty);
				}
			}
		});
		component.AddItem("全アイテム100個ずつ付与", delegate()
		{
			// Earns 100 of the ItemKey of each ItemList entry, with Param 0.
			for (int i = 0; i < GD.M.ItemList.Count; i++)
			{
				CommonRewardEntity commonRewardEntity = new CommonRewardEntity();
				commonRewardEntity.Type = GD.M.ItemList[i].ItemKey;
				commonRewardEntity.Param = 0;
				commonRewardEntity.Count = 100;
				SVC.Reward.Earn(commonRewardEntity, true, PresentOrigin.Debug, string.Empty);
			}
		});
	}
	/// <summary>
	/// Opens a submenu for the sound-test stage and for unlocking stages.
	/// </summary>
	private void InitStageDebugList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		component.AddItem("SE確認ステージ", delegate()
		{
			GM.I.Init();
			// Picks the first stage whose AreaId is 10 and loads it into area 10 before changing
			// to the Block scene.
			StageEntity stageEntity = SVC.Stage.GetStageList().FirstOrDefault((StageEntity x) => x.AreaId == 10);
			SVC.Stage.StageTypeValue = StageType.Normal;
			SVC.Block.AreaId = 10;
			SVC.Block.LoadStageEntity(stageEntity);
			GRSceneManagerExt.ChangeScene(SingletonMonoBehaviour<GRSceneManager>.Instance, GRSceneManager.MainScene.Block, false, false, true, false);
			CloseDebugMenu();
		});
		// Sets every area and every stage to New, whatever its current state.
		component.AddItem("ステージ全解放", delegate()
		{
			using (List<PlayerAreaEntity>.Enumerator enumerator = GD.M.PlayerAreaList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PlayerAreaEntity playerAreaEntity = enumerator.Current;
					playerAreaEntity.State = StageState.New;
				}
			}
			using (List<PlayerStageEntity>.Enumerator enumerator2 = GD.M.PlayerStageList.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					PlayerStageEntity playerStageEntity = enumerator2.Current;
					playerStageEntity.State = StageState.New;
				}
			}
		});
		component.AddItem("解放済みのエリア内のステージ全解放", delegate()
		{
			// Collects the PlayerAreaId of every area that is not Lock. Stages are then compared
			// by their AreaId against that list, and only matching stages become New.
			List<int> list = (from playerArea in GD.M.PlayerAreaList
			where playerArea.State != StageState.Lock
			select playerArea.PlayerAreaId).ToList<int>();
			using (List<PlayerStageEntity>.Enumerator enumerator = GD.M.PlayerStageList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PlayerStageEntity playerStageEntity = enumerator.Current;
					if (list.Any((int areaId) => areaId == playerStageEntity.AreaId))
					{
						playerStageEntity.State = StageState.New;
					}
				}
			}
		});
	}

	/// <summary>
	/// Lists one entry per story. Pressing an entry starts that story and closes the menu.
	/// </summary>
	private void InitStoryDebugList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		using (List<StoryEntity>.Enumerator enumerator = GD.M.StoryList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				// info is declared inside the loop, so each delegate captures its own story rather
				// than the last one.
				StoryEntity info = enumerator.Current;
				component.AddItem(info.Title, delegate()
				{
					SVC.Story.StartStory(info.Key, GRSceneManager.MainScene.None);
					this.CloseDebugMenu();
				});
			}
		}
	}

	/// <summary>
	/// Opens a submenu that clears and rebuilds parts of the saved player data.
	/// </summary>
	private void InitDataResetList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		component.AddItem("プレゼントデータリセット", delegate()
		{
			// Clears the present list and saves at once.
			GD.M.PlayerPresentList.Clear();
			GD.M.SavePlayerData();
		});
		component.AddItem("ボールデータリセット", delegate()
		{
			GD.M.PlayerBallList.Clear();
			// Reads the starting ball ids from the comma-separated "init_ball_list" word.
			// int.Parse throws if any entry is not an integer.
			string word = GM.I.GetWord("init_ball_list");
			string[] array = word.Split(new char[]
			{
				','
			});
			// Clears PlayerPartyList, then adds MaxPartyBoxCount new parties, numbered from 1.
			GD.M.PlayerPartyList.Clear();
			foreach (int num in Enumerable.Range(0, GlobalParameter.MaxPartyBoxCount))
			{
				PlayerPartyEntity playerPartyEntity = new PlayerPartyEntity();
				playerPartyEntity.Id = num + 1;
				playerPartyEntity.Title = GM.I.GetWord("party_init_title") + (num + 1);
				GD.M.PlayerPartyList.Add(playerPartyEntity);
			}
			// For each starting id at position num2, grants the ball, clears its IsNew flag, and
			// writes its Id into slot num2 of every party. For example, "101,102" fills slot 0 and
			// slot 1 of each party. The parties must be rebuilt above before this loop indexes
			// them.
			foreach (int num2 in Enumerable.Range(0, array.Length))
			{
				int num3 = int.Parse(array[num2]);
				PlayerBallEntity playerBallEntity = SVC.Ball.BallGet(num3);
				playerBallEntity.IsNew = 0;
				foreach (int index in Enumerable.Range(0, GlobalParameter.MaxPartyBoxCount))
				{
					GD.M.PlayerPartyList[index][num2] = playerBallEntity.Id;
				}
			}
			GD.M.SavePlayerData();
		});
		component.AddItem("アイテムデータリセット", delegate()
		{
			// The list is cleared before InitPlayerItemList fills it again, and the data is saved
			// only after both steps.
			GD.M.PlayerItemList.Clear();
			GM.I.InitPlayerItemList();
			GD.M.SavePlayerData();
		});
	}

	/// <summary>
	/// Opens a submenu of ES2 on/off flags; the first row has no action.
	/// </summary>
	private void InitDebugDisplayList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		Text fpsDisplay = null;
		Text adDisplay = null;
		Text menuDisplay = null;
		component.AddItem("!!!設定後、アプリ再起動必須!!!", null);
		fpsDisplay = component.AddItem("FPS表示: " + this.GetSwitchState("DebugFpsDisplay"), delegate()
		{
			// Flips the stored bool and then rebuilds the row title through GetSwitchState, which
			// reads through EasySaveUtility with a default of false.
			ES2.Save<bool>(!ES2.Load<bool>("DebugFpsDisplay"), "DebugFpsDisplay");
			fpsDisplay.text = "FPS表示: " + this.GetSwitchState("DebugFpsDisplay");
		});
		adDisplay = component.AddItem("広告表示: " + this.GetSwitchState("DebugAdDisplay"), delegate()
		{
			ES2.Save<bool>(!ES2.Load<bool>("DebugAdDisplay"), "DebugAdDisplay");
			adDisplay.text = "広告表示: " + this.GetSwitchState("DebugAdDisplay");
		});
		menuDisplay = component.AddItem("各画面デバッグメニュー表示: " + this.GetSwitchState("DebugMenuDisplay"), delegate()
		{
			ES2.Save<bool>(!ES2.Load<bool>("DebugMenuDisplay"), "DebugMenuDisplay");
			menuDisplay.text = "各画面デバッグメニュー表示: " + this.GetSwitchState("DebugMenuDisplay");
		});
	}

	private void InitParameterDebugList()
	{
		DebugList component = UnityEngine.Object.Instantiate<GameObject>(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList", true), base.transform).GetComponent<DebugList>();
		Text needsShareDisplay = null;
		// The label shows Convert.ToInt32 of !NeedsShare, so it reads 1 when NeedsShare is false.
		// Each press inverts NeedsShare and refreshes the label.
		needsShareDisplay = component.AddItem("シェア無しでホーム効果発動 : " + Convert.ToInt32(!SVC.CStatus.NeedsShare).ToString(), delegate()
		{
			SVC.CStatus.NeedsShare = !SVC.CStatus.NeedsShare;
			needsShareDisplay.text = "シェア無しでホーム効果発動 : " + Convert.ToInt32(!SVC.CStatus.NeedsShare).ToString();
		});
	}

	private void InitResourceVersionDebugList()
	{
	}

	private void InitHideDebugEntryButton()
	{
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
	}

	/// <summary>
	/// Returns "ON" when the stored flag is true and "OFF" otherwise, including when the key is
	/// absent and the default false is used.
	/// </summary>
	private string GetSwitchState(string ES2Key)
	{
		return (!EasySaveUtility.Get(ES2Key, false)) ? "OFF" : "ON";
	}
}
