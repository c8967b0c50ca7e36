namespace Updater
{
    /// <summary>
    /// Modes passed to the status form; Program itself uses Copy and CopyExe.
    /// </summary>
    public enum eActionCode
    {
        DownLoad = 0,
        Check = 1,
        Copy = 2,
        CopyExe = 3
    }
}
