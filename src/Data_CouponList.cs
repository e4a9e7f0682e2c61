// The table Data_Coupon (Resources/CSV/Data_Coupon.csv).
public class Data_CouponList : TableList<string, Data_CouponRow>
{
}
