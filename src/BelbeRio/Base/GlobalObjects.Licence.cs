namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        public static LicenseManager LicManager = new LicenseManager();
        public static cAvailableSubscription AvailableSusbscription = new cAvailableSubscription();
    }

    /// <summary>
    /// Whether this install holds a paid subscription in force: registered and not expired (LicManager's details).
    /// </summary>
    public class cAvailableSubscription
    {
        public bool IsSubscribed
        {
            get
            {
                RegDetails oDetails = GlobalObjects.LicManager == null ? null : GlobalObjects.LicManager.regDetails;
                return oDetails != null && oDetails.IsRegistered && !oDetails.IsExprired;
            }
        }
    }
}
