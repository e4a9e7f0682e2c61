/*
 * An off-screen pointer for one monster. SetTarget sets the target and picks the icon style. On
 * every LateUpdate the icon hides its pointer while the target is on screen; when the target is
 * off screen, it pins itself to the screen edge and turns its arrow toward the target. When the
 * target is gone or inactive, the icon deactivates itself, which lets UIRaderManager reuse it.
 */
using UnityEngine;

public class UIMonsterIcon : MonoBehaviour {
	
	public enum eICON_TYPE{
		NORMAL,
		RARE,
		BOSS,
		BOX,
	}

	public float showDistance;
	public float screenOffset; // 화면에서 얼마나 떨어뜨릴것인지

	public GameObject goOnOff;
	public UIStateToggle tgMain;
	public Transform arrowRotate;

	protected Transform	mTransform;
	
	public Transform cachedTransform {
		get {
			if( null == mTransform )
			{
				mTransform = transform;
			}
			return mTransform;
		}
	}
	
	public UnitMonster	mTarget;

	public bool isActive{
		get{ return gameObject.activeInHierarchy; }
	}

	void LateUpdate()
	{
		UpdateRader();
	}

	public void SetTarget( UnitMonster target )
	{
		mTarget = target;
		gameObject.SetActive(true);

		// 기본 몬스터,엘리멘탈,보스,보물상자
		tgMain.SetToggleState( (int)GetIconType(mTarget) );

		UpdateRader();
	}
	
	/// <summary>
	/// Monster 1, monster 2, boss 1 and box map to their own styles; any other unit type falls back
	/// to NORMAL.
	/// </summary>
	eICON_TYPE GetIconType( UnitMonster target )
	{
		switch( target.unitType )
		{
		case eUNIT_TYPE.MONSTER_1: return eICON_TYPE.NORMAL;
		case eUNIT_TYPE.MONSTER_2: return eICON_TYPE.RARE;
		case eUNIT_TYPE.BOSS_1: return eICON_TYPE.BOSS;
		case eUNIT_TYPE.BOX : return eICON_TYPE.BOX;
		}
		
		return eICON_TYPE.NORMAL;
	}

	void UpdateRader()
	{
		// Nothing runs while there is no UI camera or while the icon is inactive.
		if( null == GameCamera.uiCamera )return;

		if( !isActive )return;

		if( null == mTarget || !mTarget.cachedGameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return;
		}

		Camera uicam = GameCamera.uiCamera;

		Vector2 screenpos = (Vector2)uicam.WorldToScreenPoint( mTarget.position );
		// Only a point strictly inside the screen counts as visible; a point exactly on an edge is
		// treated as off screen.
		bool onScreen = screenpos.x > 0 && screenpos.x < Screen.width && screenpos.y > 0 && screenpos.y < Screen.height;
		if( onScreen )
		{
			if( goOnOff.activeInHierarchy )
			{
				goOnOff.SetActive( false );
			}
		}
		else
		{
			if( !goOnOff.activeInHierarchy )
			{
				goOnOff.SetActive( true );
			}

			// 화면 밖에 있을때는...

			screenpos.x = Mathf.Min( Screen.width - screenOffset, screenpos.x );
			// Clamps the point into a margin of screenOffset pixels on each side. With a width of
			// 1280 and an offset of 40, an x of -300 becomes 40 and an x of 2000 becomes 1240.
			screenpos.x = Mathf.Max( screenOffset, screenpos.x );
			
			screenpos.y = Mathf.Min( Screen.height - screenOffset, screenpos.y );
			screenpos.y = Mathf.Max( screenOffset, screenpos.y );

			// 해당 각도로 이미지를 보여주는 영역...

			// The clamped pixel point is converted through the NGUI camera, and its world result
			// is used directly as localPosition.
			screenpos = (Vector2)UICamera.mainCamera.ScreenToWorldPoint( screenpos );

			cachedTransform.localPosition = screenpos;

			// The direction from the origin to the icon sets the arrow, and its dot with up is
			// just its y, from -1 to 1. On the left half the angle is -90·y, and on the right half
			// it is 180 + 90·y. So (-1,0) gives 0°, (1,0) gives 180°, and straight up with x of 0
			// gives 270°.
			Vector3 dir = (screenpos - Vector2.zero).normalized;

			arrowRotate.localRotation = Quaternion.identity;

			if( dir.x < 0 )
			{
				arrowRotate.Rotate(0,0, Vector3.Dot( Vector3.up, dir) * -90f);
			}
			else
			{
				arrowRotate.Rotate(0,0, 180f + Vector3.Dot( Vector3.up, dir) * 90f);
			}
		}
	}

}
