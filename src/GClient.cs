using UnityEngine;

/// <summary>
/// Anything that takes part in the run: a sword or the enemy.
/// </summary>
public class GClient : MonoBehaviour
{
	public enum eType
	{
		Sword,
		Enemy,
	}
	
	protected eType		m_type;
	protected bool		m_isDead;
	
	public bool isAlive(eType type)
	{
		return m_type == type && m_isDead == false;
	}
	
	public virtual void Kill()
	{
		m_isDead = true;
		Destroy(gameObject);
	}
}
