/*
 * Carries four string values for one order, each a plain get/set over a private field. Unlike
 * Plans it has no serialization attributes, and every value starts as null until set.
 */
namespace BelbeRio.Settings
{
    public class cOrderDetails
    {
        string _order_id;
        public string order_id
        {
            get { return _order_id; }
            set { _order_id = value; }
        }
        string _order_status;
        public string order_status
        {
            get { return _order_status; }
            set { _order_status = value; }
        }
        string _email;
        public string email
        {
            get { return _email; }
            set { _email = value; }
        }
        string _licence_key;
        public string licence_key
        {
            get { return _licence_key; }
            set { _licence_key = value; }
        }
    }
}
