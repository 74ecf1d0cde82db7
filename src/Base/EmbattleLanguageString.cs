/*
 * A lazily created singleton holding the lineup panels' language keys, each equal to its own field
 * name; EmbattleUIController assigns them as text-pair keys.
 */
namespace Base
{
    /// <summary>
    /// Text keys of the lineup screens.
    /// </summary>
    public class EmbattleLanguageString
    {
        private static EmbattleLanguageString instance_;

        public readonly string embattle_title = "embattle_title";
        public readonly string fighting_capacity = "fighting_capacity";
        public readonly string key_embattle_label = "key_embattle_label";

        public static EmbattleLanguageString GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new EmbattleLanguageString();
            }
            return instance_;
        }
    }
}
