namespace App.Bootstrap
{
    /// <summary>
    /// Makes sure the string layer's bootstrap has run; safe to call any number of times.
    /// </summary>
    internal static class Startup
    {
        private static bool warmedUp;

        internal static void Warmup()
        {
            if (warmedUp)
                return;
            warmedUp = true;
            AppBootstrap.Initialize();
        }
    }
}
