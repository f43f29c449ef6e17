using UnityEngine;

/// <summary>
/// The stage's enemy; its HP comes from the stage table.
/// </summary>
public class GEnemy : GClient
{
	private GameDefine.BigInteger	m_hp;
	private UILabel	m_strHP;
	
	public void Initialize(int stage)
	{
		m_type = eType.Enemy;
		m_hp = CommonDefine.GetEnemyHPPoint(stage);
		m_strHP = gameObject.AddComponent<UILabel>();
		UpdateLabel();
	}
	
	private void UpdateLabel()
	{
		m_strHP.text = "HP " + GameDefine.Define.Instance.NumberToSpecialUnit(m_hp);
	}
	
	/// <summary>
	/// Returns true when this hit kills the enemy.
	/// </summary>
	public bool Damage(GameDefine.BigInteger point)
	{
		if(m_isDead == true) {
			return false;
		}
		
		m_hp -= point;
		UpdateLabel();
		if(m_hp <= 0) {
			Kill();
			return true;
		}
		return false;
	}
}
