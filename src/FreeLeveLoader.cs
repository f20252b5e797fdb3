/*
 * Runs as a coroutine at scene start and hands control to either the menu or the firing range
 * scene. It needs the "Pers Data Holder" object to exist. It removes any "Game Controls" object,
 * then loads the chosen scene additively so the current objects stay loaded.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FreeLeveLoader : MonoBehaviour
{
	public GUITexture LoadImg;

	public PersDataHolder persDataHolderScript;

	public virtual void Update()
	{
	}

	public virtual IEnumerator Start()
	{
		GameObject persDataHolder = GameObject.Find("Pers Data Holder");
		if (persDataHolder != null)
		{
			persDataHolderScript = (persDataHolder.GetComponent(typeof(PersDataHolder)) as PersDataHolder);
		}
		else
		{
			Debug.LogError("No PersDataHolder in free scene");
			// Without the holder the coroutine stops here and no scene is loaded.
			yield break;
		}
		GameObject gameControls = GameObject.Find("Game Controls");
		if (gameControls != null)
		{
			UnityEngine.Object.Destroy(gameControls);
		}
		// Destroy takes effect at the end of the frame, so this short wait lets "Game Controls"
		// disappear before the next scene loads.
		yield return new WaitForSeconds(0.1f);
		// The static level number decides the scene: 0 loads "Menu", and any other value loads
		// "Firing Range".
		if (PersDataHolder.isLoadingLvlNum == 0)
		{
			Application.LoadLevelAdditive("Menu");
		}
		else
		{
			Application.LoadLevelAdditive("Firing Range");
		}
	}

	public virtual void Main()
	{
	}
}
