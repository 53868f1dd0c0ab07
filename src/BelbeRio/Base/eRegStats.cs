/*
 * Registration states, each with a Title string. Trial is set to 1, so Registered, TrialExpired
 * and SubscriptionExpired take 2, 3 and 4.
 */
namespace BelbeRio.Base
{
    public enum eRegStats
    {
        [Title("IDS_TRIAL_VERSION")]
        Trial = 1,
        [Title("IDS_REGISTERD")]
        Registered,
        [Title("IDS_TRIALEXPIRED")]
        TrialExpired,
        [Title("IDS_SUBSCRIPTIONEXPIRED")]
        SubscriptionExpired
    }
}
