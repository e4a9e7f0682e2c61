using UnityEngine;

// The battle's touch stick, one finger. Touched and held still, the hero charges, and letting go fires
// the charge shot (a short tap attacks once instead). Dragged away from where it touched, the hero runs
// that way and attacks as it runs, aiming at the nearest monster in reach when it has one. With no finger
// down the hero attacks that monster by itself, and stops when none is in reach.
public class GameController : MonoBehaviour
{
	private enum eGESTURE
	{
		NONE,
		CHARGE,
		MOVE,
	}

	// Screen pixels, times CONTROLLER_SIZE: the drag that starts a run, and the drag of a full-strength stick.
	private const float DEAD_ZONE = 20f;
	private const float RADIUS = 100f;

	public static GameController instance { get; private set; }

	// Size of the stick, set in the options (1 or 1.5).
	public static float CONTROLLER_SIZE
	{
		get { return PlayerPrefs.GetFloat("CONTROLLER_SIZE", 1f); }
		set { PlayerPrefs.SetFloat("CONTROLLER_SIZE", value); }
	}

	private BaseUnit mUnit;
	private UnitPlayer mPlayer;
	private GameCamera mCamera;

	private eGESTURE mGesture = eGESTURE.NONE;
	private Vector3 mStart;
	private bool mTapAttack;

	void Awake()
	{
		instance = this;
	}

	public void SetMainCharactor(BaseUnit unit)
	{
		mUnit = unit;
		mPlayer = unit as UnitPlayer;
	}

	public void SetCamera(GameCamera cam, Vector3 pos)
	{
		mCamera = cam;
		if (null == cam)
		{
			return;
		}

		cam.target = null == mUnit ? null : mUnit.cachedTransform;
		cam.SetPosition(pos);
	}

	// Forgets the finger without touching the hero (it is revived with its actions cleared).
	public void Reset()
	{
		mGesture = eGESTURE.NONE;
		mTapAttack = false;
	}

	void Update()
	{
		if (null == mUnit)
		{
			return;
		}

		if (mTapAttack)
		{
			mTapAttack = false;
			mUnit.OnAttackEnd(mUnit.forward);
		}

		if (false == mUnit.isAlive)
		{
			Reset();
			return;
		}

		bool down = Input.GetMouseButton(0) && BattleManager.gameState == eGAME_STATE.PALYING;
		Vector3 finger = Input.mousePosition;
		float size = CONTROLLER_SIZE;

		if (false == down)
		{
			Release();
			AutoAttack();
			return;
		}

		if (mGesture == eGESTURE.NONE)
		{
			mStart = finger;
			mGesture = eGESTURE.CHARGE;
			mUnit.OnChargeStart();
		}

		float distance = Vector3.Distance(finger, mStart);
		Vector3 dir = distance > 0f ? ToWorld(finger - mStart) : Vector3.zero;

		if (mGesture == eGESTURE.CHARGE && distance > DEAD_ZONE * size)
		{
			mGesture = eGESTURE.MOVE;
			EndCharge(Aim(dir));
			mUnit.OnMoveStart();
			mUnit.OnAttackStart();
		}

		if (mGesture == eGESTURE.CHARGE)
		{
			mUnit.OnCharge(Aim(mUnit.forward));
		}
		else
		{
			if (distance > DEAD_ZONE * size)
			{
				mUnit.OnMove(dir);
			}
			mUnit.OnAttack(Aim(dir));
		}

		if (null != mPlayer)
		{
			mPlayer.OnUpdateAttackController(dir, Mathf.Min(1f, distance / (RADIUS * size)));
		}
	}

	private void Release()
	{
		eGESTURE gesture = mGesture;
		mGesture = eGESTURE.NONE;

		if (gesture == eGESTURE.CHARGE)
		{
			if (false == EndCharge(Aim(mUnit.forward)))
			{
				mUnit.OnAttackStart();
				mUnit.OnAttack(Aim(mUnit.forward));
				mTapAttack = true;
			}
		}
		else if (gesture == eGESTURE.MOVE)
		{
			mUnit.OnMoveEnd();
			mUnit.OnAttackEnd(mUnit.forward);
		}
	}

	// Ends the charge: one with a level fires its shot and counts as a charge shot; answers whether it had one (a tap
	// has none).
	private bool EndCharge(Vector3 dir)
	{
		bool charged = mUnit.chargeLevel > 0;
		if (charged)
		{
			BattleManager.ChargeShotCountUp();
		}
		mUnit.OnChargeEnd(dir);
		return charged;
	}

	// Standing with no finger down: attacks the nearest monster in reach (the hero plays its idle attack), or ends
	// the attack (a tap's attack is ended the next frame, once it has played).
	private void AutoAttack()
	{
		if (null != mPlayer && BattleManager.gameState == eGAME_STATE.PALYING && mPlayer.AutoFocus())
		{
			if (false == mPlayer.HasFlag(UnitPlayer.eFlAG.ATTACK))
			{
				mUnit.OnAttackStart();
			}
			mUnit.OnAttack(Aim(mUnit.forward));
		}
		else if (false == mTapAttack)
		{
			mUnit.OnAttackEnd(mUnit.forward);
		}
	}

	// The way to face: turns the hero to the nearest monster in reach (and gives no way of its own), or dir.
	private Vector3 Aim(Vector3 dir)
	{
		if (null != mPlayer && mPlayer.AutoFocus())
		{
			mPlayer.AutoLookAt(mUnit.rotateSpeed);
			return Vector3.zero;
		}

		return dir;
	}

	// A drag on the screen as a direction on the ground, as the camera looks (up the screen is away from it).
	private Vector3 ToWorld(Vector3 drag)
	{
		Vector3 forward = new Vector3(0f, 0f, 1f);
		if (null != mCamera)
		{
			Vector3 f = mCamera.transform.forward;
			f.y = 0f;
			if (f != Vector3.zero)
			{
				forward = f.normalized;
			}
		}

		Vector3 right = Vector3.Cross(Vector3.up, forward);
		return (right * drag.x + forward * drag.y).normalized;
	}
}
