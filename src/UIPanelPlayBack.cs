/*
 * Holds the landscape behind the play panels and swaps it for a world's prefab on request. The
 * chosen world number is kept in a static field that other panels read.
 */
using UnityEngine;

public class UIPanelPlayBack : MonoBehaviour
{
	//============================================================
	//	Interface Method
	//============================================================
	//	internal method
	//	external method
	//	component event
	
	//============================================================
	//	Define
	//============================================================
	
	//============================================================
	//	Variable
	//============================================================
	//	Private	
	private GameObject	m_obLandscape;
	 
	//	Inspector
	public static	int		_SelectWorld;
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
	}
	
	//	Use this for initialization
	void Start ()
	{
	}
	
	//============================================================
	//	Method
	//============================================================
	public void ChangeLandscape(int wrdNo)
	{
		_SelectWorld = wrdNo;
		
		var destroyTarget = m_obLandscape;
		// The world number is padded to two digits, so 3 gives "Landscape03" under Prefabs/Gen.
		var strName = string.Format("Landscape{0:00}", wrdNo);
		
		m_obLandscape = GamePlay.Instance.CreateGameObject(
			"Prefabs/Gen/" + strName, transform, Vector3.zero, Vector3.one);
		
		// The old landscape is destroyed only after the new one is created; on the first call
		// there is none.
		if(destroyTarget != null) {
			Destroy(destroyTarget);
		}
	}
}
