/*
 * Discount levels whose values equal their percent, so Dis_25 is 25 and casts straight to that
 * number. Unknown is 0.
 */
namespace TALREVIK.ViewModel
{
    public enum eDiscount
    {
        Unknown = 0,
        Dis_10 = 10,
        Dis_20 = 20,
        Dis_25 = 25,
        Dis_40 = 40,
        Dis_50 = 50,
        Dis_60 = 60,
        Dis_75 = 75,
        Dis_80 = 80,
        Dis_90 = 90
    }
}
