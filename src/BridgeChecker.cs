/// <summary>
/// 一些系统中的问题，采用外部导流的方式进行修正。
/// 本类包含了所有修正方式的实现代码。
/// </summary>
public static class BridgeChecker
{
    public static void Check()
    {
        // Stores the platform keyword once. If the keyword is null or empty nothing is saved, so a
        // later call asks the platform again.
        if (!CPlayerPrefs.HasKey("launcher_keyword"))
        {
            string keyword = Reg.PlatformAPI.GetUserKeyword();

            if (!string.IsNullOrEmpty(keyword))
            {
                CPlayerPrefs.SetString("launcher_keyword", keyword);
                CPlayerPrefs.Save();
            }
        }
    }
}
