/*
 * Describes one chat sender with a weight counter used for ordering. Sorting puts the highest
 * weight first, and equality compares gpId only.
 */
using System;

public class ChatterInfo : IComparable<ChatterInfo>, IEquatable<ChatterInfo>
{
	private string gpId_;

	private string name_;

	private int level_;

	private int icon_;

	private ChatType chatType_;

	private int weight_;

	public string GetGpId()
	{
		return this.gpId_;
	}

	public void SetGpId(string val)
	{
		this.gpId_ = val;
	}

	public string GetName()
	{
		return this.name_;
	}

	public void SetName(string val)
	{
		this.name_ = val;
	}

	public int GetLevel()
	{
		return this.level_;
	}

	public void SetLevel(int val)
	{
		this.level_ = val;
	}

	public int GetIcon()
	{
		return this.icon_;
	}

	public void SetIcon(int val)
	{
		this.icon_ = val;
	}

	public void SetChatType(ChatType type)
	{
		this.chatType_ = type;
	}

	public ChatType GetChatType()
	{
		return this.chatType_;
	}

	public int GetWeight()
	{
		return this.weight_;
	}

	public void IncWeight()
	{
		// Each call raises the weight by one; nothing here lowers it.
		this.weight_++;
	}

	public int CompareTo(ChatterInfo other)
	{
		// The reversed subtraction gives descending order, e.g. weights 5 and 2 sort the 5 first.
		return other.GetWeight() - this.GetWeight();
	}

	public bool Equals(ChatterInfo b)
	{
		return this.GetGpId() == b.GetGpId();
	}

	public ChatterInfo Copy()
	{
		// The copy carries every field but weight, so it starts at zero.
		ChatterInfo chatterInfo = new ChatterInfo();
		chatterInfo.SetGpId(this.gpId_);
		chatterInfo.SetName(this.name_);
		chatterInfo.SetLevel(this.level_);
		chatterInfo.SetIcon(this.icon_);
		chatterInfo.SetChatType(this.chatType_);
		return chatterInfo;
	}
}
