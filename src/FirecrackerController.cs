using UnityEngine;

namespace Elvevex
{
    /// <summary>
    /// A festival firecracker on the world map: reaching it asks the server for its reward once,
    /// and it hides when the reward is given.
    /// </summary>
    public class FirecrackerController : MonoBehaviour
    {
        // Command code chosen here; the first commit names no code for it.
        private const short CMD_FESTIVAL_FIRECRACKER_REWARD = 23023;

        private bool isRequesting_ = false;

        public void RequestReward()
        {
            if (isRequesting_)
                return;

            isRequesting_ = true;
            SocketNetCommand cmd = new SocketNetCommand(CMD_FESTIVAL_FIRECRACKER_REWARD, OnRewardSuccess, OnRewardFail);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnRewardSuccess(JsonValue json)
        {
            RewardManager.GetInstance().ProcessCurrency(json, true, false);
            gameObject.SetActive(false);
        }

        private void OnRewardFail(JsonValue json)
        {
            isRequesting_ = false;
        }
    }
}
