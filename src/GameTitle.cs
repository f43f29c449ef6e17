using UnityEngine;

/// <summary>
/// The title scene's state object: the game's start, where the tables and the player's data load.
/// </summary>
public class GameTitle : GameBasic
{
	void Awake()
	{
		StaticData.TableLoader.LoadAll();
		GameDefine.Define.Instance.load_information();
	}
}
