using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// A command for SocketManager: its code and fields, where it goes, how it blocks the UI and the
/// callbacks its answer reaches. Unless turned off, the fields get the player's "gid", the
/// "channel" and the device's "mac" when the command is sent.
/// </summary>
public class SocketNetCommand : NetCommand
{
    private SystemDelegate.NetDelegate successCallback_;
    private SystemDelegate.NetDelegate failCallback_;

    // A command made for a behaviour drops its callbacks once that behaviour is destroyed.
    private MonoBehaviour behaviour_;
    private bool hasBehaviour_;

    private string host_;
    private int port_;

    private bool isBlock_ = true;
    private BlockType blockType_ = BlockType.block_and_mask;
    private bool isDoGlobalHandle_ = true;
    private bool isConfigRequest_;

    private bool isAddGID_ = true;
    private bool isAddChannel_ = true;
    private bool isAddMac_ = true;
    private bool isUseSign_;

    public SocketNetCommand(short code, SystemDelegate.NetDelegate successCallback, SystemDelegate.NetDelegate failCallback = null)
    {
        code_ = code;
        successCallback_ = successCallback;
        failCallback_ = failCallback;
    }

    public SocketNetCommand(MonoBehaviour behaviour, short code, SystemDelegate.NetDelegate successCallback, SystemDelegate.NetDelegate failCallback = null)
        : this(code, successCallback, failCallback)
    {
        behaviour_ = behaviour;
        hasBehaviour_ = !ReferenceEquals(behaviour, null);
    }

    public void SetHost(string host)
    {
        host_ = host;
    }

    public string GetHost()
    {
        return host_;
    }

    public void SetPort(int port)
    {
        port_ = port;
    }

    public int GetPort()
    {
        return port_;
    }

    public void SetIsBlock(bool isBlock)
    {
        isBlock_ = isBlock;
    }

    public void SetBlockType(BlockType blockType)
    {
        blockType_ = blockType;
    }

    // A blocking command is answered through BlockCallableHandler, which closes the wait layer.
    public bool IsBlock()
    {
        return isBlock_ && blockType_ != BlockType.no_block;
    }

    public bool IsShowMask()
    {
        return IsBlock() && blockType_ == BlockType.block_and_mask;
    }

    // Off: an error status that no fail callback takes shows no tip either.
    public void SetDoGlobalHandle(bool isDoGlobalHandle)
    {
        isDoGlobalHandle_ = isDoGlobalHandle;
    }

    public bool IsDoGlobalHandle()
    {
        return isDoGlobalHandle_;
    }

    // A config request tells the server which config version the client has loaded.
    public void SetIsConfigRequest(bool isConfigRequest)
    {
        isConfigRequest_ = isConfigRequest;
    }

    public void UnAddGID()
    {
        isAddGID_ = false;
    }

    public void UnAddChannel()
    {
        isAddChannel_ = false;
    }

    public void UnAddMac()
    {
        isAddMac_ = false;
    }

    public void UseSign()
    {
        isUseSign_ = true;
    }

    /// <summary>
    /// The fields as they go on the wire: the caller's fields, the defaults not turned off, and
    /// last the "sign" (MD5 of the fields before it) when asked for.
    /// </summary>
    public JsonValue GetFields()
    {
        if (isAddGID_)
        {
            fieldMap_.Add("gid", PlayerInfo.GetInstance().GetGpId());
        }
        if (isAddChannel_)
        {
            fieldMap_.Add("channel", PlatformMetaData.Instance.platformType.ToString());
        }
        if (isAddMac_)
        {
            fieldMap_.Add("mac", SessionManager.GetInstance().GetMacAddr());
        }
        if (isConfigRequest_)
        {
            fieldMap_.Add("configVersion", SessionManager.GetInstance().GetConfigVersion());
        }
        if (isUseSign_)
        {
            fieldMap_.Add("sign", Md5(JsonUtility.ToString(fieldMap_)));
        }
        return fieldMap_;
    }

    public bool HasFailCallback()
    {
        return failCallback_ != null;
    }

    public void OnSuccess(JsonValue answer)
    {
        if (successCallback_ != null && IsOwnerAlive())
        {
            successCallback_(answer);
        }
    }

    public void OnFail(JsonValue answer)
    {
        if (failCallback_ != null && IsOwnerAlive())
        {
            failCallback_(answer);
        }
    }

    private bool IsOwnerAlive()
    {
        return !hasBehaviour_ || behaviour_ != null;
    }

    private static string Md5(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
