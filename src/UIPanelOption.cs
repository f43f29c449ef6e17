using UnityEngine;

/// <summary>
/// Option panel; the result screen uses its save-data export.
/// </summary>
public class UIPanelOption : UIPanelBasic
{
	// Every code GameDefine.Define.save_information writes; the first ones are saved as ints.
	private static readonly string[] IntCodes = { "Bc", "Bd", "Bi", "Bj", "Bk", "Bo", "Br", "Ca", "Cd" };
	private static readonly string[] TextCodes = { "Bb", "Be", "Bg", "Bh", "Bl", "Bn", "Bq", "Bs", "Bt", "Bu", "Bx", "Bz", "Cb" };
	
	/// <summary>
	/// Every save code's saved value as one string: "code=value" entries joined by '|'.
	/// </summary>
	public static string onDataSaveToServe ()
	{
		var arr = new System.Collections.Generic.List<string>();
		foreach(var code in IntCodes) {
			arr.Add(code + "=" + PlayerPrefs.GetInt(code, 0));
		}
		foreach(var code in TextCodes) {
			arr.Add(code + "=" + PlayerPrefs.GetString(code, string.Empty));
		}
		return string.Join("|", arr.ToArray());
	}
}
