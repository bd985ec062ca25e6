/*
 * Keeps one persistent scene-fade object. FadeOut starts the Fade_Out animation and remembers the
 * target build index, and ChangeScene loads that index asynchronously. Every scene load triggers
 * Fade_In and sets the cursor lock: confined on build index 0, locked elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeBetweenScenes : MonoBehaviour
{
	private bool AllowChange;
	public Animator animator;
	private static int nextscene;
	public static GameObject instance;
	void Awake()
	{
		if (instance == null)
		{
			instance = gameObject;
			animator = GetComponent<Animator>();
			DontDestroyOnLoad(gameObject);
			SceneManager.sceneLoaded += FadeIn;

		}
		else
		{
			Destroy(gameObject);
		}
	}
	public void FadeOut(int nextScene)
	{
		animator.SetTrigger("Fade_Out");
		nextscene = nextScene;
	}
	public void ChangeScene()
	{
		SceneManager.LoadSceneAsync(nextscene);
		// Resetting to 0 means a ChangeScene without a prior FadeOut loads build index 0.
		nextscene = 0;
	}
	private void FadeIn(Scene scene, LoadSceneMode mode)
	{
		animator.SetTrigger("Fade_In");
		if (SceneManager.GetActiveScene().buildIndex == 0)
		{
			Cursor.lockState = CursorLockMode.Confined;
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.lockState = CursorLockMode.Locked;
		}
	}

}
