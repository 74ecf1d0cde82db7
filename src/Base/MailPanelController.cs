/*
 * Drives the mail panel: a list rebuilt from MailManager, a read view for the chosen mail, and
 * server commands to take attachments or delete. The constructor caches the widgets, hides the
 * templates, wires the buttons and subscribes RefreshList to MailManager's data-update event
 * before the first build. Clicking a row calls Read, which stores that mail in mMail. The take and
 * delete commands then use mMail's id, and their replies update MailManager's data, re-sort it and
 * save it. OnDestroy removes the event subscription.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The mail panel over MailManager: the mails listed (system first, then the players'), a
    /// chosen one read with its attachments, which can be taken, and deleted.
    /// </summary>
    public class MailPanelController
    {
        private const short TAKE_ATTACHMENT_COMMAND = 22104;
        private const short DELETE_MAIL_COMMAND = 22102;

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UIGrid mMailGrid;
        private GameObject mPreMail;
        private GameObject mEmptyLabel;
        private GameObject mReadObj;
        private UILabel mTitleLabel;
        private UILabel mContentLabel;
        private UIGrid mRewardGrid;
        private GameObject mPreReward;
        private GameObject mTakeBtn;
        /// <summary>
        /// The mail open in the read view. Only Read sets it, and it must be set before take or
        /// delete build their commands.
        /// </summary>
        private MailInfo mMail;

        public MailPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mMailGrid = mBehavior.GetGrid("mail_grid");
            mPreMail = mBehavior.GetCtrl("mail_item");
            mEmptyLabel = mBehavior.GetCtrl("mail_empty_label");
            mReadObj = mBehavior.GetCtrl("read_obj");
            mTitleLabel = mBehavior.GetLabel("mail_title_label");
            mContentLabel = mBehavior.GetLabel("mail_content_label");
            mRewardGrid = mBehavior.GetGrid("reward_grid");
            mPreReward = mBehavior.GetCtrl("reward_item");
            mTakeBtn = mBehavior.GetCtrl("take_btn");
            mPreMail.SetActive(false);
            mPreReward.SetActive(false);
            mReadObj.SetActive(false);
            mEmptyLabel.GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("mail_empty_tip");
            UIEventListener.Get(mTakeBtn).onClick = OnTake;
            UIEventListener.Get(mBehavior.GetCtrl("delete_btn")).onClick = OnDelete;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            EventNotificationCenter.GetInstance().AddListener(MailManager.MailEvent.MAIL_DATA_UPDATE, RefreshList);
            RefreshList();
        }

        private void RefreshList()
        {
            // A panel torn down with the engine, without its OnDestroy, only stops listening.
            if (mBehavior == null)
            {
                OnDestroy();
                return;
            }
            // The grid is cleared first so a refresh never keeps rows of mails that have since
            // been deleted.
            NGUIUtility.ClearChildren(mMailGrid.gameObject);
            List<MailInfo> mails = MailManager.GetInstance().GetAllMailData();
            foreach (MailInfo mail in mails)
            {
                // A copy per iteration gives each row's click handler its own mail.
                MailInfo info = mail;
                GameObject go = NGUITools.AddChild(mMailGrid.gameObject, mPreMail);
                go.SetActive(true);
                // Rows are named by mail id. The attachment sign shows only for a mail that has an
                // attachment not yet received.
                go.name = info.mailId;
                go.transform.Find("title_label").GetComponent<UILabel>().text = info.title;
                go.transform.Find("unread_sign").gameObject.SetActive(!info.isRead);
                go.transform.Find("attachment_sign").gameObject.SetActive(info.hasAttachment && !info.isRecv);
                UIEventListener.Get(go).onClick = (obj) => Read(info);
            }
            mEmptyLabel.SetActive(mails.Count == 0);
            mMailGrid.repositionNow = true;
        }

        private void Read(MailInfo mail)
        {
            mMail = mail;
            // Opening a mail sends the read request. The rewards are rebuilt from the mail's own
            // JSON, and the take button follows the same rule as the list's attachment sign.
            MailManager.GetInstance().SendReadMailRequest(mail);
            mReadObj.SetActive(true);
            mTitleLabel.text = mail.title;
            mContentLabel.text = mail.contentDes;
            NGUIUtility.ClearChildren(mRewardGrid.gameObject);
            foreach (KnapsackItem item in new RewardInfo(mail.ToJson()).GetItems())
            {
                KnapsackItemController.Create(mPreReward, mRewardGrid.gameObject, item);
            }
            mRewardGrid.repositionNow = true;
            mTakeBtn.SetActive(mail.hasAttachment && !mail.isRecv);
        }

        private SocketNetCommand MailCommand(short code, SystemDelegate.NetDelegate onSuccess)
        {
            SocketNetCommand cmd = new SocketNetCommand(code, onSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            // msgId is read from mMail when the command is built, so it names the mail that was
            // open when the button was pressed.
            cmd.AddField("msgId", mMail.mailId);
            return cmd;
        }

        private void OnTake(GameObject go)
        {
            // The mail is captured at send time. The reply marks that mail received even if
            // another mail was opened meanwhile, and hides the take button only if the same mail
            // is still shown.
            MailInfo mail = mMail;
            SocketManager.GetInstance().Send(MailCommand(TAKE_ATTACHMENT_COMMAND, (json) =>
            {
                RewardManager.GetInstance().ProcessCurrency(json);
                MailManager.GetInstance().SetRecvMail(mail);
                MailManager.GetInstance().UpdateMailSort();
                MailManager.GetInstance().SaveMailData();
                if (mMail == mail)
                {
                    mTakeBtn.SetActive(false);
                }
            }));
        }

        private void OnDelete(GameObject go)
        {
            // The reply deletes the captured mail by id and closes the read view, whichever mail
            // it shows by then.
            MailInfo mail = mMail;
            SocketManager.GetInstance().Send(MailCommand(DELETE_MAIL_COMMAND, (json) =>
            {
                MailManager.GetInstance().DeleteMailById(mail.mailId);
                MailManager.GetInstance().UpdateMailSort();
                MailManager.GetInstance().SaveMailData();
                mReadObj.SetActive(false);
            }));
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener(MailManager.MailEvent.MAIL_DATA_UPDATE, RefreshList);
        }
    }
}
