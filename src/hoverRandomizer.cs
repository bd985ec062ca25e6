using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class hoverRandomizer : MonoBehaviour
{
	bool isBox;
	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(SetRandomValues());
		if (GetComponentInParent<Rigidbody>())
		{
			isBox = true;
		}
	}
	/// <summary>
	/// The int overload of Random.Range gives 0 to 4 whole seconds, so animations start out of
	/// step.
	/// </summary>
	IEnumerator SetRandomValues()
	{
		yield return new WaitForSeconds(Random.Range(0, 5));
		GetComponent<Animation>().Play();
	}
	// Update is called once per frame
	void Update()
	{
		if (isBox)
		{
			// Stops once the parent body moves at 1 unit per second or faster. Nothing restarts
			// it.
			if (GetComponentInParent<Rigidbody>().velocity.magnitude >= 1)
			{
				GetComponent<Animation>().Stop();
			}
		}
	}
}
