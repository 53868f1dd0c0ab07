/*
 * Serializable record of one Notifier's display history: when and how often it was shown, plus an
 * install-found date and an opt-out flag.
 */
using System;

namespace BelbeRio.Upgrader
{
    [Serializable]
    public class NotifiyShown
    {
        public Notifier Notification { get; set; }
        public DateTime LastOfferShown { get; set; }
        public int NoOfTimesShown { get; set; }
        public DateTime InstallFoundDate { get; set; }
        public bool DontShownAgainMarked { get; set; }
    }
}
