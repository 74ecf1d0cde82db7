namespace Base
{
    /// <summary>
    /// A tab's text, the id it reports when clicked, and whether it shows the red dot.
    /// </summary>
    public class CommonTabControlInfo
    {
        public string label;
        public string id;
        public bool isNotif;

        public CommonTabControlInfo(string label, string id, bool isNotif)
        {
            this.label = label;
            this.id = id;
            this.isNotif = isNotif;
        }
    }
}
