namespace Snowflake
{
    // The clock the id worker reads: milliseconds since 1970-01-01 UTC.
    internal static class System
    {
        public static long CurrentTimeMillis()
        {
            return global::System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
