namespace Base
{
    /// <summary>
    /// One row of a stat list: the stat's name and its value (the lineup adds the colon to the name).
    /// </summary>
    public class BattlePropItem
    {
        public UILabel propClass;
        public UILabel propValue;

        public BattlePropItem(LSharpBehavior behavior)
        {
            propClass = behavior.GetLabel("prop_class_lab");
            propValue = behavior.GetLabel("prop_value_lab");
        }

        public void Refresh(string propKey, string value)
        {
            propClass.text = LanguageManager.GetInstance().GetText("battle_prop_" + propKey);
            propValue.text = value;
        }
    }
}
