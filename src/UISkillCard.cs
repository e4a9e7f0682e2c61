/*
 * A card that offers one stat upgrade. SetData fills in the name, rank, description and icon from
 * a level table row, and shows the stat's current value from the target unit beside the value one
 * level up. The other methods only move and fade the back and front halves with NGUI tweens and
 * spawn a turn effect. A tap on the select sprite passes the card to _EventTabSelect.
 */
using UnityEngine;

public class UISkillCard : MonoBehaviour {

	public GameObject		goBack;
	public GameObject		goFront;
	
	public UILabel			txtName;
	public UILabel			txtRank;
	public UILabel			txtComment;
	public UILabel			txtStat;
	public UILabel 			txtPrevValue;
	public UILabel			txtNextValue;

	public UISprite 		spIcon;
	
	public UISprite			spSelect;

	public GameObject		prefabTurnEffect;
	
	public System.Action<UISkillCard>	_EventTabSelect;

	public Data_Cha_NorLevelRow	mRow;
	
	// Use this for initialization
	void Start () {
	
		spSelect.SetEventOnClick( (go) => {
		
			if( null != _EventTabSelect )
			{
				_EventTabSelect( this );
			}
		});
	}

	public void SetData( Data_Cha_NorLevelRow row, BaseUnit target )
	{
		mRow = row;

		goBack.SetActive( true );
		goFront.SetActive( true);;

		eLEVEL_TYPE type = row.LevelType();

		txtName.text = STR.To( row.m_Name );

		// cur is this stat's current level. The stat line shows cur+1, the level the upgrade would
		// reach, so level 2 shows 3.
		int cur = target.GetLevel(type);

		if( txtRank )
		{
			txtRank.text = target.GetLevelRank(type).ToString();
		}


		txtComment.text = STR.To( row.m_Comment );
		txtStat.text = row.m_StatName.Replace("[#LEVEL]", (cur+1).ToString());
		spIcon.spriteName = row.m_Icon;


		float basevalue = 0;

		// step is what GetLevelValue returns for one level of this type; it is added to the current
		// value to give the next value.
		float step = target.GetLevelValue( type, 1 );

		// The base is the unit's current value of the stat; a type that is not listed keeps 0.
		switch( type )
		{
			case eLEVEL_TYPE.ATTACK: 	basevalue = target.AttackDamageForValue;	break;
			case eLEVEL_TYPE.DEFENCE: 	basevalue = target.defence; break;
			case eLEVEL_TYPE.SHIELD: 	basevalue = target.maxShield; break;
			case eLEVEL_TYPE.MAX_HP: 	basevalue = target.maxHP; break;
			case eLEVEL_TYPE.ATTACK_SPEED: basevalue = target.attackSpeedForValue; break;
			case eLEVEL_TYPE.MOVE_SPEED: basevalue = target.moveSpeedForValue; break;
			case eLEVEL_TYPE.CRI_CHANCE: basevalue = target.criChanceForValue; break;
			case eLEVEL_TYPE.HP_REGEN:	basevalue = target.HpRegen; break;
			case eLEVEL_TYPE.CRI_DAMAGE:	basevalue = target.criDamage; break;
		}

		// G prints the shortest form. Attack speed gets two decimals, crit chance gets one
		// decimal, and every other stat is rounded up to a whole number first.
		string strformat = "{0:G}";

		switch( type )
		{
		case eLEVEL_TYPE.ATTACK_SPEED: strformat = "{0:F2}"; break;
		// Both values are capped at 100, so a base of 98 and a step of 5 show 98.0 and 100.0.
		case eLEVEL_TYPE.CRI_CHANCE:
			basevalue = Mathf.Min( basevalue, 100f );
			step = Mathf.Min( step, 100f - basevalue );
			strformat = "{0:F1}"; break;
		// Both parts are rounded up, so a base of 120.2 and a step of 4.1 show 121 and 126.
		default:
			basevalue = Mathf.Ceil(basevalue);
			step = Mathf.Ceil( step );
			break;
		}

		// Both labels use the row's template with [#VALUE] replaced; a template of +[#VALUE] gives
		// +121 and +126.
		txtPrevValue.text = row.m_StatValue.Replace("[#VALUE]", string.Format(strformat, basevalue) );
		txtNextValue.text = row.m_StatValue.Replace("[#VALUE]", string.Format(strformat, basevalue + step ) );
	}

	/// <summary>
	/// Snaps both halves to the world origin, then tweens them to the card's own world position
	/// over 0.3 s after the delay. The front fades to transparent over 0.1 s straight away, so the
	/// back is what shows as the card slides in.
	/// </summary>
	public void ResetAnimation( float delay )
	{
		goBack.transform.position = Vector3.zero;
		TweenPosition tp1 = TweenPosition.Begin( goBack, 0.3f, transform.position, true );
		tp1.from = Vector3.zero;
		tp1.delay = delay;
		
		goFront.transform.position = Vector3.zero;
		TweenPosition tp2 = TweenPosition.Begin( goFront, 0.3f, transform.position, true );
		tp2.from = Vector3.zero;
		tp2.delay = delay;
		
		TweenAlpha.Begin( goFront, 0.1f, 0 );
	}

	/// <summary>
	/// When chosen, spawns the turn effect at the front's position and, after 0.3 s, tweens the
	/// back, front and effect to world point (0,-40,0) over 0.3 s. When not chosen, both halves
	/// start from local zero and slide to local (0,800,0).
	/// </summary>
	public void SelectionAnimation( bool tf )
	{
		if( tf )
		{
			GameObject goeffect = Instantiate( prefabTurnEffect, goFront.transform.position, Quaternion.identity ) as GameObject;

			TweenPosition tp1 = TweenPosition.Begin( goBack, 0.3f, new Vector3(0,-40f,0), true );
			tp1.delay = 0.3f;
			
			TweenPosition tp2 = TweenPosition.Begin( goFront, 0.3f, new Vector3(0,-40f,0), true );
			tp2.delay = 0.3f;
			TweenPosition tp3 = TweenPosition.Begin( goeffect, 0.3f, new Vector3(0,-40f,0), true );
			tp3.delay = 0.3f;
		}
		else
		{		
			goBack.transform.localPosition = Vector3.zero;
			TweenPosition tp1 = TweenPosition.Begin( goBack, 0.3f, new Vector3(0,800f,0), false );
			tp1.from = Vector3.zero;
			tp1.delay = 0;
			
			goFront.transform.localPosition = Vector3.zero;
			TweenPosition tp2 = TweenPosition.Begin( goFront, 0.3f, new Vector3(0,800f,0), false );
			tp2.from = Vector3.zero;
			tp2.delay = 0;
		}
	}
	

	/// <summary>
	/// When chosen, lifts the back, the front and a new effect to 30 units above the card's world
	/// position over 0.1 s, after a 0.1 s delay. When not chosen, returns both halves to local
	/// zero.
	/// </summary>
	public void Selection( bool tf )
	{
		if( tf )
		{
			Vector3 liftedPos = transform.position + new Vector3(0,30,0);

			GameObject goeffect = Instantiate( prefabTurnEffect, transform.position, Quaternion.identity ) as GameObject;

			TweenPosition tp1 = TweenPosition.Begin( goBack, 0.1f, liftedPos, true );
			tp1.delay = 0.1f;
			
			TweenPosition tp2 = TweenPosition.Begin( goFront, 0.1f, liftedPos, true );
			tp2.delay = 0.1f;

			TweenPosition tp3 = TweenPosition.Begin( goeffect, 0.1f, liftedPos, true );
			tp3.delay = 0.1f;
		}
		else
		{		
			goBack.transform.localPosition = Vector3.zero;
			TweenPosition tp1 = TweenPosition.Begin( goBack, 0.1f, new Vector3(0,0,0), false );
			tp1.from = Vector3.zero;
			tp1.delay = 0;
			
			goFront.transform.localPosition = Vector3.zero;
			TweenPosition tp2 = TweenPosition.Begin( goFront, 0.1f, new Vector3(0,0,0), false );
			tp2.from = Vector3.zero;
			tp2.delay = 0;
		}
	}
	
	/// <summary>
	/// Reveals the card: hides the back, fades in the front that ResetAnimation made transparent
	/// over 0.1 s, and spawns the turn effect at the card.
	/// </summary>
	public void Show()
	{
		goBack.SetActive(false);
		goFront.SetActive(true);
		TweenAlpha.Begin( goFront, 0.1f, 1f );
		Instantiate( prefabTurnEffect, transform.position, Quaternion.identity );
	}
}
