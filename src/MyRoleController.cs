namespace Elvevex
{
    /// <summary>
    /// The local player's own character on the world map. PlayerLocalCtrl snaps its off-mesh
    /// targets to the nearest edge and saves its position when it is destroyed.
    /// </summary>
    public class MyRoleController : PlayerLocalCtrl
    {
    }
}
