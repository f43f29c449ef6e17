/*
 * Relays an animation callback to m_sender, sending this object's name along.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {
	[SerializeField] private GameObject m_sender;

	private void onAnimationEvent()
	{
		if(m_sender != null)
		{
			m_sender.SendMessage("onAnimationEvent", gameObject.name);
		}
	}
}
