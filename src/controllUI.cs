using UnityEngine;
public class ControllUI : MonoBehaviour
{
    GameObject Text;
    // Start is called before the first frame update
    void Awake()
    {
        Text = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (Text.activeInHierarchy)
            {
                Text.SetActive(false);
            }
            else
            {
                Text.SetActive(true);
            }
        }
    }
}
