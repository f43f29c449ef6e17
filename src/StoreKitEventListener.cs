/*
 * Exposes a static Instance slot, which this class never assigns.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
	
	static StoreKitEventListener m_this = null;
	public static StoreKitEventListener Instance
	{ 
		get
		{
			return m_this;
		}
	} 
}
