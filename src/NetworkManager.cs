/*
 * Wraps the TNet client for lobby and match flow: a scene instance set in Awake, user/channel/team
 * values kept in PlayerPrefs, and methods that connect on demand before creating, finding or
 * joining channels. Most operations go through Connect, which runs their continuation at once when
 * already connected, or after a successful connect. Each join path installs its own
 * TNManager.onJoinChannel before sending its request, so only the most recent caller's handler
 * sees the result. Matchmaking reads the channel data keys ChannelMode, ChannelType, InGame and
 * ChannelTime, the last holding a server tick count as a string. The loading indicator is shown
 * before each request and hidden inside the callbacks.
 */
using System;

using UnityEngine;

using TNet;

/// <summary>
/// 网络管理器
/// </summary>
public class NetworkManager : TNEventReceiver
{
	/// <summary>
	/// 服务器地址
	/// </summary>
	public string Address = "203.0.113.10";

	/// <summary>
	/// Null until Awake runs; if several instances exist, the last one to wake wins.
	/// </summary>
	public static NetworkManager Instance { get; private set; }

	/// <summary>
	/// 频道模式
	/// <para>0：无效，1：初级，2：中级，3：高级</para>
	/// </summary>
	public int ChannelMode
	{
		// The getter always returns Advanced and never reads the stored "ChannelMode" value, so the
		// setter has no effect on later reads within this class.
		get { return (int)EChannelMode.Advanced; }
		set { PlayerPrefs.SetInt("ChannelMode", value); }
	}

	/// <summary>
	/// 用户编号
	/// </summary>
	public int UserID
	{
		// PlayerPrefs.GetInt returns 0 for a missing key. CheckRelogin compares this value with
		// the logged-in account ID.
		get { return PlayerPrefs.GetInt("UserID"); }
		set { PlayerPrefs.SetInt("UserID", value); }
	}

	/// <summary>
	/// 频道编号
	/// </summary>
	public int ChannelID
	{
		// CheckRelogin and Relogin use this to find the channel to return to; this class only
		// reads it.
		get { return PlayerPrefs.GetInt("ChannelID"); }
		set { PlayerPrefs.SetInt("ChannelID", value); }
	}

	/// <summary>
	/// 频道队伍
	/// <para>0：无效 1：A 2：B</para>
	/// </summary>
	public int ChannelTeam
	{
		// Relogin sends this as the "ChannelTeam" player data before rejoining.
		get { return PlayerPrefs.GetInt("ChannelTeam"); }
		set { PlayerPrefs.SetInt("ChannelTeam", value); }
	}

	#region Messaging

	/// <summary>
	/// 执行加载场景命令时进行回调
	/// </summary>
	private static TNEvents.OnLoadLevel mOnLoadLevel;

	/// <summary>
	/// 有人加入频道时进行相应回调
	/// </summary>
	private static TNEvents.OnJoinChannel mOnJoinChannel;

	#endregion

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		#region Messaging
		// The level name is a LevelSetup ID string, as StartGame and JoinRandomChannel write it,
		// so int.Parse turns it straight into the scene to load. A non-numeric name would throw.
		TNManager.onLoadLevel = delegate (int channelID, string levelName)
		{
			// 记录最后加入的频道编号
			TNManager.lastChannelID = channelID;

			// 加载对应编号的场景
			LoadingHelper.LoadScene(int.Parse(levelName));
		};
		#endregion
	}

	#region Functional

	/// <summary>
	/// 连接服务器
	/// </summary>
	/// <param name="callBack">连接成功后响应回调</param>
	public void Connect(Action callBack)
	{
		// Shows the loading indicator only when a real connect is needed; the onConnect handler
		// hides it again.
		if (!TNManager.isConnected)
		{
			GlobalScript.ShowLoadingStart();

			#region Messaging
			// Assigning replaces any earlier handler; only the most recent Connect caller is
			// notified of the outcome.
			TNManager.onConnect = delegate (bool success, string message)
			{
				GlobalScript.ShowLoadingEnd();

				if (success)
				{
					if (callBack != null)
						callBack();
				}
				else
				{
					// 弹出错误窗口
					Window<ErrorWnd>.Open().SetMessage(message);
				}
			};
			#endregion

			// 连接对应地址的服务器
			TNManager.Connect(Address);
		}
		else
		{
			if (callBack != null)
				callBack();
		}
	}

	/// <summary>
	/// 关闭服务器连接
	/// </summary>
	public void Close()
	{
		// 如果自身加入了频道
		if (TNManager.isInChannel)
		{
			// 退出全部频道
			TNManager.LeaveAllChannels();
		}

		// 如果在游戏关卡内
		if (GameLevel.Instance != null)
		{
			// 前往大厅场景，场景加载完毕后进行重连
			LoadingHelper.LoadScene(3000);
		}
		else
		{
			// 如果对应窗口已经打开，则进行关闭(重连时)
			if (Window<OnlineTurbulenceRoomWnd>.Exist)
			{
				Window<OnlineTurbulenceRoomWnd>.Close();
			}

			// 如果对应窗口已经打开，则进行关闭(创建或加入时)
			if (Window<OnlineTeamRoomWnd>.Exist)
			{
				Window<OnlineTeamRoomWnd>.Close();
			}
		}
	}

	/// <summary>
	/// 创建房间
	/// </summary>
	/// <param name="channelType">频道类型</param>
	/// <param name="callBack">成功创建后响应回调</param>
	public void CreateRoom(EChannelType channelType, Action callBack)
	{
		// The join handler is installed before CreateChannel, so the creator's own join result
		// reaches it.
		Connect(delegate ()
		{
			GlobalScript.ShowLoadingStart();

			#region Messaging
			TNManager.onJoinChannel = delegate (int channelID, bool success, string message)
			{
				GlobalScript.ShowLoadingEnd();

				if (success)
				{
					// 记录最后加入的频道编号
					TNManager.lastChannelID = channelID;

					if (callBack != null)
						callBack();
				}
				else
				{
					// 弹出错误窗口
					Window<ErrorWnd>.Open().SetMessage(message);
				}
			};
			#endregion

			switch (channelType)
			{
				case EChannelType.OnlineTurbulenceRoom:
					{
						// 创建频道
						// param：频道名称 频道密码 频道人数上限 场景名称 频道模式 频道类型
						TNManager.CreateChannel(string.Empty, false, 5, string.Empty, ChannelMode, (int)channelType, true);
						break;
					}
				case EChannelType.OnlineTeamRoom:
					{
						// Team rooms take 10 players where turbulence rooms take 5. Any other
						// channel type creates nothing.
						TNManager.CreateChannel(string.Empty, false, 10, string.Empty, ChannelMode, (int)channelType, true);
						break;
					}
			}
		});
	}

	/// <summary>
	/// 开始游戏
	/// </summary>
	/// <param name="channelType">频道类型</param>
	public void StartGame(EChannelType channelType)
	{
		Connect(delegate ()
		{
			// Sets the channel type and the level's player limit, then calls LoadLevel with the
			// level ID; the handler installed in Start turns that into a scene load.
			LevelSetup levelSetup = GetRandomLevel((EChannelMode)ChannelMode, channelType);
			if (levelSetup == null)
				return;

			TNManager.SetChannelData("ChannelType", (int)channelType);
			TNManager.SetPlayerLimit(levelSetup.PlayerCount);
			TNManager.LoadLevel(levelSetup.ID.ToString());
		});
	}

	/// <summary>
	/// 加入房间
	/// </summary>
	/// <param name="id">频道编号</param>
	/// <param name="callBack">成功加入后响应回调(频道类型)</param>
	public void JoinRoom(int id, Action<int> callBack)
	{
		// On success the callback receives the joined channel's "ChannelType" data.
		Connect(delegate ()
		{
			GlobalScript.ShowLoadingStart();

			#region Messaging
			TNManager.onJoinChannel = delegate (int channelID, bool success, string message)
			{
				GlobalScript.ShowLoadingEnd();

				if (success)
				{
					// 记录最后加入的频道编号
					TNManager.lastChannelID = channelID;

					if (callBack != null)
						callBack(TNManager.GetChannelData<int>("ChannelType"));
				}
				else
				{
					// 弹出错误窗口
					Window<ErrorWnd>.Open().SetMessage(message);
				}
			};

			TNManager.GetChannelList(delegate (List<Channel.Info> list)
			{
				foreach (Channel.Info info in list)
				{
					if (info.id == id)
					{
						// A matching channel with no data is skipped, which ends in the "room
						// doesn't exist" message.
						if (info.data == null)
							continue;

						bool inGame = info.data.GetChild<bool>("InGame");
						if (inGame)
						{
							GlobalScript.ShowLoadingEnd();

							// 弹出错误窗口
							Window<MessageWnd>.Open().SetMessage("该房间已开局", EMessageStyle.OK);
							return;
						}

						// 加入指定ID频道
						TNManager.JoinChannel(info.id, info.level, true);

						return;
					}
				}

				// Reached only when no listed channel was joined or rejected as already started.
				GlobalScript.ShowLoadingEnd();

				// 弹出错误窗口
				Window<MessageWnd>.Open().SetMessage("该房间不存在", EMessageStyle.OK);
			});
			#endregion
		});
	}

	/// <summary>
	/// 加入或创建随机频道
	/// </summary>
	/// <param name="eChannelType">频道类型</param>
	public void JoinRandomChannel(EChannelType eChannelType)
	{
		// The level is chosen before connecting. It decides the offline shortcut, and it is used
		// to create a channel when no existing one fits.
		LevelSetup levelSetup = GetRandomLevel((EChannelMode)ChannelMode, eChannelType);
		if (levelSetup == null)
			return;

		// Offline practice levels are loaded locally without touching the server.
		if (levelSetup.Type == (int)ESceneType.OfflinePractice)
		{
			LoadingHelper.LoadScene(levelSetup.ID);
			return;
		}

		Connect(delegate ()
		{
			GlobalScript.ShowLoadingStart();

			#region Messaging
			TNManager.onJoinChannel = delegate (int channelID, bool success, string message)
			{
				GlobalScript.ShowLoadingEnd();

				if (success)
				{
					// 记录最后加入的频道编号
					TNManager.lastChannelID = channelID;
				}
				else
				{
					// 弹出错误窗口
					Window<ErrorWnd>.Open().SetMessage(message);
				}
			};

			TNManager.GetChannelList(delegate (List<Channel.Info> list)
			{
				foreach (Channel.Info info in list)
				{
					// Only channels that already have a level, have room, and match both the
					// current ChannelMode and the requested type are candidates.
					if (info.players >= info.limit)
						continue;

					if (string.IsNullOrEmpty(info.level))
						continue;

					if (info.data == null)
						continue;

					int channelMode = info.data.GetChild<int>("ChannelMode");
					int channelType = info.data.GetChild<int>("ChannelType");
					if (channelMode <= 0 || channelMode != ChannelMode)
						continue;

					if (channelType <= 0 || channelType != (int)eChannelType)
						continue;

					// 时间限制
					if (eChannelType == EChannelType.OnlineTimeLimit)
					{
						int index = 0;
						if (int.TryParse(info.level, out index))
						{
							LevelSetup lvs = Singleton<LevelSetupManager>.Instance.GetItem(index);
							if (lvs == null)
								continue;

							string start = info.data.GetChild<string>("ChannelTime");
							long startTicks = 0;
							if (long.TryParse(start, out startTicks))
							{
								// 剩余时长
								float time = lvs.LimitTime - (float)((TimeHelper.ServerDateTime - startTicks) / TimeSpan.TicksPerSecond);
								// Remaining time is LimitTime minus whole seconds since
								// ChannelTime, since the tick division truncates; with LimitTime
								// 300 and 290 s gone, 10 < 15, so the channel is skipped.
								if (time < 15)
									continue;
							}
						}
					}

					// 加入指定ID频道
					TNManager.JoinChannel(info.id, info.level, true);

					return;
				}

				// 创建频道
				TNManager.CreateChannel(levelSetup.ID.ToString(), false, levelSetup.PlayerCount, string.Empty, ChannelMode, (int)eChannelType, true);
				// Stamps the start time right after creation in ticks, the form the remaining-time
				// checks parse back with long.TryParse.
				TNManager.SetChannelData("ChannelTime", TimeHelper.ServerDateTime.ToString());
			});
			#endregion
		});
	}

	/// <summary>
	/// 加入或创建随机组队频道
	/// </summary>
	/// <param name="callBack"></param>
	public void JoinRandomTeamChannel(Action callBack)
	{
		// Unlike JoinRandomChannel, this only accepts channels with no level yet and not InGame,
		// meaning rooms still gathering players.
		Connect(delegate ()
		{
			GlobalScript.ShowLoadingStart();

			#region Messaging
			TNManager.onJoinChannel = delegate (int channelID, bool success, string message)
			{
				GlobalScript.ShowLoadingEnd();

				if (success)
				{
					// 记录最后加入的频道编号
					TNManager.lastChannelID = channelID;

					if (callBack != null)
						callBack();
				}
				else
				{
					// 弹出错误窗口
					Window<ErrorWnd>.Open().SetMessage(message);
				}
			};

			TNManager.GetChannelList(delegate (List<Channel.Info> list)
			{
				foreach (Channel.Info info in list)
				{
					if (info.players >= info.limit)
						continue;

					if (!string.IsNullOrEmpty(info.level))
						continue;

					if (info.data == null)
						continue;

					bool inGame = info.data.GetChild<bool>("InGame");
					if (inGame)
						continue;

					int channelMode = info.data.GetChild<int>("ChannelMode");
					int channelType = info.data.GetChild<int>("ChannelType");
					if (channelMode <= 0 || channelMode != ChannelMode)
						continue;

					// OnlineTeamRoom is fixed here so matching never depends on a caller-supplied type.
					if (channelType <= 0 || channelType != (int)EChannelType.OnlineTeamRoom)
						continue;

					// 加入指定ID频道
					TNManager.JoinChannel(info.id, info.level, true);

					return;
				}

				// 创建频道
				TNManager.CreateChannel(string.Empty, false, 10, string.Empty, ChannelMode, (int)EChannelType.OnlineTeamRoom, true);
			});
			#endregion
		});
	}

	/// <summary>
	/// 检测中途退出状态
	/// </summary>
	public void CheckRelogin()
	{
		// 检测是否同一玩家
		if (UserID != Singleton<PlayerDataManager>.Instance.Data.Accid)
			return;

		// Runs only when the stored UserID matches the current account; it looks for the stored
		// ChannelID among the listed channels.
		Connect(delegate ()
		{
			GlobalScript.ShowLoadingStart();

			#region Messaging
			TNManager.GetChannelList(delegate (List<Channel.Info> list)
			{
				GlobalScript.ShowLoadingEnd();
				foreach (Channel.Info info in list)
				{
					// A matching channel without data stops the search, while one without a level
					// moves on to the next entry.
					if (info.id == ChannelID)
					{
						// 没有权限，返回
						if (info.data == null)
							return;

						if (string.IsNullOrEmpty(info.level))
							continue;

						int index = 0;
						if (int.TryParse(info.level, out index))
						{
							LevelSetup lvs = Singleton<LevelSetupManager>.Instance.GetItem(index);
							if (lvs == null)
								return;

							string start = info.data.GetChild<string>("ChannelTime");
							long startTicks = 0;
							if (long.TryParse(start, out startTicks))
							{
								// 剩余时长
								float time = lvs.LimitTime - (float)((TimeHelper.ServerDateTime - startTicks) / TimeSpan.TicksPerSecond);
								// Under 15 seconds left means no reconnect prompt, the same
								// threshold JoinRandomChannel uses.
								if (time < 15)
									return;

								// 弹出窗口
								Window<MessageWnd>.Open().SetMessage("您中途退出了游戏，请重新连接!", EMessageStyle.OK);
								// Relogin runs only when the player confirms the prompt.
								Window<MessageWnd>.Instance.ConfirmHandler = delegate ()
								{
									Relogin();
								};

								return;
							}
						}
					}
				}
			});
        #endregion
		});
	}

	/// <summary>
	/// 重连
	/// </summary>
	public void Relogin()
	{
		// If no listed channel matches ChannelID, nothing happens and no loading indicator is
		// shown.
		Connect(delegate ()
		{
			#region Messaging
			TNManager.onJoinChannel = delegate (int channelID, bool success, string message)
			{
				GlobalScript.ShowLoadingEnd();
				
				if (success)
				{
					// 记录最后加入的频道编号
					TNManager.lastChannelID = channelID;
				}
				else
				{
					// 弹出错误窗口
					Window<ErrorWnd>.Open().SetMessage(message);
				}

			};

            TNManager.GetChannelList(delegate (List<Channel.Info> list)
            {
                foreach (Channel.Info info in list)
                {
                    if (info.id == ChannelID)
                    {
						GlobalScript.ShowLoadingStart();

                        // The stored team is set before JoinChannel so it goes out ahead of the
                        // join request.
                        TNManager.SetPlayerData("ChannelTeam", ChannelTeam);
                        TNManager.JoinChannel(info.id, info.level, true);
                        return;
                    }
                }
            });
        #endregion
		});
	}

	/// <summary>
	/// 获取随机场景数据
	/// </summary>
	/// <param name="channelMode">频道模式</param>
	/// <param name="channelType">频道类型</param>
	public LevelSetup GetRandomLevel(EChannelMode channelMode, EChannelType channelType)
	{
		// The random-scene entry is keyed by channel mode, and Random.Range's exclusive upper
		// bound picks a uniform index. Channel types other than the four below give null, so
		// StartGame and JoinRandomChannel then return early.
		RandomScene randomScene = Singleton<RandomSceneManager>.Instance.GetItem((int)channelMode);
		if (randomScene == null)
			return null;

		switch (channelType)
		{
			case EChannelType.OnlineTimeLimit:
				return Singleton<LevelSetupManager>.Instance.GetItem(randomScene.ScenesTimeLimit[UnityEngine.Random.Range(0, randomScene.ScenesTimeLimit.Length)]);
			case EChannelType.OnlineTurbulence:
				return Singleton<LevelSetupManager>.Instance.GetItem(randomScene.ScenesOnlineTurbulence[UnityEngine.Random.Range(0, randomScene.ScenesOnlineTurbulence.Length)]);
			case EChannelType.OfflinePractice:
				return Singleton<LevelSetupManager>.Instance.GetItem(randomScene.ScenesOfflinePractice[UnityEngine.Random.Range(0, randomScene.ScenesOfflinePractice.Length)]);
			case EChannelType.OnlineTeam:
				return Singleton<LevelSetupManager>.Instance.GetItem(randomScene.ScenesTeamRace[UnityEngine.Random.Range(0, randomScene.ScenesTeamRace.Length)]);
			default:
				return null;
		}
	}

	/// <summary>
	/// 资源清理
	/// </summary>
	public void Clear()
	{
		// Resets this player's ready state and team in the player data.
		TNManager.SetPlayerData("Ready", (int)EChannelReady.UnReady);
		TNManager.SetPlayerData("ChannelTeam", (int)EChannelTeam.None);
	}
	#endregion
}
