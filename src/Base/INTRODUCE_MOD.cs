namespace Base
{
    /// <summary>
    /// The modules with an introduction panel (ArenaExplainController.Create).
    /// </summary>
    public enum INTRODUCE_MOD
    {
        ROB_INTRODUCE,
    }
}
