using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps one persistent copy; any copy created by a later scene load destroys itself in Awake.
/// </summary>
public class dontdestroyonload : MonoBehaviour
{
	static GameObject instance;

	// Use this for initialization
	void Awake()
	{
		if (instance == null)
		{
			instance = gameObject;
			if (GetComponent<MusicManager>())
			{
				// Only the surviving copy hooks CheckLevel, so it runs once on every scene load.
				SceneManager.sceneLoaded += GetComponent<MusicManager>().CheckLevel;
			}
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
