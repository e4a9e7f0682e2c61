using UnityEngine;

// The battle scene's shared prefabs: status icons over units, the hero's run dust and shield, and the dropped item.
public class InGameObjectManager : MonoBehaviourSingleton<InGameObjectManager>
{
	public GameObject iconAngelWing;
	public GameObject iconAttackDamageUp;
	public GameObject iconAttackSpeedUp;
	public GameObject iconBurn;
	public GameObject iconFrost;
	public GameObject iconMarker;
	public GameObject iconMoveSpeedUp;
	public GameObject iconPointUp;
	public GameObject iconStun;
	public GameObject iconWeb;

	public GameObject prefabRunDust;
	public GameObject prefabShield;

	public GameObject prefabItem;
}
