/*
 * Turns server chat messages into stored chat entries, and sends the player's own chat, GM
 * commands and history requests. OnChatMsg is the single entry point for messages. It serves
 * server pushes, local notices and blocked sends echoed back to the player. It parses each
 * message's annexe with UnParseMsgInfo, then files the entry into one per-type list, one combined
 * feed capped at 200, or a per-partner private conversation, and broadcasts it to the UI. Outgoing
 * text goes through SendChatMsg, which packs the annexe with ParseMsgInfo, applies the advertising
 * mute rules, or hands '@' text to DoGMCode. Init must run first, because it creates every
 * container and registers the handlers. Clear empties the containers and restarts the message id
 * counter.
 */
using UnityEngine;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Text;
using UnityEngine.UI;
using LGame;
using GameFramework;
using BezierSolution;
using Module.Relation;

public class ChatModule : Singleton<ChatModule>
{
	/// <summary>
	/// Message id counter, pre-incremented in OnChatMsg and SetChatInfo, so the first stored
	/// message gets 1 and ids rise until Clear sets it back to 0. ChatModel marks shielded messages
	/// by this id.
	/// </summary>
	private int id = 0;

  public enum SkinType
  {
    Preview,          //预览
    Icon,              //头像
    Frame,            //头像框
    Bubble,           //气泡
  }

  /// <summary>
  /// A new Vector2 is built on every read, so a caller that changes the returned value does not
  /// affect other callers.
  /// </summary>
  public static Vector2 IconScale
  {
      get { return new Vector2(0.4f, 0.4f); }
  }
	/// <summary>
	/// Holds one list per ChatType value, created in Init and again in Clear. A message whose type
	/// has no key here is dropped by OnChatMsg, and OnHisChatList skips it.
	/// </summary>
	private Dictionary<ChatType, List<ChatInfoClass>> _chats;
	/// <summary>
	/// Combined feed of entries whose chat setting is above zero, whatever their list. It is capped
	/// at 2 * Save_World_Chat_Max = 200 by removing index 0. GetChatsByType returns it for World
	/// and for unknown types.
	/// </summary>
	private List<ChatInfoClass> _totalChats;
	// 文本分割
	public const string PARSE_SPLIT = "|龖-";
  /// <summary>
  /// Recruit messages from senders below this level are not stored, and IsTeamRecruit compares the
  /// hero's level with it.
  /// </summary>
  public const int RecruitLv = 30;
	/// <summary>
	/// Cap for each live per-type list in OnChatMsg. Adding the 101st entry removes the oldest one,
	/// at index 0.
	/// </summary>
	public const int Save_World_Chat_Max = 100;
	/// <summary>
	/// Cap used instead of the world cap when OnHisChatList fills per-type lists from history.
	/// </summary>
	public const int Save_Private_Chat_Max = 50;
	/// <summary>
	/// SendChatMsg also uses this count of 10 as the advertising threshold, both for flagged sends
	/// and for clean sends.
	/// </summary>
	public const int Max_Chat_Room_Count = 10;
	/// <summary>
	/// 对方id对应聊天
	/// </summary>
	private Dictionary<string, PrivateChatInfo> _privateInfos;
  /// <summary>
  /// ParseMsgInfo applies these entries as text replacements. AddCacheItemInfo fills the map, and
  /// UpdateCache drops keys that no longer appear in the edit text.
  /// </summary>
  private Dictionary<string, string> _cacheItemInfo; // 本地发送聊天缓存信息 itemName,itemInfo
	/// <summary>
	/// 是否初始化读取聊天数据
	/// </summary>
	private bool _isInitLoadChatData;

	/// <summary>
	/// 聊天文件路径
	/// </summary>
	public static string CHATFILE_PATH {
		get {
			// persistentDataPath is Unity's writable per-device folder, so the chat folder lives
			// outside the read-only install data.
			return Application.persistentDataPath + "/AppChat";
		}
	}
	private bool _isInit;

	private ChatRoomInfoClass _chatRoomInfo;

	private bool _isRoomLeader;

	public override void Dispose()
	{

	}
	/// <summary>
	/// The containers are created before the listeners are added, because OnChatMsg and
	/// OnHisChatList write into them as soon as a message arrives.
	/// </summary>
	public override void Init()
	{
		_chats = new Dictionary<ChatType, List<ChatInfoClass>>();
		_totalChats = new List<ChatInfoClass>();
		_privateInfos = new Dictionary<string, PrivateChatInfo>();
    _cacheItemInfo = new Dictionary<string, string>();
		// One empty list per enum value means TryGetValue in OnChatMsg fails only for numbers
		// outside ChatType.
		foreach (var item in Enum.GetValues(typeof(ChatType))) {
			_chats.Add((ChatType)item, new List<ChatInfoClass>());
		}

    
		// The server routes live chat to OnChatMsg, skin-change replies to OnPlayerIconSkinResult
		// and history pages to OnHisChatList.
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.CHAT_MSG, OnChatMsg);
    MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SET_CHAT_RET, OnPlayerIconSkinResult);
    MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_HIS_CHAT_LIST, OnHisChatList);

		// Chat settings are loaded once, on the first role info event (see OnGetRoleInfo).
		Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO, OnGetRoleInfo);

		//接受本地广播
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ChatViewOnChatMsg, SetIsCanWriteChat);
    MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.RefreshMainBroadcast, SaveAppChatData);
    MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnHeroDie, OnHeroDie);
    MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ReliveAck, OnReliveAck);
		
    GameUtility.CheckDirAndCreateWhenNeeded(CHATFILE_PATH + "/text.txt");
	}
  /// <summary>
  /// The indexer overwrites any value already stored for the key, so the last call for a
  /// placeholder wins.
  /// </summary>
  public void AddCacheItemInfo(string key, string value) {
    _cacheItemInfo[key] = value;
  }

  /// <summary>
  /// Keeps only the entries whose key still appears in txt. For example, with keys "[A]" and "[B]"
  /// and txt "hi [A]", "[B]" is removed. The keys are collected first, because removing from a
  /// Dictionary while enumerating it throws.
  /// </summary>
  public void UpdateCache(string txt) {
    var keys = new List<string>();
    foreach (var kvp in _cacheItemInfo) {
      if (!txt.Contains(kvp.Key)) {
         keys.Add(kvp.Key);
      }
    }
    foreach (string key in keys) {
      _cacheItemInfo.Remove(key);
    }
  }

  //接收到聊天文本
	public void OnChatMsg(IMessage data)
	{
		// Any message that is not a NetCmd.ChatInfo is ignored.
		var chatInfo = data as NetCmd.ChatInfo;
		if (chatInfo == null) {
			return;
		}
		// The combined system+family types file into the Family list and SystemTopAndWorld into
		// World. The switches below still read the raw chatInfo.ChatType, so this remap only picks
		// the list and the stored ChatType.
		var chatType = (ChatType)chatInfo.ChatType;
    if (chatType == ChatType.SystemTopAndFamily || chatType == ChatType.SystemTipAndFamily) {
			chatType = ChatType.Family;
    }
    else if (chatType == ChatType.SystemTopAndWorld) {
			chatType = ChatType.World;
    }
    List<ChatInfoClass> chatList;
		// A type with no list drops the message before any id is spent.
		if (!_chats.TryGetValue(chatType, out chatList)) {
			return;
		}
    // A positive MsgID means the text comes from a PromptDB template filled with ArgList. It
    // replaces ChatMsg before parsing. If the row is missing, the server's text is kept.
    if (chatInfo.MsgID > 0) {
      var config = Singleton<DaoManager>.Instance.Query(DBName.PromptDB, (int)chatInfo.MsgID, true) as PromptMeta;
      if (config != null) {
        chatInfo.ChatMsg = LanguageManager.FormatLangTextWithParams(config.Text, chatInfo.ArgList.ToArray());
      }
    }
    var chatScene = EnumSceneType.Normal;
    // A TipLine message shows a line tip and is still stored below. ChatModel may reject a WarTip
    // message entirely, and it may also set chatScene through the ref argument.
    switch (chatInfo.ChatType) {
      case (int)(EnumNetCmdChatType.EnumChatType_TipLine):
        Singleton<ToolManager>.Instance.ShowLineTip(chatInfo.ChatMsg);
        break;
      case (int)EnumNetCmdChatType.EnumChatType_WarTip:
        if (!Singleton<ChatModel>.Instance.IsShowWarMsg(chatInfo, ref chatScene)) {
          return;
        }
        break;
    }

    var heros = Singleton<HeroModel>.Instance;
		// Messages are dropped until hero data has arrived, because the player id is needed to set
		// IsMine.
		if (heros.heroData == null) {
			//数据未到
			return;
		}
		// UInt64.Parse throws if the hero's player id string is not a non-negative integer.
		var playerId = UInt64.Parse(heros.GetPlayerId());
    var info = new ChatInfoClass();
    info.SceneType = chatScene;
		info.ChatType = (int)chatType;
		info.SendMan = chatInfo.SendMan;
		info.reciveMan = chatInfo.RecieveMan;
		info.SendLevel = chatInfo.SendLevel;
		info.SendTeQuanLevel = chatInfo.SendTeQuanLevel;
		info.IsMine = chatInfo.SendPlayerID == playerId;
    info.IsSystem = chatInfo.ChatType == (int)ChatType.System;
		info.IsDupDirect = chatInfo.DupDirectType == (int)EnumDupHornType.DupHornType_BelowAll;
		info.guildDuty = chatInfo.GuildDuty;
		// The id is taken before the shield, blacklist and parse checks. A message dropped by
		// those checks has still used up a number.
		info.ID = ++id;
		info.SendGuildName = chatInfo.SendGuildName;
		// An empty sender name, or a horn-type message in the Family channel, is shown as a system
		// line and never as the player's own.
		if (string.IsNullOrEmpty(chatInfo.SendMan) || (chatInfo.DupDirectType != (int)EnumDupHornType.DupHornType_None && chatType == ChatType.Family)) {
			info.IsSystem = true; //系统
			info.IsMine = false;
		}
    if (chatType == ChatType.Team && info.reciveMan == "teamSystem") {
      info.IsSystem = true; //系统
      info.IsMine = false;
    }
    //组队
    info.TeamId = 0;
		// A SendTime of zero, as in locally built messages, falls back to the current server time.
		if (chatInfo.SendTime > 0) {
			info.SendTime = (int)chatInfo.SendTime;
		} else {
			info.SendTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
		}
		// The shield mark is stored by id. GetChatsByType hides these entries only when it is
		// called with isFromMain.
		if (Singleton<ChatModel>.Instance.IsShieldChatType(chatType)) {
			Singleton<ChatModel>.Instance.SetShieldMsgId(info.ID);
		}
    // Blacklisted senders are dropped here, after the shield mark, so their id may still be
    // recorded as shielded.
    if (Singleton<FriendModel>.Instance.IsBlack(chatInfo.SendPlayerID.ToString())) {
      return;
    }
    //解析消息
    var parseInfo = UnParseMsgInfo(chatInfo.ChatMsg, chatInfo.ChatAnnexe);
    if (parseInfo == null) {
      return;
    }
    parseInfo.SendPlayerId = chatInfo.SendPlayerID.ToString();
		info.ParseInfo = parseInfo;
		info.IsCopy = false;
    // Horn messages carry the sender name inside the shown text. parseInfo is the same object as
    // info.ParseInfo, so the duplicate check below compares the prefixed text.
    if (chatInfo.DupDirectType == (int)EnumDupHornType.DupHornType_TopBelowAll || chatInfo.DupDirectType == (int)EnumDupHornType.DupHornType_BelowAll) {
      info.ParseInfo.ChatShow = info.SendMan + ":" + info.ParseInfo.ChatShow;
    }

    // IsCopy only flags the entry. It is still stored and broadcast. Only the list for this chat
    // type is searched, comparing the shown text exactly.
    foreach (var msg in chatList) {
			if (parseInfo.ChatShow == msg.ParseInfo.ChatShow) {
				info.IsCopy = true;
				break;
			}
		}
    switch (chatInfo.ChatType) {
			// A private conversation is keyed by the other party's name: the receiver when the
			// player sent it, the sender otherwise.
			case (int)EnumNetCmdChatType.EnumChatType_Private: {
				var targetName = info.SendMan;
				if (info.IsMine) {
					targetName = info.reciveMan;
				} else {
					// An incoming private message from a sender below the configured level is
					// dropped unless the sender is a best friend. A level setting of 0 turns the
					// filter off.
					var level = Singleton<ChatModel>.Instance.GetChatSetting(ChatSetting.Level);
					var isBestFriend = Singleton<FriendModel>.Instance.IsBestFriend(targetName);
					if (level > 0 && info.SendLevel < level && !isBestFriend) {
						return;
					}
				}
				// A new partner starts as Chatting. On later messages, Closing moves back to
				// Chatting, Chatting moves to End, and any other state is left as it is.
				if (!_privateInfos.ContainsKey(targetName)) {
					var privateChatInfo = NewPrivateChat(targetName, info.SendLevel, info.ParseInfo.Job, info.ParseInfo.Sex, info.ParseInfo.IconId, info.ParseInfo.FrameId, PrivateChatState.Chatting, info.ParseInfo.HairId, info.ParseInfo.SendTitleId);
					_privateInfos.Add(targetName, privateChatInfo);
				} else {
					if (_privateInfos[targetName].State == (int)PrivateChatState.Closing) {
						_privateInfos[targetName].State = (int)PrivateChatState.Chatting;
					} else if (_privateInfos[targetName].State == (int)PrivateChatState.Chatting) {
						_privateInfos[targetName].State = (int)PrivateChatState.End;
					}
				}
				var privateChat = _privateInfos[targetName];
				// Private entries go into the conversation and are not added to chatList, though
				// they can still reach _totalChats and the UI broadcast below.
				privateChat.Chats.Add(info);
				Singleton<FriendModel>.Instance.AddRecentlyOrStrangerByChat(info);
				Singleton<FriendModel>.Instance.SetNoRead(targetName, true);
				Singleton<ChatModel>.Instance.SavePrivateChat(info);
				break;
			}
			case (int)EnumNetCmdChatType.EnumChatType_Recruit: {
				// A recruit message below level 30 is not stored in the list, but after the break
				// it still goes to _totalChats and the broadcast.
				if (info.SendLevel >= RecruitLv) {
					chatList.Add(info);
					if (chatList.Count > Save_World_Chat_Max) {
						chatList.RemoveAt(0);
					}
				}
				break;
			}
      // A System message only raises the marquee panel and is not added to chatList.
      case (int)EnumNetCmdChatType.EnumChatType_System: {
        AddHorseRaceLamp((ChatModel.EnumHorseRaceLampType)chatInfo.Presys, chatInfo.ChatMsg);
        break;
      }
      case (int)EnumNetCmdChatType.EnumChatType_BroadcastList: {
        // AddSystemMsg re-enters OnChatMsg with type System, which runs a full pass, marquee
        // included, before this call returns. The next line then raises a second marquee with this
        // message's own Presys value.
        AddSystemMsg(chatInfo.ChatMsg);
        AddHorseRaceLamp((ChatModel.EnumHorseRaceLampType)chatInfo.Presys, chatInfo.ChatMsg);
        break;
      }
			case (int)EnumNetCmdChatType.EnumChatType_BroadcastGuild:
      case (int)EnumNetCmdChatType.EnumChatType_BroadcastGuildGroup: {
        AddHorseRaceLamp((ChatModel.EnumHorseRaceLampType)chatInfo.Presys, chatInfo.ChatMsg);
        chatList.Add(info);
				if (chatList.Count > Save_World_Chat_Max) {
					chatList.RemoveAt(0);
				}
        break;
      }
      // A mentor message is shown only as a line tip and is not stored.
      case (int)EnumNetCmdChatType.EnumChatType_MasterMentor: {
        Singleton<ToolManager>.Instance.ShowLineTip(info.ParseInfo.ChatShow);
        break;
      }
      default: {
				chatList.Add(info);
				if (chatList.Count > Save_World_Chat_Max) {
          chatList.RemoveAt(0);
				}
				break;
			}
		}
		//广播消息数达到上限，清理老消息
		if (Singleton<ChatModel>.Instance.GetChatSetting((ChatSetting)info.ChatType) > 0) {
			_totalChats.Add(info);
			if (_totalChats.Count > (2 * Save_World_Chat_Max)) {
				_totalChats.RemoveAt(0);
			}
		}
		// Every message that gets this far is broadcast, including ones that were not stored in a
		// list.
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChatViewOnChatMsg, info);
    //根据类型显示头上气泡
    switch (chatInfo.ChatType) {
      case (int)EnumNetCmdChatType.EnumChatType_World: {
          var ag = MonoSingleton<CharManager>.Instance.GetAgentByName(info.SendMan, ObjType.Player);
          if (ag != null) {
            var pro = ag.GetComponent<ComPlayer>(true);
            if (pro != null) {
              if (!pro.IsDead()) {
                var comHeadBar = ag.GetComponent<ComHeadBar>(false);
                if (comHeadBar != null) {
                  comHeadBar.ShowTalkMsg(true, info.ParseInfo.ChatShow);
                }
              }
            }
          }
          break;
        }
    }
  }

  /// <summary>
  /// Each call opens ServerNoticeView with a fresh data object. Any queuing of several notices is
  /// left to that panel.
  /// </summary>
  public void AddHorseRaceLamp(ChatModel.EnumHorseRaceLampType type,string text,EnumSceneType sceneType = EnumSceneType.Normal) {
    var param = new ChatModel.HorseRaceLampData();
    param.text = text;
    param.type = type;
    param.sceneType = sceneType;
    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ServerNoticeView, 0, false, param);
  }

  /// <summary>
  /// Builds a local GMMsg message whose annexe is only the separator, so it is parsed as a
  /// non-person line with Presys 1, and then pushes it through the normal receive path.
  /// </summary>
  public void TestHorseRaceLamp() {
    var info = new NetCmd.ChatInfo();
    info.ChatType = (int)ChatType.GMMsg;
    info.SendMan = "测试";
    info.RecieveMan = "ceshi";
    info.SendLevel = 44;
    info.SendTeQuanLevel = 0;
    info.ChatAnnexe = PARSE_SPLIT;
    info.ChatMsg = "只是测试一下跑马灯啊---";
    info.Presys = 1;
    OnChatMsg(info);
  }

  /// <summary>
  /// The annexe is only the separator, so Split gives two fields and UnParseMsgInfo takes the
  /// non-person branch, showing chatMsg unchanged. SendPlayerID stays 0, which GetChatsByType's
  /// filter lets through.
  /// </summary>
  public void AddSystemMsg(string chatMsg) {
    var info = new NetCmd.ChatInfo();
    info.ChatType = (int)ChatType.System;
    info.SendMan = "测试";
    info.RecieveMan = "ceshi";
    info.SendLevel = 44;
    info.SendTeQuanLevel = 0;
    info.ChatAnnexe = PARSE_SPLIT;
    info.ChatMsg = chatMsg;
    OnChatMsg(info);
  }
  /// <summary>
  /// Stores the partner's look as it was in the message that opened the conversation. SendTime is
  /// the current server time, not the message time.
  /// </summary>
  private PrivateChatInfo NewPrivateChat(string targetName, int chatInfoSendLevel, EnumJob parseInfoJob,  EnumSex parseInfoSex, int parseInfoIconId, int parseInfoFrameId, PrivateChatState chatting, int parseInfoHairId, int parseInfoSendTitleId) {
    return new PrivateChatInfo {
      PlayerName = targetName,
      Level = chatInfoSendLevel,
      Job = parseInfoJob,
      Sex = parseInfoSex,
      IconId = parseInfoIconId,
      FrameId = parseInfoFrameId,
      State = (int)chatting,
      HairId = parseInfoHairId,
      SendTitleId = parseInfoSendTitleId,
      SendTime = Singleton<TimeManager>.Instance.ServerTimeSecInt,
      Chats = new List<ChatInfoClass>(),
    };
  }
  public void DoGMCode(string msg)
	{
		if (msg == "") {
			return;
		}
		if (!msg.StartsWith("@")) {
			Singleton<ToolManager>.Instance.ShowLineTip("请勿在GM窗口发送普通消息，以免引发聊天报错");
		} else if (msg.StartsWith("@fps")) {
      //显示FPS
      var paramArr = msg.Split(" ");
      if (paramArr.Length == 2) {
        if (int.Parse(paramArr[1]) > 0) {
          MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GMFPSView, 0, false, null);
        } else {
          MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GMFPSView, false);
        }
      }
    } else if (msg.StartsWith("@openGM")) {
      // Runs only in the editor or in a build where IsMotherPackage is true, and only while
      // developer mode is still off.
      if ((Application.isEditor || GlobalVar.IsMotherPackage()) && !DeveloperMode.isEnable ) {
        DeveloperMode.SetDeveloperMode(true);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GMFPSView, 0, false, null);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GMLogView, 0, false, false);
      }
    } else if (msg.StartsWith("@sendpb")) {
			// Sends an empty message under the given command id, but only if that id parses as an
			// int.
			var paramArr = msg.Split(" ");
			if (paramArr.Length == 2) {
				int cmdId;
				if (int.TryParse(paramArr[1], out cmdId)) {
          Logger.Log("GM SendGSMessage cmdId :" + paramArr[1]);
          MonoSingleton<HallConnector>.Instance.SendGSMessage((ClientCmdDef)cmdId);
        }
			}
		} else if (msg.StartsWith("@teammod")) {
			Singleton<GameModule>.Instance.SendSetAttackMode(AttackMode.Team);
			Singleton<ToolManager>.Instance.ShowLineTip("请求切换为组队模式");
		} else if (msg.StartsWith("@enterchallenger")) {
      Singleton<ChallengerModule>.Instance.SendChallengerFortressEnter();
			Singleton<ToolManager>.Instance.ShowLineTip("请求进入赤色要塞");
		} else if (msg.StartsWith("@openchallenger")) {
			bool isOpen;
			int sec;
			Singleton<ChallengerModel>.Instance.GetTimeSec(out isOpen, out sec);
			if (isOpen) {
				Singleton<ToolManager>.Instance.ShowLineTip("赤色要塞进行中");
			} else {
				// Counts sec - 30 seconds from the Unix epoch and adds 8 hours. The server then
				// gets two commands: one sets its time from those fields, and "@challengeropt"
				// follows. The same ChatInfo object is reused for both sends.
				DateTime dt = new DateTime(1970, 1, 1);
				dt = dt.AddSeconds(sec - 30);
				DateTime dtNew = dt.AddHours(8);
				var info = new NetCmd.ChatInfo();
				info.ChatMsg = string.Format("@changetime {0} {1} {2} {3} {4} {5}", dtNew.Year, dtNew.Month, dtNew.Day, dtNew.Hour, dtNew.Minute, dtNew.Second);
				info.ChatType = (int)ChatType.SpecialTip;
				info.SendMan = "GM";
				MonoSingleton<HallConnector>.Instance.SendGSMessage((ClientCmdDef.CHAT), info);
				info.ChatMsg = "@challengeropt";
				MonoSingleton<HallConnector>.Instance.SendGSMessage((ClientCmdDef.CHAT), info);
				Singleton<ToolManager>.Instance.ShowLineTip("调整时间到下次赤色要塞开启前");
			}
		} else if (msg.StartsWith("@fightGM")) {
      if (Application.isEditor || GlobalVar.IsMotherPackage()) {
        MonoSingleton<AIManager>.Instance.IsGMMod = !MonoSingleton<AIManager>.Instance.IsGMMod;
        Singleton<ToolManager>.Instance.ShowLineTip($"当前战斗Gm模式为{MonoSingleton<AIManager>.Instance.IsGMMod}");
      }
    } else if (msg.StartsWith("@printProto")) {
      var param = msg.Split(" ");
      if (param.Length == 2) {
        // "1" sets isPrintAllProtoLog true and isNoPrintAllProtoLog false, and any other number
        // gives the reverse, so the two flags always end up opposite.
        DeveloperMode.isNoPrintAllProtoLog = !(DeveloperMode.isPrintAllProtoLog = (int.Parse(param[1]) == 1));
      }
    } else if (msg == "@test nomove") {
      ComProtoHandler.GMMove2Jump();
    } else if (msg == "@test noDelayHurt") {
      CharModule.GMNoDelayHurt();
    } else if (msg == "@gmspeed") {
      // Switches the movement rate between 1 and 3, then calls OnSpeedChange so the hero's move
      // component picks up the new rate.
      if (ComMove.GM_Speed_Rate == 1f) {
        ComMove.GM_Speed_Rate = 3f;
      } else {
        ComMove.GM_Speed_Rate = 1f;
      }
      var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
      heroAgent.GetComponent<ComMove>(true).OnSpeedChange(null, 0);
    } else if (msg == "@test pos") {
      Singleton<GlobalModel>.Instance.isTestShowCharPos = true;
      ComMove.isDebug = true;
    } else if (msg.StartsWith("@go2")) {
      var paramArr = msg.Split(" ");
      // Needs "@go2 x z". float.Parse throws on bad input, and the height is sampled from the
      // scene at that point.
      if (paramArr.Length < 3) {
        return;
      }
      var x = float.Parse(paramArr[1]);
      var z = float.Parse(paramArr[2]);
      var y = Singleton<MapManager>.Instance.GetHeightFromScene(new Vector3(x, 0, z), 500, 1000);
			var info = new NetCmd.ChatInfo();
			// Coordinates are scaled by 10000 and truncated to int, so x = 12.5 is sent as 125000.
			// The height is sent the same way, together with the current scene id.
			info.ChatMsg = string.Format("@goto {0} {1} {2} {3}", MonoSingleton<LoadSceneManager>.Instance.sceneId, (int)(x * 10000), (int)(z * 10000), (int)(y * 10000));
			info.ChatType = (int)ChatType.SpecialTip;
			info.SendMan = "GM";
			MonoSingleton<HallConnector>.Instance.SendGSMessage((ClientCmdDef.CHAT), info);
    } else if (msg.StartsWith("@set timeScale ")) {
      float timeScale;
      // Removes the prefix and parses the rest, so "@set timeScale 0.5" sets Time.timeScale to
      // 0.5. Text that does not parse changes nothing.
      if (float.TryParse(msg.Replace("@set timeScale ", ""), out timeScale)) {
        Time.timeScale = timeScale;
      }
    } else if (msg.StartsWith("@debugMiniMap")) {
      MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DebugMainMiniMap);
    } else if (msg.StartsWith("@debugSelTarget")) {
      MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DebugMainTarget);
    } else if (msg.StartsWith("@clearUserGuide")) {
      Singleton<UserGuideModule>.Instance.ClearSaveGuideData();
    } else if (msg.StartsWith("@playUserGuide")) {
      int taskId;
      if (int.TryParse(msg.Replace("@playUserGuide ", ""), out taskId)) {
        Singleton<UserGuideModule>.Instance.DebugGuide(taskId);
      }
    } else if (msg.StartsWith("@showNav")) {
      int index;
      if (int.TryParse(msg.Replace("@showNav ", ""), out index)) {
        // Most cases flip a named scene object's active state if Find locates it. Cases 51 to 57
        // set the main camera's far clip plane. Cases 500 and 501 change the screen resolution.
        switch (index) {
          case 0:
            BuildModel.Clear();
            break;
          case 1:
            BuildModel.Start();
            break;
          case 2:
            GameObject goGrasses = GameObject.Find("Grasses");
            if (goGrasses != null) {
              goGrasses.SetActive(!goGrasses.activeSelf);
            }
            GameObject goGrassContainer_x = GameObject.Find("GrassContainer_x");
            if (goGrassContainer_x != null) {
              goGrassContainer_x.SetActive(!goGrassContainer_x.activeSelf);
            }
            break;
          case 3:
            GameObject goTrees = GameObject.Find("Trees");
            if (goTrees != null) {
              goTrees.SetActive(!goTrees.activeSelf);
            }
            break;
          case 4:
            GameObject goMap_03_2 = GameObject.Find("Map_Waldchen.map_03_2");
            if (goMap_03_2 != null) {
              goMap_03_2.SetActive(!goMap_03_2.activeSelf);
            }
            break;
          case 5:
            GameObject goMap_X_01 = GameObject.Find("Map_Waldchen.map_X_01");
            if (goMap_X_01 != null) {
              goMap_X_01.SetActive(!goMap_X_01.activeSelf);
            }
            break;
          case 6:
            GameObject goSceneObj = GameObject.Find("sceneObj");
            if (goSceneObj != null) {
              goSceneObj.SetActive(!goSceneObj.activeSelf);
            }
            break;
          case 7:
            GameObject goSmallWhite = GameObject.Find("map_Waldchen_03");
            if (goSmallWhite != null) {
              goSmallWhite.SetActive(!goSmallWhite.activeSelf);
            }
            break;
          case 8:
            Singleton<TreeManager>.Instance.useCutTree = !Singleton<TreeManager>.Instance.useCutTree;
            break;
          case 9:
            UnityEngine.Camera.main.allowMSAA = !UnityEngine.Camera.main.allowMSAA;
            break;
          case 10:
            var mapWaldchen = GameObject.Find("Map_Waldchen");
            if (mapWaldchen != null) {
              mapWaldchen.SetActive(!mapWaldchen.activeSelf);
            }
            // Renderers under goCacheRoot are switched off, not toggled, so running the command
            // again does not bring them back.
            var goCacheRoot = GameObject.Find("goCacheRoot");
            if (goCacheRoot) {
              var renders = goCacheRoot.GetComponentsInChildren<Renderer>();
              foreach (var render in renders) {
                render.enabled = false;
              }
            }
            break;
          case 11:
            //水
            var map_Waldchen_water = GameObject.Find("Map_Waldchen_water");
            if (map_Waldchen_water != null) {
              map_Waldchen_water.SetActive(!map_Waldchen_water.activeSelf);
            }
            break;
          case 51:
            UnityEngine.Camera.main.farClipPlane = 50;
            break;
          case 52:
            UnityEngine.Camera.main.farClipPlane = 100;
            break;
          case 53:
            UnityEngine.Camera.main.farClipPlane = 150;
            break;
          case 54:
            UnityEngine.Camera.main.farClipPlane = 200;
            break;
          case 55:
            UnityEngine.Camera.main.farClipPlane = 400;
            break;
          case 56:
            UnityEngine.Camera.main.farClipPlane = 600;
            break;
          case 57:
            UnityEngine.Camera.main.farClipPlane = 800;
            break;
          case 500:
            UnityEngine.Screen.SetResolution(2840, 1800, true);
            break;
          case 501:
            // This keeps the window's aspect with one side fixed to 1920x1080. For a 2400x1080
            // window, aspect 2.22 > 1.78 gives 2400x1080. For 1600x1200, aspect 1.33 gives 1920 x
            // floor(1920/1.33) = 1440.
            var targetaspect = 1920.0f / 1080.0f;//1.7777778f
            var windowaspect = Screen.width / (float)UnityEngine.Screen.height;
            if (windowaspect > targetaspect) {
              Screen.SetResolution((int)Mathf.Floor(1080 * windowaspect), 1080, true);
            } else {
              Screen.SetResolution(1920, (int)Mathf.Floor(1920 / windowaspect), true);
            }
            break;
          case 10501:
            GameObject goOthers = GameObject.Find("Others");
            if (goOthers != null) {
              goOthers.SetActive(!goOthers.activeSelf);
            }
            break;
          case 10502:
            GameObject goMapAll = GameObject.Find("Map01_F05_map_01_X");
            if (goMapAll != null) {
              goMapAll.SetActive(!goMapAll.activeSelf);
            }
            break;
          case 30401:
            var map03_F04_map_X = GameObject.Find("Map03_F04_map_X");
            if (map03_F04_map_X != null) {
              map03_F04_map_X.SetActive(!map03_F04_map_X.activeSelf);
            }
            break;
          case 30402:
            var map03_F04_map_T = GameObject.Find("Map03_F04_map_T");
            if (map03_F04_map_T != null) {
              map03_F04_map_T.SetActive(!map03_F04_map_T.activeSelf);
            }
            break;
          case 20401:
            var Map02_F04_HF_map_X = GameObject.Find("Map02_F04_HF_map_X");
            if (Map02_F04_HF_map_X != null) {
              Map02_F04_HF_map_X.SetActive(!Map02_F04_HF_map_X.activeSelf);
            }
            break;
        }
      }
    } else if (msg.StartsWith("@antialiasing")) {
      //开启、关闭抗锯齿效果
      ScriptableRendererExtension.SwitchAntiAliasing();
    } else if (msg.StartsWith("@isGetItem")) {
      //点击包裹背景获得物品 是否拾取物品
      Singleton<GMModel>.Instance.isGetItemByClick = !Singleton<GMModel>.Instance.isGetItemByClick;
      // The tip that follows reports the new state of the toggle.
      if (Singleton<GMModel>.Instance.isGetItemByClick) {
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ToolManager_6"));
      } else {
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ToolManager_7"));
      }
    } else if (msg.StartsWith("@setPVPGridWidth")) {
      //设置网格宽度
      int width;
      if (int.TryParse(msg.Replace("@setPVPGridWidth ", ""), out width)) {
        Singleton<ScenePVPEditorModel>.Instance.SetGridWidth(width);
      }
    } else if (msg.StartsWith("@setGridRange")) {
      //设置网格显示范围
      int range;
      if (int.TryParse(msg.Replace("@setGridRange ", ""), out range)) {
        Singleton<ScenePVPEditorModel>.Instance.SetGridRange(range);
      }
    } else if (msg.StartsWith("@setChangeMode")) {
      //设置切换方式
      Singleton<ScenePVPEditorModel>.Instance.ChangeMode();
    } else if (msg.StartsWith("@setGridCentre")) {
      //设置网格中心点
      int type;
      // The grid centre is set at the hero's current position, using the current gridRange, and
      // only when a hero agent exists.
      if (int.TryParse(msg.Replace("@setGridCentre ", ""), out type)) {
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null) {
          Singleton<ScenePVPEditorModel>.Instance.SetServerCentrePoint(MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), type, Singleton<ScenePVPEditorModel>.Instance.gridRange, -1);
        }
      }
    }else if (msg.StartsWith("@closeTaskCheck")) {
      //取消功能开放检查
      Singleton<FunOpenManager>.Instance.GMCloseTaskCheck();
    } else if (msg.StartsWith("@PrintAttrOne")) {//@PrintAttrOne 10517 （输出单个属性）
      // Takes the form "@PrintAttrOne propId [objId]". A missing or non-numeric propId becomes 0.
      // With an objId, the entry is logged only if an agent with that id is found. Without one,
      // the hero's own data is used.
      var paramArr = msg.Split(" ");
      uint objId=0;
      int propId = 0;
      CharPropertyData property = null;
      if (paramArr.Length >= 2) {
        int.TryParse(paramArr[1], out propId);
      }
      if (paramArr.Length == 3) {
        uint.TryParse(paramArr[2], out objId);
        var cpr = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objId);
        if (cpr != null) {
          property = cpr.GetComponent<ComProperty>(true).propertyData;
        }
      } else {
        objId = Singleton<HeroModel>.Instance.GetHeroObjId();
        property = Singleton<HeroModel>.Instance.heroData;
      }
      if (property != null) {
        Logger.Log(string.Format("角色属性输出 ID= {0} IntVal = {1} StrVal = {2}", objId, property.GetIntValue((PropCode) propId),property.GetStrValue((PropCode)propId)));
      }
    } else if (msg.StartsWith("@PrintAttr")) {
      // Logs every property's int value, either for the agent whose id is given as the second
      // token or for the hero.
      var paramArr = msg.Split(" ");
      uint objId=0;
      CharPropertyData property=null;
      if (paramArr.Length == 2) {
        uint.TryParse(paramArr[1], out objId);
        var cpr = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objId);
        if (cpr != null) {
          property = cpr.GetComponent<ComProperty>(true).propertyData;
        }
      } else {
            objId = Singleton<HeroModel>.Instance.GetHeroObjId();
            property = Singleton<HeroModel>.Instance.heroData;
      }
      if (property != null) {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine(string.Format("角色属性输出 ID= {0} =========================", objId));
        foreach (var pro in property.GetAllProperty()) {
              sb.AppendLine("PropId = " + pro.Value.propCode + "     intVal = " + pro.Value.intVal);
        }
        Logger.Log(sb.ToString());
      }
    } else if (msg.StartsWith("@makeRange")) {//@makeRange 10501 10502 1
      // Takes the form "@makeRange start end [count]" and sends one "@make i count" server command
      // for each id from start to end inclusive. For example, "10501 10502 1" sends two commands.
      // The range is rejected if end < start, and bad numbers throw.
      var paramArr = msg.Split(" ");
      if (paramArr.Length < 3) {
        return;
      }
      int start = int.Parse(paramArr[1]);
      int end = int.Parse(paramArr[2]);
      int count = paramArr.Length > 3 ? int.Parse(paramArr[3]) : 1;
      if (end < start) {
        return;
      }
      for (int i = start; i <= end; i++) {
        var info = new NetCmd.ChatInfo();
        info.ChatMsg = string.Format("@make {0} {1}", i, count);
        info.ChatType = (int)ChatType.SpecialTip;
        info.SendMan = "GM";
        MonoSingleton<HallConnector>.Instance.SendGSMessage((ClientCmdDef.CHAT), info);
      }
    } else if (msg.StartsWith("@testTaskId")) {
      //gm指令打开任务验证报错
      Singleton<TaskModule>.Instance.testTaskId = true;
    } else if (msg.StartsWith("@hideWatermark")) {
      //隐藏水印
      if (PlayerPrefs.GetInt("HideWatermark", 0) == 0) {
        PlayerPrefs.SetInt("HideWatermark", 1);
        PlayerPrefs.Save();
        Singleton<ToolManager>.Instance.ShowCheck("", "水印已隐藏，需重启游戏后生效", null, null, UIParamTipCheck.CtType.OnlyOk, "", "",
          0, UIParamTipCheck.KeepType.Cancel, "", 0, "", null, null);
      } else {
        PlayerPrefs.SetInt("HideWatermark", 0);
        PlayerPrefs.Save();
        Singleton<ToolManager>.Instance.ShowCheck("", "水印已显示，需重启游戏后生效", null, null, UIParamTipCheck.CtType.OnlyOk, "", "",
          0, UIParamTipCheck.KeepType.Cancel, "", 0, "", null, null);
      }
    } else if (msg.StartsWith("@getAllStrengthenItem")) {
      //所有强化材料
      var itemMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.ItemDB);
			// This first call matches no branch, so it goes to the server as a plain GM command.
			// The loop then requests items 1400 to 1600, each at three times its AddLimit,
			// skipping items whose names contain any of the three listed words.
			Singleton<ChatModule>.Instance.DoGMCode("@make 3 300000000");
			foreach (ItemMeta itemMeta in itemMetas) {
        if (itemMeta.ItemIdx >= 1400 && itemMeta.ItemIdx <= 1600) {
          //无用和废弃的不用处理
          if (!itemMeta.Name.Contains("废弃") && !itemMeta.Name.Contains("无用") && !itemMeta.Name.Contains("自选")) {
            DoGMCode($"@make {itemMeta.ItemIdx} {itemMeta.AddLimit * 3}");
          }
        }
      }
    } else if (msg.StartsWith("@unlockGoldGrid")) {
      Singleton<GoldEquipModel>.Instance.GMUnlockAllGrid();
    } else if (msg.StartsWith("@uishowpanel")) {
        //直接打开界面
        var paramArr = msg.Split(" ");
        if (paramArr.Length == 2) {
            // Finds a public static UIDefine property by the given name using reflection, calls
            // its getter with a null target, and opens the UIPanelType it returns.
            var property = typeof(UIDefine).GetProperty(paramArr[1]);
            if (property == null)
                Logger.LogError("UIShowPanel UIDefine 属性不存在" + paramArr[1]);
            else {
                var getMethod = property.GetGetMethod(true);
                if(getMethod == null)
                    Logger.LogError("ResLoadConfig.isLoadLocalResUI 属性get方法不存在");
                else {
                    var uiPanel = (UIPanelType)getMethod.Invoke(null, null);
                    MonoSingleton<UIMgr>.Instance.ShowPanel(uiPanel, 0, false, null);
                    Logger.Log("GM UIShowPanel uiname :" + paramArr[1]);
                }
            }

        }
    } else if (msg.StartsWith("@bezierstop")) {
      // Pauses the walker that "@bezier" created. The spline objects stay in the scene.
      withSpeed.enabled = false;
    } else if (msg.StartsWith("@bezier")) {
        // On the first use it builds a looping spline through three fixed points and a walker
        // moving at 4.2. Each walker move sends the hero running toward the walker's position.
        // Later calls reuse the same objects and only enable the walker again and log the points.
        if (splineRoot == null) {
          splineRoot = new GameObject("SplineRoot");
          spline = splineRoot.AddComponent<BezierSpline>();
          spline.loop = true;
          var testPointList = new List<Vector3> {
            new Vector3(133, 49, 469),
            new Vector3(133, 49, 453),
            new Vector3(123, 50, 453)
          };
          for (int i = 0; i < testPointList.Count; i++) {
            var testPoint = testPointList[i];
            var setPoint = spline.InsertNewPointAt(i);
            setPoint.position = testPoint;
            Logger.Log(string.Format("set spline testPoint = <{0},{1},{2}>", testPoint.x, testPoint.y, testPoint.z));
            Logger.Log(string.Format("set spline point Refresh Before = <{0},{1},{2}>", setPoint.position.x, setPoint.position.y, setPoint.position.z));
            setPoint.Refresh();
            Logger.Log(string.Format("set spline point Refresh Later = <{0},{1},{2}>", setPoint.position.x, setPoint.position.y, setPoint.position.z));
          }

        }
        if (splinePlayer == null) {
          splinePlayer = new GameObject("splinePlayer");
          withSpeed = splinePlayer.AddComponent<BezierWalkerWithSpeed>();
          withSpeed.travelMode = TravelMode.Loop;
          withSpeed.spline = spline;
          withSpeed.speed = 4.2f;
          withSpeed.onMoveed.AddListener(() => {
            var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            var comMove = heroAgent.GetComponent<ComMove>(false);
            comMove?.SetTargetPos(EnumMoveType.RUN, withSpeed.transform.position);
          });
        }
        withSpeed.enabled = true;
        for (int i = 0; i < spline.Count; i++) {
          var p = spline.endPoints[i].transform.position;
          Logger.Log(string.Format("spline point = <{0},{1},{2}>", p.x, p.y, p.z));
        }
    } else {
      // Posts the season, the season day and the season start time as three local system lines.
      // The command is still forwarded to the server afterwards.
      if (msg.StartsWith("@test openday")) {
        //开服时间
        AddSystemMsg(string.Format("当前赛季：{0}", Singleton<SeasonModel>.Instance.GetCurSeason()));
        AddSystemMsg(string.Format("当前赛季天数：{0}", Singleton<SeasonModel>.Instance.GetCurSeasonDay()));
        var endTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
        AddSystemMsg(string.Format("当前赛季开始时间：{0}({1})", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(endTime), endTime));
      }
      var info = new NetCmd.ChatInfo();
      info.ChatMsg = msg;
      info.ChatType = (int)ChatType.SpecialTip;
      info.SendMan = "GM";
      MonoSingleton<HallConnector>.Instance.SendGSMessage((ClientCmdDef.CHAT), info);
    }
  }
  /// <summary>
  /// 可否发送聊天
  /// </summary>
  /// <returns><c>true</c>, if can send chat was ised, <c>false</c> otherwise.</returns>
  /// <param name="isTip">If set to <c>true</c> is tip.</param>
  /// <param name="chatType">Chat type.</param>
  public bool IsCanSendChat(bool isTip, ChatType chatType)
  {
    var text = "";
    var heroLv = Singleton<HeroModel>.Instance.heroData.GetLevel();
    var totalMoney = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
    if (chatType == ChatType.Family || chatType == ChatType.Private) {
      if (heroLv >= 39 || totalMoney >= 18) {
        return true;
      }
      if (isTip) {
        text = LanguageManager.GetFormat("ChatModule_4", 39, GlobalVar.MONEY_SYMBOL, 18);
        Singleton<ToolManager>.Instance.ShowLineTip(text);
      }
    } else if (chatType == ChatType.Team || chatType == ChatType.Near) {
      if (heroLv >= 33 || totalMoney >= 18) {
        return true;
      }
      if (isTip) {
        text = LanguageManager.GetFormat("ChatModule_4", 33, GlobalVar.MONEY_SYMBOL, 18);
        Singleton<ToolManager>.Instance.ShowLineTip(text);
      }
    } else {
      if (ChatModel.ChatLevel <= heroLv) {
        return true;
      }
      if (isTip) {
        text = string.Format(LanguageManager.Get("ChatModule_2"), ChatModel.ChatLevel.ToString());
        Singleton<ToolManager>.Instance.ShowLineTip(text);
      }
    }
    return false;
  }
  /// <summary>
  /// 发送聊天
  /// </summary>
  /// <param name="chatType">聊天类型.</param>
  /// <param name="editChat">chats.</param>
  /// <param name="fontColor">颜色.</param>
  /// <param name="receiveMan">对方名字.</param>
  public void SendChatMsg(ChatType chatType, string editChat, uint fontColor = 0, string receiveMan = "", bool updateSendTime = false)
  {
    if (string.IsNullOrEmpty(editChat)) {
      return;
    }
    // Text equal to the bare separator is treated as empty and nothing is sent.
    if (editChat == PARSE_SPLIT) {
      return;
    }
    // Any text starting with '@' is run as a GM command and never sent as chat.
    if (editChat[0] == '@') {
      DoGMCode(editChat);
      return;
    }
    var roleInfo = Singleton<HeroModel>.Instance.heroData;
    var netChatInfo = new NetCmd.ChatInfo();
    netChatInfo.ChatType = (int)chatType;
    netChatInfo.ChatMsg = editChat;
    // The annexe is built from the text after cache substitution, while ChatMsg keeps the raw edit
    // text.
    netChatInfo.ChatAnnexe = ParseMsgInfo(editChat, roleInfo);
    netChatInfo.SendMan = roleInfo.GetName();
    netChatInfo.SendPlayerID = UInt64.Parse(roleInfo.GetPlayerId());
    netChatInfo.SendLevel = roleInfo.GetLevel();
    netChatInfo.FontColor = fontColor;
    netChatInfo.RecieveMan = receiveMan ?? "";
    netChatInfo.SendTeQuanLevel = 0;

    // Players whose recharge total is below 68 go through the advertising checks. Each blocked
    // send is only echoed locally through OnChatMsg, where the player's own id marks it IsMine,
    // and is never sent to the server.
    if ((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB) < 68) {
      // -1 marks the first check in this session, so the mute start time stored on the device is
      // loaded once.
      if (_findAdvertisingWordsCount == -1) {
        _findAdvertisingWordsTime = PlayerPrefs.GetInt("AdvertisingWordsTime_v2", 0);
        _findAdvertisingWordsCount = 0;
      }
      // A stored mute lasts 48 * 3600 = 172800 seconds from the recorded server time.
      if (_findAdvertisingWordsTime > 0 && Singleton<TimeManager>.Instance.ServerTimeSecInt < _findAdvertisingWordsTime + 48 * 3600) {
        Logger.LogDebug("设备被禁言48小时");
        OnChatMsg(netChatInfo);
        return;
      }
      // Once 10 sends have been flagged, a new 48-hour mute starts and is saved if 10 or fewer
      // clean sends came in between. Otherwise the flagged count starts over. For example, 10
      // flagged sends with 4 clean ones in between mute the next send.
      if (_findAdvertisingWordsCount >= Max_Chat_Room_Count) {
        if (_findNoAdvertisingWordsCount <= Max_Chat_Room_Count) {
          Logger.LogDebug("设备禁言48小时");
          _findAdvertisingWordsTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
          PlayerPrefs.SetInt("AdvertisingWordsTime_v2", Singleton<TimeManager>.Instance.ServerTimeSecInt);
          PlayerPrefs.Save();
          _findAdvertisingWordsCount = 0;
          OnChatMsg(netChatInfo);
          return;
        }
        _findAdvertisingWordsCount = 0;
      }
      // The sender's own name is checked first. Results 1 or 2 count as flagged, and the first
      // flag in a run sets the clean counter back to 0.
      var result = AdvertisingCheck.FindAdvertisingWords(netChatInfo.SendMan);
      if (result == 1 || result == 2) {
        Logger.LogDebug("检测到广告词");
        if (_findAdvertisingWordsCount == 0) {
          _findNoAdvertisingWordsCount = 0;
        }
        _findAdvertisingWordsCount++;
        OnChatMsg(netChatInfo);
        return;
      }
      // Result 3 blocks the send without counting it as flagged. Any other result counts as a
      // clean send.
      result = AdvertisingCheck.CheckAdvertisingChat(editChat, chatType == ChatType.Private);
      if (result == 1 || result == 2) {
        Logger.LogDebug("检测到广告");
        if (_findAdvertisingWordsCount == 0) {
          _findNoAdvertisingWordsCount = 0;
        }
        _findAdvertisingWordsCount++;
        OnChatMsg(netChatInfo);
        return;
      } else if (result == 3) {
        Logger.LogDebug("检测到广告");
        OnChatMsg(netChatInfo);
        return;
      } else {
        _findNoAdvertisingWordsCount++;
      }
      AdvertisingCheck.UpdateAdvertisingWorlds();
    }
    // Time.time is in seconds since the game started. Family sends always record the guild send
    // time, but the general send time is recorded only when the caller asks for it.
    MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.CHAT, netChatInfo);
    if (updateSendTime) {
      Singleton<ChatModel>.Instance.LastSendTime = Time.time;
    }
    if (chatType == ChatType.Family) {
      Singleton<ChatModel>.Instance.LastGuildSendTime = Time.time;
    }
  }

	/// <summary>
	/// 发送聊天文本
	/// </summary>
	/// <param name="chatMsg">Chat message.</param>
	public void OnChatMsgByClient(ChatType chatType, string chatMsg, string sendMan = "", int sendLevel = 0, string recieveMan = "")
	{
    //仅本地的消息，不需要解析，否则会影响到chatMsg的富文本效果
    NetCmd.ChatInfo info = new NetCmd.ChatInfo();
    // Nothing goes to the server. The message takes the full receive path with SendPlayerID 0, so
    // it is never marked as the player's own unless the hero's player id is also 0.
    info.ChatType = (int)chatType;
    info.ChatMsg = chatMsg;
    info.SendMan = sendMan;
    info.SendLevel = sendLevel;
    info.RecieveMan = recieveMan;
    // With only the separator as annexe, parsing takes the non-person branch, so chatMsg is shown
    // exactly as passed.
    info.ChatAnnexe = PARSE_SPLIT;
    OnChatMsg(info);
	}

	/// <summary>
	/// 返回聊天对应列表
	/// </summary>
	/// <returns>The chats by type.</returns>
	/// <param name="chatType">类型.</param>
	public List<ChatInfoClass> GetChatsByType(int chatType, HashSet<int> fillterTypes, bool isFromMain = false)
	{
		var result = new List<ChatInfoClass>();
		List<ChatInfoClass> chatList;
		// World, or a type with no list, is served from the combined feed. Any other type is
		// served from its own list. The returned list is new, but the entries in it are the stored
		// objects, not copies.
		if (chatType == (int)ChatType.World || !_chats.TryGetValue((ChatType)chatType, out chatList)) {
			if (fillterTypes != null) {
				for (int i = 0; i < _totalChats.Count; i++) {
					var chat = _totalChats[i];
					// SendPlayerId comes from a ulong, so "<= 0" holds only for id 0, as on local
					// and system lines. Those lines always pass the type filter.
					if (ulong.Parse(chat.ParseInfo.SendPlayerId) <= 0 || fillterTypes.Contains(chat.ChatType)) {
						if (isFromMain) {
							//战斗世界聊天，不显示屏蔽类型
							if (!Singleton<ChatModel>.Instance.IsShieldMsgId(chat.ID)) {
								result.Add(chat);
							}
						} else {
							result.Add(chat);
						}
					}
				}
			} else {
				if (isFromMain) {
					//战斗世界聊天，不显示屏蔽类型
					result.AddRange(_totalChats.Where(x => !Singleton<ChatModel>.Instance.IsShieldMsgId(x.ID)));
				} else {
					result.AddRange(_totalChats);
				}
			}
			return result;
		}

		if (fillterTypes != null) {
			for (int i = 0; i < chatList.Count; i++) {
				var chat = chatList[i];
				if (ulong.Parse(chat.ParseInfo.SendPlayerId) <= 0 || fillterTypes.Contains(chat.ChatType)) {
					if (isFromMain) {
						//战斗世界聊天，不显示屏蔽类型
						if (!Singleton<ChatModel>.Instance.IsShieldMsgId(chat.ID)) {
							result.Add(chat);
						}
					} else {
						result.Add(chat);
					}
				}
			}
		} else {
			if (isFromMain) {
				//战斗世界聊天，不显示屏蔽类型
				result.AddRange(chatList.Where(x => !Singleton<ChatModel>.Instance.IsShieldMsgId(x.ID)));
			} else {
				result.AddRange(chatList);
			}
		}

		return result;
	}

	/// <summary>
	/// Counters for SendChatMsg's advertising mute, kept only in memory. Only the mute start time
	/// is saved to the device.
	/// </summary>
	private int _findAdvertisingWordsCount = -1;
	private int _findNoAdvertisingWordsCount;
	private int _findAdvertisingWordsTime;

	#region 事件回调

	/// <summary>
	/// Runs only on the first role info event. Clear does not reset _isInit, so later role info
	/// events do nothing.
	/// </summary>
	private void OnGetRoleInfo(object obj = null)
	{
		if (_isInit) {
			return;
		}
		_isInit = true;
		Singleton<ChatModel>.Instance.InitChatSetting();
	}

  private GameObject splineRoot;
  private GameObject splinePlayer;
  private BezierSpline spline;
  BezierWalkerWithSpeed withSpeed;

  /// <summary>
  /// 解析文本
  /// </summary>
  /// <returns>The message info.</returns>
  /// <param name="chatMsg">Chat message.</param>
  /// <param name="roleInfo">Role info.</param>
  private string ParseMsgInfo(string chatMsg, PlayerPropertyData roleInfo)
	{
    var list = new List<string>();

    //起始顺序不能变
    foreach(var item in _cacheItemInfo) {
      // Replacements run in dictionary order on the growing string, so a value that contains
      // another key can be replaced again.
      chatMsg = chatMsg.Replace(item.Key, item.Value);
    }
    
    var chatSkin = Singleton<ChatModel>.Instance.GetCurChatSkin();
    list.Add(chatMsg);
		list.Add(((int)roleInfo.GetJob(true)).ToString());
    var sex = Singleton<HeroModel>.Instance.GetSex();
    list.Add(((int)sex).ToString());
    list.Add(chatSkin.iconId.ToString());
    list.Add(chatSkin.frameId.ToString());
    list.Add(chatSkin.bubbleId.ToString());
    list.Add(0.ToString());
    list.Add(0.ToString());
    return string.Join(PARSE_SPLIT, list);
	}

	/// <summary>
	/// 解析文本
	/// </summary>
	/// <returns>The message info.</returns>
	/// <param name="chatMsg">Chat message.</param>
	/// <param name="chatAnnexe">附加属性</param>
	public ChatData UnParseMsgInfo(string chatMsg, string chatAnnexe)
	{
		var data = new ChatData();
		// If the shown text itself contains the separator, it splits into extra fields and moves
		// the count.
		var fields = chatAnnexe.Split(new string[] { ChatModule.PARSE_SPLIT }, StringSplitOptions.None);
    // More than 8 fields rejects the message. With 7 or 8 fields it is a player message, and every
    // number must parse and sex must be Boy or Girl, or it is rejected. With 1 to 6 fields it is a
    // plain line showing chatMsg.
    if (fields.Length > 8) {
      return null;
    }
		if (fields.Length == 7 || fields.Length == 8) {
			int job, sex, iconId, frameId, bubbleId, hairId;
			int sendTitleId = 0;
			if (!int.TryParse(fields[1], out job) || !int.TryParse(fields[2], out sex) ||
			    !int.TryParse(fields[3], out iconId) || !int.TryParse(fields[4], out frameId) ||
			    !int.TryParse(fields[5], out bubbleId) || !int.TryParse(fields[6], out hairId) ||
			    (fields.Length == 8 && !int.TryParse(fields[7], out sendTitleId))) {
				//聊天数据有损坏
				return null;
			}
			// For player messages the shown text is field 0 and chatMsg is kept as the editable
			// text. The sender's id is filled in later by the callers.
			data.ChatShow = fields[0];
			data.ChatEdit = chatMsg;
			data.Job = (EnumJob)job;
      data.Sex = (EnumSex)sex;
      data.IconId = iconId;
			data.FrameId = frameId;
			data.BubbleId = bubbleId;
			data.HairId = hairId;
      data.SendTitleId = sendTitleId;
      data.IsPerson = true;
			if (data.Sex != EnumSex.Boy && data.Sex != EnumSex.Girl) {
				//聊天数据有损坏
        return null;
			}
		} else {
			data.ChatShow = chatMsg;
			data.IsPerson = false;
		}
		return data;
	}

	/// <summary>
	/// Besides the lists, this sets _isInitLoadChatData back so history is loaded again, and resets
	/// the id counter to 0. The cache map, the advertising counters and _isInit are left as they
	/// are.
	/// </summary>
	public void Clear()
	{
		_privateInfos.Clear();
		_chats.Clear();
		foreach (var item in Enum.GetValues(typeof(ChatType))) {
			_chats.Add((ChatType)item, new List<ChatInfoClass>());
		}
		_totalChats.Clear();
		_privateInfos.Clear();
		_isInitLoadChatData = false;
		id = 0;
	}

	/// <summary>
	/// 设置能否再次发送消息
	/// </summary>
	/// <param name="obj">Object.</param>
	private void SetIsCanWriteChat(object obj = null)
	{
	}

	/// <summary>
	/// 刷新公告
	/// </summary>
	/// <param name="obj">Object.</param>
	private void SaveAppChatData(object obj = null)
	{
	}
	#endregion
	/// <summary>
	/// 加载本地聊天数据
	/// </summary>
	public void LoadHistoryChatInfo(object obj = null)
	{
		// Runs once per Clear cycle. It requests page 0 of world history, and of guild history
		// when the player has a guild, then rebuilds private conversations from friend and
		// stranger history held by ChatModel.
		if (_isInitLoadChatData) {
			return;
		}
    SendHistoryChatInfoReq((int)ChatType.World, 0, 0);
    if (Singleton<GuildModel>.Instance.HasGuild()) {
      var guildId = Singleton<GuildModel>.Instance.GetGuildId();
      SendHistoryChatInfoReq((int)ChatType.Family, guildId, 0);
    }
		_isInitLoadChatData = true;

    var chats = Singleton<ChatModel>.Instance.GetFriendHisChat();
    LoadChatInfo(chats);
    var strangerlist = Singleton<ChatModel>.Instance.GetStrangerHisChat();
    LoadChatInfo(strangerlist);
  }

  /// <summary>
  /// Uses the same key and state rules as live private messages in OnChatMsg, but does not set
  /// unread flags or save the chat again, since these entries come from saved history.
  /// </summary>
  private void LoadChatInfo(List<ChatInfoClass> chats) {
    foreach (var chat in chats)
    {
      var targetName = chat.SendMan;
      if (chat.IsMine)
      {
        targetName = chat.reciveMan;
      }
      PrivateChatInfo privateChat;
      if (!_privateInfos.ContainsKey(targetName))
      {
        privateChat = NewPrivateChat(targetName, chat.SendLevel, chat.ParseInfo.Job, chat.ParseInfo.Sex, chat.ParseInfo.IconId, chat.ParseInfo.FrameId, PrivateChatState.Chatting, chat.ParseInfo.HairId, chat.ParseInfo.SendTitleId);
        _privateInfos.Add(targetName, privateChat);
      }
      else
      {
        if (_privateInfos[targetName].State == (int)PrivateChatState.Closing)
        {
          _privateInfos[targetName].State = (int)PrivateChatState.Chatting;
        }
        else if (_privateInfos[targetName].State == (int)PrivateChatState.Chatting)
        {
          _privateInfos[targetName].State = (int)PrivateChatState.End;
        }
        privateChat = _privateInfos[targetName];
      }
      privateChat.Chats.Add(chat);
      Singleton<FriendModel>.Instance.AddRecentlyOrStrangerByChat(chat); //添加最近聊天
    }
  }

  /// <summary>
  /// For an unknown name this returns a new empty PrivateChatInfo that is not stored, so changes
  /// made to it are lost.
  /// </summary>
  public PrivateChatInfo GetPrivateChats(string playerName)
	{
		PrivateChatInfo privateInfo;
		if (_privateInfos.TryGetValue(playerName, out privateInfo))
			return privateInfo;
		return new PrivateChatInfo();
	}

	/// <summary>
	/// A name removes one conversation, while null or empty replaces the whole dictionary. In both
	/// cases the same argument goes to ChatModel.ClearHisChat.
	/// </summary>
	public void ClearPrivateInfos(string playerName)
	{
		if (!string.IsNullOrEmpty(playerName)) {
			_privateInfos.Remove(playerName);
		} else {
			_privateInfos = new Dictionary<string, PrivateChatInfo>();
		}
		Singleton<ChatModel>.Instance.ClearHisChat(playerName);
	}
  /// <summary>
  /// 队伍是否可推荐
  /// </summary>
  /// <returns></returns>
  public bool IsTeamRecruit()
  {
      var level = Singleton<HeroModel>.Instance.GetLevel();
      return RecruitLv <= level;
  }

  #region 玩家头像/头像框/气泡框
  /// <summary>
  /// 通知服务器检查皮肤信息 客户端也本地校验 满足条件才设置
  /// </summary>
  /// <param name="iconId"></param>
  /// <param name="frameId"></param>
  /// <param name="bubbleId"></param>
  public void SetPlayerIconSkin(
    int iconId,int frameId,int bubbleId
    )
  {
    // Only sends the request. No local skin state changes here, and the reply is handled by
    // OnPlayerIconSkinResult.
    NetCmd.SetChatInfo senddata = new NetCmd.SetChatInfo();
    senddata.HeadIcon = iconId;
    senddata.FrameIcon = frameId;
    senddata.BubbleId = bubbleId;
    MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SET_CHAT, senddata);
  }

  /// <summary>
  /// 设置皮肤返回
  /// </summary>
  /// <param name="message"></param>
  private void OnPlayerIconSkinResult(IMessage message) {
    var result = message as NetCmd.SetChatInfo;
    // A non-zero result shows the language entry named after the code, for example 3 gives
    // "PlayerIconSkinResult_3". A result of 0 shows nothing.
    if (result.Result != 0) {
      Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"PlayerIconSkinResult_{result.Result}");
    }
  }
  #endregion

  #region  事件响应
  public void OnHeroDie(object obj) {
    OnChatMsgByClient(ChatType.System, LanguageManager.Get("ClientMsg_1"));
  }

  public void OnReliveAck(object obj) {
    if (obj == null) {
      return;
    }
    // obj must be a boxed int, and the text key is "ClientMsg_" plus that number. An id with no
    // text shows nothing.
    int defineId = (int)obj;
    string text = LanguageManager.Get("ClientMsg_" + defineId.ToString());
    if (string.IsNullOrEmpty(text)) {
      return;
    }
    OnChatMsgByClient(ChatType.System, text);
  }
  #endregion

  public void ShowGetItemMsgInChatUI(int itemId,int count, string key = "TipLine_1") {
    ItemMeta config = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId, true) as ItemMeta;
    if (config != null) {
      // The formatted zstring is cast to a normal string inside the using block, so ChatMsg does
      // not depend on the block's temporary strings. As a System type, the line also raises the
      // marquee in OnChatMsg.
      using (zstring.Block()) {
        var text = (zstring)LanguageManager.GetFormat(key, Singleton<UIHelper>.Instance.GetItemColorNameByQuality(config.Name, config.Quality), count);

        var info = new NetCmd.ChatInfo();
        info.ChatType = (int)ChatType.System;
        info.SendMan = "测试";
        info.RecieveMan = "ceshi";
        info.SendLevel = 44;
        info.SendTeQuanLevel = 0;
        info.ChatAnnexe = PARSE_SPLIT;
        info.ChatMsg = (string)text;
        OnChatMsg(info);
      }
    }
  }
  #region 聊天记录
  /// <summary>
  /// History is ignored until hero data exists, because SetChatInfo reads the hero's name.
  /// </summary>
  public void OnHisChatList(IMessage data) {
    var heros = Singleton<HeroModel>.Instance;
    if (heros.heroData == null) {
      return;
    }
    var proto = data as NetCmd.HisChatList;

    ChatInfoClass saveChatInfo = null;
    // Walks from the last index to the first. Entries of unknown type, with a bad annexe or from
    // blacklisted senders are skipped. Per-type lists are capped at 50 here, not 100.
    for (int i = proto.ChatList.Count - 1; i >= 0; i--) {//倒序遍历
      var chatInfo = proto.ChatList[i];
      if (_chats.TryGetValue((ChatType)chatInfo.ChatType, out var chatList)) {
        var info = SetChatInfo(chatInfo);
        if (info != null) {
          if (!Singleton<FriendModel>.Instance.IsBlack(chatInfo.SendPlayerID.ToString())) {
            chatList.Add(info);
            if (Singleton<ChatModel>.Instance.GetChatSetting((ChatSetting)info.ChatType) > 0) {
              _totalChats.Add(info);
              if (_totalChats.Count > (2 * Save_World_Chat_Max)) {
                _totalChats.RemoveAt(0);
              }
            }

            if (chatList.Count > Save_Private_Chat_Max) {
              chatList.RemoveAt(0);
            }
            // Index Count - 1 is the first one visited. Only that entry is broadcast to the UI,
            // and only if it passed every check.
            if (i== proto.ChatList.Count - 1) {
              saveChatInfo = info;
            }
              
          }
        }
      }
    }
    if (saveChatInfo != null) {
      MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChatViewOnChatMsg, saveChatInfo);
    }
  }

  /// <summary>
  /// Builds an entry like OnChatMsg does, but IsMine is set by comparing names, not ids. There is
  /// no type remap, horn prefix, shield mark or duplicate check. The id is still used up when null
  /// is returned for a bad annexe.
  /// </summary>
  public ChatInfoClass SetChatInfo(NetCmd.ChatInfo proto) {
    var info = new ChatInfoClass();
    var selfName = Singleton<HeroModel>.Instance.heroData.GetName();
    info.ChatType = proto.ChatType;
    info.SendMan = proto.SendMan;
    info.reciveMan = proto.RecieveMan;
    info.SendLevel = proto.SendLevel;
    info.SendTeQuanLevel = proto.SendTeQuanLevel;
    info.IsMine = proto.SendMan == selfName;
    info.IsSystem = proto.ChatType == (int)ChatType.System;
    info.guildDuty = proto.GuildDuty;
    info.ID = ++id;
    info.SendGuildName = proto.SendGuildName;
    if (string.IsNullOrEmpty(proto.SendMan) && proto.ChatType == (int)ChatType.Family) {
      info.IsSystem = true; //系统
    }
    //组队
    info.TeamId = 0;
    if (proto.SendTime > 0) {
      info.SendTime = (int)proto.SendTime;
    } else {
      info.SendTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    //解析消息
    var parseInfo = UnParseMsgInfo(proto.ChatMsg, proto.ChatAnnexe);
    if (parseInfo == null) {
      return null;
    }
    parseInfo.SendPlayerId = proto.SendPlayerID.ToString();
    info.ParseInfo = parseInfo;
    info.IsCopy = false;
    return info;
  }

  /// <summary>
  /// World requests use guildId 0, and the page number is passed through unchanged. The reply
  /// arrives in OnHisChatList.
  /// </summary>
  public void SendHistoryChatInfoReq(int chatType, uint guildId, int page) {
    var proto = new NetCmd.HisChatList();
    proto.ChatType = chatType;
    proto.GuildId = guildId;
    proto.Page = page;
    MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_HIS_CHAT_LIST, proto);

  }
  #endregion
}
