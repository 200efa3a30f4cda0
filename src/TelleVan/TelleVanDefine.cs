/*
 * Shared enums and a cache interface.
 */
namespace TelleVan
{
    public enum EmptyLineBehavior
    {
        NoColumns,
        EmptyColumn,
        Ignore,
        EndOfFile,
    }

    public interface ICachable
    {
        void OnReleaseToCache();
        void OnRestoreFromCache();
    }

    /// <summary>
    /// The values are powers of two, so levels combine as a mask; for example, WARNING | ERROR =
    /// 12.
    /// </summary>
    [System.Flags]
    public enum LogLevel
    {
        NONE = 0,
        DEBUG = 1,
        INFO = 2,
        WARNING = 4,
        ERROR = 8,
        EXCEPT = 16,
        CRITICAL = 32,
    }
}
