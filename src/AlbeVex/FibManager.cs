namespace AlbeVex
{
    /// <summary>
    /// Remote config (Firebase). It is not linked here, so no key has a remote value: GetValue
    /// answers an empty string and every caller keeps its default.
    /// </summary>
    public class FibManager
    {
        static FibManager g_fib = null;

        public static FibManager GetIns()
        {
            if (g_fib == null)
            {
                g_fib = new FibManager();
            }
            return g_fib;
        }

        public string GetValue(string key)
        {
            return string.Empty;
        }
    }
}
