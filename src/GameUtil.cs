/*
 * Holds shared helpers behind a lazily created singleton. They read the grid coordinates from
 * "prefix i j" object names, show and hide dialogs while setting the GameContext pause flags, and
 * save the coin total to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUtil{
	private static GameUtil mInstance;
	public static GameUtil Instance()
	{
		if(mInstance == null)
		{
			mInstance = new GameUtil();
		}
		return mInstance;
	}
	public int getI(GameObject obj)
	{
		// The name is split on spaces; the second part is i and the third is j.
		string[] parts = obj.name.Split(' ');
		return int.Parse(parts[1]);
	}
	public int getJ(GameObject obj)
	{
		string[] parts = obj.name.Split(' ');
		return int.Parse(parts[2]);
	}
	public void ShowDialog(GameObject dialog)
	{
		GameContext.isShowDialog = true;
		GameContext.isPause = true;
		dialog.SetActive (true);
		iTween.ScaleTo(dialog,iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "speed", 3f,"easetype",iTween.EaseType.spring));
	
	}
	/// <summary>
	/// Runs as a coroutine. The dialog is deactivated after 0.1 s, before the 0.5 s shrink tween
	/// finishes. Pause is cleared only after that wait.
	/// </summary>
	public IEnumerator HideDialog(GameObject dialog)
	{
		GameContext.isShowDialog = false;
		iTween.ScaleTo(dialog,iTween.Hash("scale", new Vector3(0.5f, 0.5f, 1f), "time", 0.5f, "speed", 4f,"easetype",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.1f);
		dialog.SetActive (false);
		GameContext.isPause = false;
	}
    public static void SaveCoin(int value)
    {
        PlayerPrefs.SetInt("TotalCoin", value);
    }
}
