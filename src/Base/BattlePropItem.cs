namespace Base
{
    /// <summary>
    /// One row of a stat list: the stat's name and its value.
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
            propClass.text = BattleProp.GetPropName(propKey);
            propValue.text = value;
        }
    }
}
