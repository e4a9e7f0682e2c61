/*
 * One energy pip of the energy bar: goFill shows while the pip is full.
 */
using UnityEngine;

public class UIEnergy : MonoBehaviour
{
	public GameObject goFill;

	public void Show(bool tf)
	{
		goFill.SetActive(tf);
	}
}
