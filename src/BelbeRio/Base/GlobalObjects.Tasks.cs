namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        public static BelbeRio.Settings.TaskScheduler oTaskScheduler = new BelbeRio.Settings.TaskScheduler();
    }
}
