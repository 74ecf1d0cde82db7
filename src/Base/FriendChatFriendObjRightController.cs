/*
 * Drives the right-hand chat pane for one selected contact. It shows a header with the contact's
 * name, level and icon, and the message history as received bubbles on the left and sent bubbles
 * on the right. It also holds a text input with an emoji picker and buttons whose actions depend
 * on whether the contact is a friend. BaseInit must run first, since the constructor sets nothing;
 * RefreshChatInfo(FriendData) then selects a contact, resets the two bubble pools and lays out
 * stored history. A send is a socket request, and its reply stores the message and adds the
 * bubble.
 */
using Data;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Base
{
public class FriendChatFriendObjRightController
{
/// <summary>
/// Vertical gap between stacked bubbles, added to the 92-unit base height in each bubble's step.
/// </summary>
public const int DIALOG_ITEM_SPACE = 6;
private LSharpBehavior mBehavior;
private FriendChatFriendObjController parent;
private GameObject hasContacts;
private GameObject noContacts;
private BoxCollider inputBox;
private BoxCollider imageBox;
private BoxCollider sendBox;
private UIInput inputField;
private GameObject imageBtn;
private GameObject sendBtn;
private UILabel sendBtnLabel;
private KnapsackIconView rightTopIcon;
private UILabel rightTopLevelLabel;
private UILabel rightTopName;
private GameObject viewDetailBtn;
private UILabel viewDetailLabel;
private GameObject secondBtn;
private UILabel secondLabel;
private GameObject thirdBtn;
private UILabel thirdLabel;
private GameObject leftPreItem;
private GameObject rightPreItem;
private UIScrollView scroller;
private GameObject rightPos;
private GameObject leftPos;
private GameObject mPhizItem;
private GameObject mPhizParent;
private GameObject mPhizSite;
private UIScrollView mPhizScrollView;
private UILabel noContactsTip;
/// <summary>
/// Pooled bubble controllers: entries below leftIndex/rightIndex are shown, and the rest stay
/// allocated but hidden so later refreshes reuse them instead of creating new objects.
/// </summary>
private List<FriendChatFriendDialogController> leftList = new List<FriendChatFriendDialogController>();
private List<FriendChatFriendDialogController> rightList = new List<FriendChatFriendDialogController>();
private FriendData mData;
/// <summary>
/// Count of pool entries currently shown, which is also the index of the next entry
/// GetOrCreateLeftItem/GetOrCreateRightItem hands out.
/// </summary>
private int leftIndex;
private int rightIndex;
/// <summary>
/// Layout cursor for history bubbles, holding the base y for the next bubble; InitProp resets it to
/// 0.
/// </summary>
private int currentInputPosY;
/// <summary>
/// Captured at send time so SendSuccess applies the reply to the contact the message went to, even
/// if another contact is selected before the reply arrives.
/// </summary>
private ChatInfo tempChatInfo;
private string gpIdCache = string.Empty;
private FriendData dataCache;
/// <summary>
/// Stores nothing, so every field stays null until BaseInit runs.
/// </summary>
public FriendChatFriendObjRightController(LSharpBehavior behavior)
{
}
/// <summary>
/// Looks up every widget by name on the behavior; Init then binds clicks, sets the localized static
/// text and starts in the empty no-contact state.
/// </summary>
public void BaseInit(LSharpBehavior behavior, FriendChatFriendObjController parentCtrl)
{
mBehavior = behavior;
parent = parentCtrl;
hasContacts = mBehavior.GetCtrl("hasContacts");
noContacts = mBehavior.GetCtrl("noContacts");
inputBox = mBehavior.GetCtrl("inputArea").GetComponent<BoxCollider>();
imageBox = mBehavior.GetCtrl("imageBtn").GetComponent<BoxCollider>();
sendBox = mBehavior.GetCtrl("sendBtn").GetComponent<BoxCollider>();
inputField = mBehavior.GetCtrl("inputArea").GetComponent<UIInput>();
imageBtn = mBehavior.GetCtrl("imageBtn");
sendBtn = mBehavior.GetCtrl("sendBtn");
sendBtnLabel = mBehavior.GetLabel("sendBtnLabel");
rightTopIcon = mBehavior.GetCtrl("rightTopIcon").GetComponent<KnapsackIconView>();
rightTopLevelLabel = mBehavior.GetLabel("rightTopLevelLabel");
rightTopName = mBehavior.GetLabel("rightTopName");
viewDetailBtn = mBehavior.GetCtrl("viewDetailBtn");
viewDetailLabel = mBehavior.GetLabel("viewDetailBtnLabel");
secondBtn = mBehavior.GetCtrl("secondBtn");
secondLabel = mBehavior.GetLabel("secondBtnLabel");
thirdBtn = mBehavior.GetCtrl("thirdBtn");
thirdLabel = mBehavior.GetLabel("thirdBtnLabel");
leftPreItem = mBehavior.GetCtrl("leftDialogItem");
rightPreItem = mBehavior.GetCtrl("rightDialogItem");
scroller = mBehavior.GetCtrl("draggablePanel").GetComponent<UIScrollView>();
rightPos = mBehavior.GetCtrl("rightPos");
leftPos = mBehavior.GetCtrl("leftPos");
mPhizItem = mBehavior.GetCtrl("phiz_icon");
mPhizParent = mBehavior.GetCtrl("phiz_grid");
mPhizSite = mBehavior.GetCtrl("phiz_site");
mPhizScrollView = mBehavior.GetCtrl("phiz_scroll_view").GetComponent<UIScrollView>();
noContactsTip = mBehavior.GetLabel("noContactsLabel");
Init();
}
/// <summary>
/// Builds the emoji grid once, guarded by the grid having no children. It adds one clone of the
/// template per atlas sprite except "al", each named "#sprite#" so a click appends that token to
/// the input, then hides the template. The scroll position is reset on every call.
/// </summary>
private void InitPhiz()
{
if (mPhizParent.transform.childCount == 0)
{
UIAtlas atlas = mPhizItem.GetComponent<UISprite>().atlas;
List<string> names = atlas.GetListOfSprites();
foreach (var name in names)
{
if (name == "al") continue;
GameObject go = NGUITools.AddChild(mPhizParent, mPhizItem);
go.name = string.Format("#{0}#", name);
go.GetComponent<UISprite>().spriteName = name;
UIEventListener.Get(go).onClick = (AddPhiz);
}
mPhizItem.SetActive(false);
mPhizParent.GetComponent<UIGrid>().repositionNow = true;
}
mPhizScrollView.ResetPosition();
}
/// <summary>
/// Shared by the image button and the close zone, so each click toggles the picker open or closed.
/// </summary>
private void OnOpenPhiz(GameObject go)
{
mPhizSite.SetActive(!mPhizSite.activeSelf);
InitPhiz();
}
private void AddPhiz(GameObject go)
{
inputField.value += go.name;
}
/// <summary>
/// Relabels the second and third buttons after friendship may have changed, for example after a
/// friend is deleted; it does nothing while no contact is selected.
/// </summary>
public void RefreshChatInfo()
{
if (mData == null)
{
return;
}
if (parent.IsFriend(mData.gpId))
{
secondLabel.text = LanguageManager.GetInstance().GetText("ToZoneBtnLab");
thirdLabel.text = LanguageManager.GetInstance().GetText("friend_delete_btn_label");
}
else
{
secondLabel.text = LanguageManager.GetInstance().GetText("add_friend");
thirdLabel.text = LanguageManager.GetInstance().GetText("delete_chat_contacts");
}
}
/// 刷新单个聊天对象的数据
public void RefreshChatInfo(FriendData newData)
{
//取消事件绑定
if (mData != null)
{
// Unsubscribes from the previously selected contact first; otherwise that contact's later changes
// would keep rewriting this pane's header and bubbles.
mData.refreshCallback -= RefreshFriendData;
}
// newData must not be null, because it is subscribed to and read immediately.
mData = newData;
//绑定信息刷新事件
mData.refreshCallback += RefreshFriendData;
//刷新信息标题
rightTopName.text = mData.name;
rightTopLevelLabel.text = mData.level.ToString();
rightTopIcon.Refresh(mData.icon);
//好友判定逻辑
if (parent.IsFriend(mData.gpId))
{
secondLabel.text = LanguageManager.GetInstance().GetText("ToZoneBtnLab");
thirdLabel.text = LanguageManager.GetInstance().GetText("friend_delete_btn_label");
}
else
{
secondLabel.text = LanguageManager.GetInstance().GetText("add_friend");
thirdLabel.text = LanguageManager.GetInstance().GetText("delete_chat_contacts");
}
//初始化控件相关属性
InitProp();
//初始化面板状态
SetPanelState(true);
//刷新聊天记录
List<JsonValue> datass = FriendChatDataManager.GetInstance().GetDialog(mData.gpId);
// The "isSend" flag of each history entry picks the side: true places it on the right with the
// player's own name and icon, false on the left with the contact's. SetAPosForDialog places each
// successive entry above the previous one. A null result leaves the pane with no bubbles.
if (datass != null)
{
foreach (var dialogJson in datass)
{
if (dialogJson.Get("isSend").GetBoolean())
{
FriendChatFriendDialogController ctrl = GetOrCreateRightItem(dialogJson);
SetAPosForDialog(ctrl);
}
else
{
FriendChatFriendDialogController ctrl = GetOrCreateLeftItem(dialogJson);
SetAPosForDialog(ctrl);
}
}
}
// InitProp zeroed the pool indices, so bubbles left over from a previous contact beyond the new
// counts are hidden next rather than destroyed.
scroller.ResetPosition();
//闲置控件都禁用
DisableUselessObj();
}
//获取当前已选中的聊天对象Id
public string GetCurrentGpId()
{
// Returns null until a contact has been selected.
if (mData == null)
{
return null;
}
return mData.gpId;
}
/// 添加一条新消息(一条单对象聊天消息)
public void AddNewMessage(JsonValue msgJson)
{
// Places the new bubble at the bottom and pushes every other shown bubble up by its full step,
// unlike history layout, which grows upward from y 0.
FriendChatFriendDialogController ctrl;
bool isSend = msgJson.Get("isSend").GetBoolean();
if (isSend)
{
ctrl = GetOrCreateRightItem(msgJson);
}
else
{
ctrl = GetOrCreateLeftItem(msgJson);
}
// Only the height above 92 shifts a bubble; for example, height 120 gives offset 28, so the bubble
// sits at y 28 and the others move up by 28 + 6 + 92 = 126.
int offset = ctrl.height - 92;
if (offset < 0)
{
offset = 0;
}
//设置item的位置
Vector3 pos = ctrl.transform.localPosition;
pos.y = offset;
ctrl.transform.localPosition = pos;
offset = offset + DIALOG_ITEM_SPACE + 92;
//所有item上移一个item的高度
AllDialogItemMoveUp(offset, isSend);
scroller.ResetPosition();
}
/// 消息框滚动区域的所有子物体上移一定的距离
private void AllDialogItemMoveUp(int offset, bool isSend)
{
Vector3 posOffset = new Vector3(0, offset, 0);
// The new bubble was just taken from its pool, so it is the last in-use entry on its side, and
// that side moves one fewer item. For example, a send with rightIndex 4 moves right items 0 to 2
// and every shown left item.
int leftMoveNum = isSend ? leftIndex : (leftIndex - 1);
int rightMoveNum = isSend ? (rightIndex - 1) : rightIndex;
for (var i = 0; i < leftMoveNum; i++)
{
leftList[i].transform.localPosition += posOffset;
}
for (var i = 0; i < rightMoveNum; i++)
{
rightList[i].transform.localPosition += posOffset;
}
}
/// 禁用闲置的控件
private void DisableUselessObj()
{
// Entries from the index onward were not handed out in this refresh, so they are hidden but kept
// for reuse.
for (var i = leftIndex; i < leftList.Count; i++)
{
leftList[i].SetActive(false);
}
for (var i = rightIndex; i < rightList.Count; i++)
{
rightList[i].SetActive(false);
}
}
/// 为聊天条目设置合适的位置
private void SetAPosForDialog(FriendChatFriendDialogController ctrl)
{
// Example from cursor 0 with heights 92 then 130: the first bubble sits at y 0 and the cursor
// becomes 98; the second gets offset 38, sits at y 136, and the cursor becomes 234.
int offset = ctrl.height - 92;
if (offset < 0)
{
offset = 0;
}
//设置item的位置
Vector3 pos = ctrl.transform.localPosition;
pos.y = currentInputPosY + offset;
ctrl.transform.localPosition = pos;
currentInputPosY += offset + DIALOG_ITEM_SPACE + 92;
}
/// 获取一个右侧聊天条目
private FriendChatFriendDialogController GetOrCreateRightItem(JsonValue dialogJson)
{
// Reuses the next pooled bubble when one exists, else clones the right template under rightPos and
// appends it; either way rightIndex advances by one. Sent bubbles show the player's own icon and
// name.
if (rightIndex < rightList.Count)
{
FriendChatFriendDialogController ctrl = rightList[rightIndex++];
ctrl.RefreshData(PlayerInfo.GetInstance().GetIcon(), PlayerInfo.GetInstance().GetName(), dialogJson);
ctrl.SetActive(true);
return ctrl;
}
else
{
rightIndex++;
FriendChatFriendDialogController ctrl = FriendChatFriendDialogController.Create(rightPreItem, rightPos, PlayerInfo.GetInstance().GetIcon(), PlayerInfo.GetInstance().GetName(), dialogJson, this);
rightList.Add(ctrl);
return ctrl;
}
}
/// <summary>
/// Uses the same pooling as the right side, but received bubbles show the selected contact's icon
/// and name, so mData must be set.
/// </summary>
private FriendChatFriendDialogController GetOrCreateLeftItem(JsonValue dialogJson)
{
if (leftIndex < leftList.Count)
{
FriendChatFriendDialogController ctrl = leftList[leftIndex++];
ctrl.RefreshData(mData.icon, mData.name, dialogJson);
ctrl.SetActive(true);
return ctrl;
}
else
{
leftIndex++;
FriendChatFriendDialogController ctrl = FriendChatFriendDialogController.Create(leftPreItem, leftPos, mData.icon, mData.name, dialogJson, this);
leftList.Add(ctrl);
return ctrl;
}
}
/// 初始化各类杂项属性
private void InitProp()
{
// Called at the start of each contact switch so pooled bubbles are reassigned from index 0 and
// layout restarts at y 0.
leftIndex = 0;
rightIndex = 0;
currentInputPosY = 0;
}
/// <summary>
/// state is a bit set, and each flag present updates its part. Name and icon changes also reach
/// every shown left bubble, since only those show the contact; level appears only in the header.
/// </summary>
private void RefreshFriendData(int state)
{
if ((state & FriendData.CHANGE_NAME) != 0)
{
rightTopName.text = mData.name;
RefreshAllLeftItemName(mData.name);
}
if ((state & FriendData.CHANGE_ICON) != 0)
{
rightTopIcon.Refresh(mData.icon);
RefreshAllLeftItemIcon(mData.icon);
}
if ((state & FriendData.CHANGE_LEVEL) != 0)
{
rightTopLevelLabel.text = mData.level.ToString();
}
}
private void RefreshAllLeftItemName(string name)
{
for (var i = 0; i < leftIndex; i++)
{
leftList[i].RefreshName(name);
}
}
private void RefreshAllLeftItemIcon(int icon)
{
for (var i = 0; i < leftIndex; i++)
{
leftList[i].RefreshIcon(icon);
}
}
private void Init()
{
BindEvent();
InitStaticPart();
SetPanelState(false);
}
private void BindEvent()
{
// fightBtn and CloseImgZone are looked up here rather than kept in fields.
UIEventListener.Get(sendBtn).onClick = OnMessageSend;
UIEventListener.Get(viewDetailBtn).onClick = OnViewDetail;
UIEventListener.Get(secondBtn).onClick = OnSecondFunc;
UIEventListener.Get(thirdBtn).onClick = OnThirdFunc;
UIEventListener.Get(imageBtn).onClick = OnOpenPhiz;
UIEventListener.Get(mBehavior.GetCtrl("CloseImgZone")).onClick = OnOpenPhiz;
UIEventListener.Get(mBehavior.GetCtrl("fightBtn")).onClick = delegate(GameObject go) { ToFightWithFriend(); };
}
/// <summary>
/// For a friend this opens that player's zone panel; otherwise it opens the add-friend panel with
/// the success and failure handlers below.
/// </summary>
public void OnSecondFunc(GameObject noUse)
{
if (parent.IsFriend(mData.gpId))
{
MainZonePanelCtr.Create(mData.gpId);
}
else
{
FriendAddPanelController.Create(OnAddFriendSuccess, OnAddFriendFail, mData.gpId);
//发送添加好友请求
}
}
/// <summary>
/// A friend is deleted only after confirmation, through DeleteFriend. A non-friend is removed from
/// recent contacts, the contact list is rebuilt and the pane returns to the empty state.
/// </summary>
public void OnThirdFunc(GameObject noUse)
{
if (parent.IsFriend(mData.gpId))
{
ConfirmDlg.CreateConfirm(DeleteFriend, null, LanguageManager.GetInstance().GetText("whether_remove_friend"));
}
else
{
FriendChatDataManager.GetInstance().RemoveARecentContact(mData.gpId);
parent.leftPart.InitDynamicPart(TAG.Friend_Contacts);
SetPanelState(false);
}
}
private void DeleteFriend(GameObject g)
{
// Request 22006 carries the player's own gpId and the contact's id, and the reply goes to
// OnGetDeleteFriendMsg.
SocketNetCommand msg = new SocketNetCommand(22006, OnGetDeleteFriendMsg);
msg.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
msg.AddField("id", mData.gpId);
SocketManager.GetInstance().Send(msg);
}
private void OnGetDeleteFriendMsg(JsonValue json)
{
// int.Parse throws if gpId is not a decimal integer. After the friend is removed locally, the
// parameterless RefreshChatInfo relabels the buttons for a non-friend.
FriendManager.GetInstance().DeleteFriendByUid(int.Parse(mData.gpId));
parent.RemoveFriend(mData);
RefreshChatInfo();
}
private void OnAddFriendSuccess(JsonValue json)
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.tip_friend_send_add_request.ToString()));
}
private void OnAddFriendFail(JsonValue json)
{
// Each listed status code shows its own localized tip, and unlisted codes show nothing. Code 2012
// also asks the parent to refresh its friend data, and 2017 to 2020 use keys built as
// "chat_error_" plus the code.
int sc = json.Get("sc").GetInt();
if (sc == 2000)
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.has_been_friend.ToString()));
}
if (sc == 2004)
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.tip_friend_fail_add_count_to_max.ToString()));
}
if (sc == 2001)
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.has_send_friend_request.ToString()));
}
if (sc == 2009)
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageFriendKey.can_not_ddd_self.ToString()));
}
if (sc == 2012)
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("has_friend_request_toBe_processed"));
parent.RefreshFriendData(0f);
}
if (sc == 2018 || sc == 2019 || sc == 2020 || sc == 2017) //聊天回路错误处理
{
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("chat_error_" + sc));
}
}
private void OnViewDetail(GameObject noUse)
{
// isFriend is recomputed from the parent's friend check rather than taken from the contact data.
FriendInfo tempInfo = mData.ToFriendInfo();
tempInfo.isFriend = parent.IsFriend(mData.gpId);
FriendInfoPanelController.Create(tempInfo, null, this);
}
private void OnMessageSend(GameObject noUse)
{
// An empty input sends nothing.
if (inputField.value == string.Empty)
{
return;
}
//先在本地记录
ChatInfo tempChatInfo = new ChatInfo();
tempChatInfo.SetTime(GameManager.GetInstance().GetCurrentTime());
tempChatInfo.SetChatType(ChatType.PrivateChat);
tempChatInfo.SetFromName(PlayerInfo.GetInstance().GetName());
tempChatInfo.SetFromGpId(PlayerInfo.GetInstance().GetGpId());
tempChatInfo.SetFromIcon(PlayerInfo.GetInstance().GetIcon());
tempChatInfo.SetContent(inputField.value);
tempChatInfo.SetToName(mData.name);
tempChatInfo.SetToGpId(mData.gpId);
// The contact id and data are cached so the reply is filed under this contact even if the
// selection changes before it arrives.
gpIdCache = mData.gpId;
dataCache = mData;
this.tempChatInfo = tempChatInfo;
// Request 23201 carries the player's gpId and the serialized chat. The input is cleared only in
// SendSuccess, so a failed send keeps the typed text.
SocketNetCommand jsonMsg = new SocketNetCommand(23201, SendSuccess, SendFailed);
jsonMsg.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
jsonMsg.AddField("chat", tempChatInfo.ToJson());
SocketManager.GetInstance().Send(jsonMsg);
}
private void SendSuccess(JsonValue jsonData)
{
inputField.value = string.Empty;
// Builds an entry with the same "isSend", "time" and "txt" keys that history entries are read by,
// so RefreshChatInfo can later draw it the same way.
JsonValue json = new JsonValue();
json.Add("isSend", true);
json.Add("time", tempChatInfo.GetTime());
json.Add("txt", tempChatInfo.GetContent());
bool isNewContact = false;
// Records the chat's contact as current before the contact list may be rebuilt, so the rebuilt
// list can use it, unless another contact was chosen meanwhile.
if (mData != null && mData.gpId == gpIdCache) parent.leftPart.currentGpid = gpIdCache;
// Stores the message under the cached contact; a true isNewContact means the contact was not
// listed yet, so the list is rebuilt.
FriendChatDataManager.GetInstance().SendOrReceiveMessage(gpIdCache, json, dataCache, out isNewContact);
BJDebug.LogCG("================================== " + isNewContact);
if (isNewContact)
{
//找不到这个联系人对象,需要刷新一次联系人列表
parent.leftPart.InitDynamicPart(TAG.Friend_Contacts);
}
// The bubble is added only while the sending contact is still shown; otherwise the message is only
// stored and appears the next time that contact is selected.
if (mData != null && mData.gpId == gpIdCache)
{
AddNewMessage(json);
}
}
private void SendFailed(JsonValue jsonData)
{
// The tip key is "chat_error_" followed by the reply's "sc" value.
BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("chat_error_" + jsonData.Get("sc").GetString()));
}
private void SetPanelState(bool newState)
{
// The false state shows the placeholder and disables the input, emoji and send colliders so they
// ignore clicks.
hasContacts.SetActive(newState);
noContacts.SetActive(!newState);
inputBox.enabled = newState;
imageBox.enabled = newState;
sendBox.enabled = newState;
}
/// 设置界面上的静态文本内容(多语言版本)
private void InitStaticPart()
{
sendBtnLabel.text = LanguageManager.GetInstance().GetText("dialog_button_send_msg");
viewDetailLabel.text = LanguageManager.GetInstance().GetText("guild_view");
noContactsTip.text = LanguageManager.GetInstance().GetText("please_choose_a_contact");
mBehavior.GetLabel("fightBtnLabel").text = LanguageManager.GetInstance().GetText("friend_battle_btn");
}
private void ToFightWithFriend()
{
// Request 22009 carries both players' ids, and its reply starts the battle.
SocketNetCommand jsonMsg = new SocketNetCommand(mBehavior, 22009, SuccessFriendsPlay);
jsonMsg.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
jsonMsg.AddField("friendGpId", mData.gpId);
SocketManager.GetInstance().Send(jsonMsg);
}
private void SuccessFriendsPlay(JsonValue jsonData)
{
// isVideo 1 is added to the server's battle parameters before the scene is built, and the
// navigation path records "FriendChatPanel" as the place to return to.
JsonValue battleParam = jsonData.Get("battleParam");
battleParam.Add("isVideo", 1);
int isWin = jsonData.Get("isWin").GetInt();
PlayerBattlePlaySceneHandler.Wrap(battleParam, isWin);
string sceneName = BattleSceneFactory.GetSceneName(TBBattleType.friendsPlayBattle, battleParam);
JsonValue naviPath = JsonValue.Array();
naviPath.Add("FriendChatPanel");
ReductionManager.GetInstance().SetReductNaviPath(naviPath);
BattlePlayerScene scene = new BattlePlayerScene(battleParam, sceneName);
scene.Init();
// The scene is initialized and given the current scene as its previous one before it is loaded.
scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
HTSceneManager.GetInstance().LoadScene(scene);
}
public void OnDestroy()
{
// Releases the subscription made in RefreshChatInfo.
if (mData != null)
{
mData.refreshCallback -= RefreshFriendData;
}
}
}
}
