/*
 * Shows a building's material cost, using one of three layouts chosen by how many material slots
 * the row fills.
 */
using UnityEngine;

public class UIBuildPrice : MonoBehaviour
{
    public GameObject goType1;
    public GameObject goType2;
    public GameObject goType3;

    public UISprite[] spIcon1;
    public UISprite[] spIcon2;
    public UISprite[] spIcon3;

    public UILabel[] txtCount1;
    public UILabel[] txtCount2;
    public UILabel[] txtCount3;

    public void SetData(Data_BuildRow row)
    {
        if (row == null) return;

        // The checks run in order, so an empty second slot wins. A row with slots 1 and 3 filled
        // but slot 2 empty gets layout 1.
        int type = 3;
        if (row.m_MatIndex3 == 0 || row.m_MatCount3 == 0) type = 2;
        if (row.m_MatIndex2 == 0 || row.m_MatCount2 == 0) type = 1;

        goType1.SetActive(type == 1);
        goType2.SetActive(type == 2);
        goType3.SetActive(type == 3);

        // All three icon and count arrays are filled whatever the layout, so hidden layouts also
        // hold the row's values.
        foreach(UISprite sp in spIcon1)
            sp.spriteName = GameManager.ItemToSpriteName(row.m_MatIndex1);
        foreach(UISprite sp in spIcon2)
            sp.spriteName = GameManager.ItemToSpriteName(row.m_MatIndex2);
        foreach(UISprite sp in spIcon3)
            sp.spriteName = GameManager.ItemToSpriteName(row.m_MatIndex3);

        foreach (UILabel lbl in txtCount1)
            lbl.text = row.m_MatCount1.ToString();
        foreach (UILabel lbl in txtCount2)
            lbl.text = row.m_MatCount2.ToString();
        foreach (UILabel lbl in txtCount3)
            lbl.text = row.m_MatCount3.ToString();
    }
}
