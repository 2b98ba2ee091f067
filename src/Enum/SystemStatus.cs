namespace Adviser.NetStd.Library.Enum
{
    /// <summary>
    /// Result of a system operation
    /// </summary>
    public enum SystemStatus
    {
        Success,
        SystemError
    }
}
