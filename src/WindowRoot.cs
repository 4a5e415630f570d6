/*
 * Holds the UI and HUD parent transforms, published through Instance when Awake runs and kept
 * across scene loads.
 */
using UnityEngine;

public class WindowRoot : MonoBehaviour 
{	
	public static WindowRoot Instance { get; private set; }

	public Transform UI;
	public Transform HUD;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}
}
