namespace Base
{
    /// <summary>
    /// A day tab of the newcomer activity: its title (the day number), the keys of its two labels,
    /// the id it reports when clicked, its red dot, and whether the day is still locked.
    /// </summary>
    public class ActivityNPTabControlInfo
    {
        public string title;
        public string label1;
        public string label2;
        public string id;
        public bool isNotif;
        public bool isLock;

        public ActivityNPTabControlInfo(string title, string label1, string label2, string id, bool isNotif, bool isLock)
        {
            this.title = title;
            this.label1 = label1;
            this.label2 = label2;
            this.id = id;
            this.isNotif = isNotif;
            this.isLock = isLock;
        }
    }
}
