/// <summary>
/// Player events reported to the platform SDK by StatManager.
/// </summary>
public enum StatType
{
    Register,
    LoginServer,
    CreateRole,
    RoleLevelUp,
    GameReady,
    TutorialCompletion,
    PayConfirm,
    LoginGame,
    LogoutGame,
    ExitGame,
    StartStoryBattle,
    EndStoryBattle,
    VipLevelUp,
}
