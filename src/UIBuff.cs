using UnityEngine;

/// <summary>
/// The icon of a paid buff (0: 2x attack, 1: 2x gold) on the battle HUD. It hides itself once the
/// buff's stored time is cleared.
/// </summary>
public class UIBuff : MonoBehaviour
{
	[SerializeField] private	int		m_index;
	
	void Update ()
	{
		if(GameDefine.Define._paidBufLastTime.At(m_index) == 0) {
			gameObject.SetActive(false);
		}
	}
}
