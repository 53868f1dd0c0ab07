/*
 * Holds two plain values, a retry count and a text, with no validation; on a new instance the
 * count is 0 and the text null.
 */
namespace BelbeRio.Settings
{
    public class RetrydownloadSettings
    {
        int _iRetryTimes;
        public int iRetryTimes
        {
            get { return _iRetryTimes; }
            set { _iRetryTimes = value; }
        }

        string _retryText;
        public string retryText
        {
            get { return _retryText; }
            set { _retryText = value; }
        }
    }
}
