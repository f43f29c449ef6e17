using UnityEngine;

/// <summary>
/// One owned weapon slot on the field. Ready → (tap) Attack: flies to the enemy and hits → Wait:
/// back home, ready again after GetLastSwordWaitTime seconds.
/// </summary>
public class GSword : GClient
{
	public enum eState
	{
		Ready,
		Attack,
		Wait,
	}
	
	// Half size of the tappable area in world units (screen pixels under the 2D camera).
	public static readonly Vector3 HalfSize = new Vector3(50, 90, 0);
	// Seconds of the flight to the enemy at move speed bonus 0.
	private const float	FlyTime = 0.3f;
	
	private eState	m_state = eState.Ready;
	private float	m_timer;
	private int		m_slot;
	private Vector3	m_home;
	// Its weapon's portrait; the fill shows how ready it is.
	private UISprite	m_sprite;
	
	public eState GetState {
		get { return m_state; }
	}
	
	public int slot {
		get { return m_slot; }
	}
	
	public void Initialize(int slot, Vector3 home)
	{
		m_type = eType.Sword;
		m_slot = slot;
		m_home = home;
		transform.position = home;
		m_sprite = gameObject.AddComponent<UISprite>();
		m_sprite.spriteName = string.Format("weapon{0:00}", StaticData.iWeapon.GetIdnr(slot));
		m_sprite.fillAmount = 1.0f;
	}
	
	public bool isIntersect(Ray ray)
	{
		// Where the ray crosses the sword's plane (the 2D camera looks along z).
		var p = ray.origin;
		if(ray.direction.z != 0) {
			p = ray.origin + ray.direction * ((transform.position.z - ray.origin.z) / ray.direction.z);
		}
		var d = p - transform.position;
		return Mathf.Abs(d.x) <= HalfSize.x && Mathf.Abs(d.y) <= HalfSize.y;
	}
	
	public void BeginAttack()
	{
		m_state = eState.Attack;
		m_timer = 0.0f;
		m_sprite.fillAmount = 0.0f;
		GamePlay.Instance.play_wave("sword", 1.0f);
	}
	
	void Update()
	{
		if(GameDefine.Define._isPause == true || m_state == eState.Ready) {
			return;
		}
		
		float dt = Time.deltaTime;
		if(m_state == eState.Attack) {
			int magType1 = StaticData.iWeapon.GetMagicTypeA(m_slot), magType2 = StaticData.iWeapon.GetMagicTypeB(m_slot);
			int magPoint1 = StaticData.iWeapon.GetMagicPointA(m_slot), magPoint2 = StaticData.iWeapon.GetMagicPointB(m_slot);
			// The move speed bonus is a percent: 50 makes the flight 1.5 times as fast.
			m_timer += dt * (1.0f + CommonDefine.GetLastSwordMoveSpeed(magType1, magPoint1, magType2, magPoint2) * 0.01f);
			
			transform.position = Vector3.Lerp(m_home, GamePlay.Instance.enemy.transform.position, Mathf.Min(m_timer / FlyTime, 1.0f));
			if(m_timer >= FlyTime) {
				GamePlay.Instance.OnSwordHit(this);
				m_state = eState.Wait;
				m_timer = CommonDefine.GetLastSwordWaitTime();
				transform.position = m_home;
			}
		}
		else {
			m_timer -= dt;
			if(m_timer <= 0.0f) {
				m_timer = 0.0f;
				m_state = eState.Ready;
			}
			m_sprite.fillAmount = 1.0f - m_timer / CommonDefine.GetLastSwordWaitTime();
		}
	}
}
