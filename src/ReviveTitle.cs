/*
 * Hides this object at Start unless the current language is "EN".
 */
using UnityEngine;

public class ReviveTitle : MonoBehaviour
{
	void Start ()
    {
        gameObject.SetActive(Localization.GetLanguage() == "EN");
	}

    void Update()
    {
    }
}
