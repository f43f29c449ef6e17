using UnityEngine;

/// <summary>
/// Base of the popup panels: OnIn shows the panel, OnOut hides it. AnimationEvent forwards its
/// clip events to onAnimationEvent.
/// </summary>
public class UIPanelBasic : MonoBehaviour
{
	public void OnIn()
	{
		gameObject.SetActive(true);
	}

	public void OnOut()
	{
		gameObject.SetActive(false);
	}

	public virtual void onAnimationEvent(string strName)
	{
	}
}
