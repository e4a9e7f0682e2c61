using UnityEngine;

// The curse marker over a unit: one mark shown per stack.
public class CurseStack : MonoBehaviour
{
	public GameObject[] goStack;

	public void SetStack(int stack)
	{
		for (int i = 0; i < goStack.Length; ++i)
		{
			if (null != goStack[i])
			{
				goStack[i].SetActive(i < stack);
			}
		}
	}
}
