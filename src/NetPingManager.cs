/*
 * Keeps the latest round trip time that SocketManager reports for each answered command and passes
 * it to one listener delegate. While the test flag is set, samples go into a list instead, and the
 * test ends itself once TEST_COUNT of them are collected.
 */
using System.Collections.Generic;

public class NetPingManager
{
    private static NetPingManager instance = new NetPingManager();

    public const int LOW_PING_VAL = 100;
    public const int MEDIUM_PING_VAL = 300;
    public const int MEDIUM_B_PING_VAL = 500;
    public const int HIGH_PING_VAL = 1000;
    public const int NO_PING_VAL = -1;
    public const int TEST_COUNT = 10;

    public SystemDelegate.IntDelegate UpdataPing;

    private bool isTest = false;
    private int lastSpanTime = 0;
    private List<int> testPingList = new List<int>();

    public NetPingManager()
    {

    }

    public static NetPingManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Always records the value for GetP; in test mode the sample that brings the list to
    /// TEST_COUNT clears the flag, so the next one is logged and sent to UpdataPing.
    /// </summary>
    public void AddPing(int spanTime)
    {
        lastSpanTime = spanTime;

        if (isTest)
        {
            testPingList.Add(spanTime);
            if (testPingList.Count >= TEST_COUNT)
            {
                isTest = false;
            }
        }
        else
        {
			BJDebug.LogCG("[NetPingManager] Ping: " + lastSpanTime + "ms");
            if (UpdataPing != null)
            {
                UpdataPing(lastSpanTime);
            }
        }
    }

    public void SetDelegate(SystemDelegate.IntDelegate updataPing)
    {
        UpdataPing = updataPing;
    }

    public int GetP()
    {
        return lastSpanTime;
    }

    public bool IsFinishTest()
    {
        return !isTest;
    }

    public List<int> GetTestPingList()
    {
        return testPingList;
    }

}
