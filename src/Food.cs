/*
 * Food that, once an eater is set, is drawn toward the eater's head and shrunk each frame. Eat is
 * called once its x scale falls below half of scale. If the eater has died, the food is destroyed
 * through GameController instead.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	public Snake eater;
	public Snake owner;
	public float scale;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if(eater != null)
		{
			if(eater.alive)
			{
				float t = GameManager.instance.suckSpeed * Time.deltaTime;
				transform.position = Vector3.Lerp(transform.position, eater.head.transform.position, t);
				transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, t);
				if(transform.localScale.x < scale / 2)
					eater.Eat(this);
			}
			else
				GameController.GetInstance().DestroyFood(this);
		}
	}

	public bool IsCoin()
	{
		return GetComponent<SpriteRenderer>().sprite == GameManager.instance.coinSprite;
	}
}
