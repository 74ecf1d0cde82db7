/*
 * Holds one grapple fight log entry read from a server json with short keys. The constructor
 * copies every field once. Values from keys that start with b go to the mB fields and keys that
 * start with t go to the mT fields, along with the id, the win flag and the creation time. Each
 * getter returns its field unchanged, and nothing changes the values after construction.
 */
using UnityEngine;

namespace Base
{
	public class GrappleLogsInfo
	{
		private long mId;
		private string mBGpId;
		private string mBN;
		private int mBH;
		private int mBI;
		private int mBL;
		private int mBC;
		private int mBVL;
		private JsonValue mBB;
		private int mBS;
		private int mBAS;
		private int mBSAS;

		private string mTGpId;
		private string mTN;
		private int mTH;
		private int mTI;
		private int mTL;
		private int mTC;
		private int mTVL;
		private JsonValue mTB;
		private int mTS;
		private int mTAS;

		private int mIsWin;
		private long mCreatedAt;

		/// <summary>
		/// Each key is read with the type shown here. mBB and mTB keep the raw json value instead
		/// of a number, and the t group has no field matching mBSAS.
		/// </summary>
		public GrappleLogsInfo(JsonValue json)
		{
			mId = json.Get ("id").GetLong ();
			mBGpId = json.Get ("bGpId").GetString ();
			mBN = json.Get ("bN").GetString ();
			mBH = json.Get ("bH").GetInt ();
			mBI = json.Get ("bI").GetInt ();
			mBL = json.Get ("bL").GetInt ();
			mBC = json.Get ("bC").GetInt ();
			mBVL = json.Get ("bVL").GetInt ();
			mBB = json.Get ("bB");
			mBS = json.Get ("bS").GetInt ();
			mBAS = json.Get ("bAS").GetInt ();
			mBSAS = json.Get ("bSAS").GetInt ();

			mTGpId = json.Get ("tGpId").GetString ();
			mTN = json.Get ("tN").GetString ();
			mTH = json.Get ("tH").GetInt ();
			mTI = json.Get ("tI").GetInt ();
			mTL = json.Get ("tL").GetInt ();
			mTC = json.Get ("tC").GetInt ();
			mTVL = json.Get ("tVL").GetInt ();
			mTB = json.Get ("tB");
			mTS = json.Get ("tS").GetInt ();
			mTAS = json.Get ("tAS").GetInt ();

			mIsWin = json.Get ("isWin").GetInt ();
			mCreatedAt = json.Get ("createdAt").GetLong ();
		}

		public long GetId()
		{
			return mId;
		}
		public string GetBGpId()
		{
			return mBGpId;
		}
		public string GetBN()
		{
			return mBN;
		}
		public int GetBH()
		{
			return mBH;
		}
		public int GetBI()
		{
			return mBI;
		}
		public int GetBL()
		{
			return mBL;
		}
		public int GetBC()
		{
			return mBC;
		}
		public int GetBVL()
		{
			return mBVL;
		}
		public JsonValue GetBB()
		{
			return mBB;
		}
		public int GetBS()
		{
			return mBS;
		}
		public int GetBAS()
		{
			return mBAS;
		}
		public int GetBSAS()
		{
			return mBSAS;
		}

		public string GetTGpId()
		{
			return mTGpId;
		}
		public string GetTN()
		{
			return mTN;
		}
		public int GetTH()
		{
			return mTH;
		}
		public int GetTI()
		{
			return mTI;
		}
		public int GetTL()
		{
			return mTL;
		}
		public int GetTC()
		{
			return mTC;
		}
		public int GetTVL()
		{
			return mTVL;
		}
		public JsonValue GetTB()
		{
			return mTB;
		}
		public int GetTS()
		{
			return mTS;
		}
		public int GetTAS()
		{
			return mTAS;
		}

		public int GetIsWin()
		{
			return mIsWin;
		}
		public long GetCreatedAt()
		{
			return mCreatedAt;
		}
	}
}
