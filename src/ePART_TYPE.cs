// The part an item is worn on (Data_Cha_Item.m_Part), in the order of GameManager.IndexOfPart.
public enum ePART_TYPE
{
	HEAD,
	BODY,
	WEAPON,
	LEG,
}
