// Stand-in for the Samsung IAP SDK's ItemType.
namespace Samsung
{
    public enum ItemType { all }
}
