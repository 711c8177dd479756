namespace MyUtils
{
    public static class Logger
    {
        /// <summary>
        /// Writes to the Unity console, so it needs the Unity runtime loaded.
        /// </summary>
        public static void Warning(string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }
    }
}
