namespace Interop
{
    /// <summary>
    /// Application-wide resource names shared by the instances of the program
    /// </summary>
    public static class ApplicationRes
    {
        /// <summary>
        /// Name of the mutex that keeps the UI to one instance per session
        /// </summary>
        public const string AppMutexId = "Local\\BITDUI-7C1D3B52-9E4A-4F6B-8D20-5A1E6C3F9B47";
    }
}
