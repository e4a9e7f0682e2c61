// A coupon: its code and the item it gives.
public class Data_CouponRow
{
	public string m_UniqueIndex;
	public int m_ItemIndex;
	public int m_ItemCount;
}
