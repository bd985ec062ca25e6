/*
 * Fires the animator's Fade_Out trigger when FadToLevel is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
	public Animator animator;

	public void FadToLevel(int levelIndex)
	{
		animator.SetTrigger("Fade_Out");
	}
}
