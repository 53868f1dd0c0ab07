/*
 * Holds one recycle bin record: the text sDeletedItem plus TotalItemCount and TotalItemSize as
 * longs, each behind a property that stores values without checks.
 */
namespace BelbeRio.Shields
{
    public class cRecycleBinItem
    {
        private string sDeletedItem_prm = null;
        private long totalItemCount_prm = 0;
        private long totalItemSize_prm = 0;
                
        public string sDeletedItem {
            get
            {
                return sDeletedItem_prm;
            }
            set
            {
                sDeletedItem_prm = value;
            }
        }
        public long TotalItemCount {
            get
            {
                return totalItemCount_prm;
            }
            set
            {
                totalItemCount_prm = value;
            }
        }
        public long TotalItemSize {
            get
            {
                return totalItemSize_prm;
            }
            set
            {
                totalItemSize_prm = value;
            }
        }
        
        /// <summary>
        /// sDeletedItem starts as null and both totals start at zero.
        /// </summary>
        public cRecycleBinItem()
        {
            /* do nothing*/
        }
    }
}
