/*
 * Keeps the first object with this component alive across scene loads and destroys any later copy.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public static GameObject instance;

	// Use this for initialization
	void Awake()
	{
		if (instance == null)
		{
			instance = gameObject;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
