namespace Base
{
    /// <summary>
    /// The social network account (Facebook) used to bind the game account, through the platform
    /// SDK.
    /// </summary>
    public class SocialManager
    {
        private static SocialManager instance_;

        public static SocialManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new SocialManager();
            }
            return instance_;
        }

        public bool IsLogined()
        {
            return MobileSDK.IsLogined();
        }

        /// <summary>
        /// Starts the SDK's Facebook login; its answer arrives through the SDK message handler.
        /// </summary>
        public void Login()
        {
            MobileSDK.InitSDK(SdkType.Facebook);
            MobileSDK.Login();
        }
    }
}
