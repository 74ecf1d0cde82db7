/*
 * Wraps a public list that keeps chat messages in the order added.
 */
using System.Collections.Generic;

public class ChatInfoContainer
{
	public List<ChatInfo> chatInfoList = new List<ChatInfo>();

	public void Add(ChatInfo chat)
	{
		this.chatInfoList.Add(chat);
	}
}
