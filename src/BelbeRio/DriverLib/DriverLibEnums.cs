namespace BelbeRio.DriverLib
{
    /// <summary>
    /// How a driver was judged outdated: the normal rule, or the subscription-only special categories
    /// (pointing devices, audio codecs, bluetooth).
    /// </summary>
    public enum OutdateDetection
    {
        NormalCategory = 0,
        SpecialCategory = 1
    }

    /// <summary>
    /// Windows folders by their setupapi directory id (DIRID_WINDOWS, DIRID_SYSTEM).
    /// </summary>
    public enum SpecialDirectories
    {
        Windows = 10,
        System = 11
    }

    /// <summary>
    /// Device node problem codes (CM_PROB_*) as read into DriverInformation.nodeStatus.
    /// </summary>
    public static class DeviceStatus
    {
        public const int OK = 0;
    }

    /// <summary>
    /// Kind of a game/runtime component of the component catalogue (ComponentResponse.compType).
    /// </summary>
    public enum ComponentType
    {
        FileComponent = 1,
        OfficeComponent = 2
    }
}
