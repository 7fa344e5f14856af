/*
 * Displays a skill's icon on its Image. GetInstance lazily finds the scene's SkillButton and
 * caches it, and Start shows the player's selected skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    private static SkillButton _instance;

    public static SkillButton GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<SkillButton>();
        }

        return _instance;
    }

    void Start ()
    {
        UpdateIcon(GameManager.instance.playerSkillId);
	}
	
	void Update ()
    {
	}

    public void UpdateIcon(int skillId)
    {
        transform.GetComponent<Image>().sprite = GameManager.instance.skillConfigs[skillId].icon;
    }
}
