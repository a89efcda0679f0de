// Game settings.
public class SettingManager : BelviNia.TJIOS.MonoSingleton<SettingManager>
{
    /// <summary>
    /// A public field that defaults to on; nothing in this class changes it.
    /// </summary>
    public bool EnableKillCameraResult = true;
}
