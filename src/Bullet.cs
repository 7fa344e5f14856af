/*
 * A body that hands itself to GameController.RecycleBullet when its trigger touches a border.
 */
using UnityEngine;

public class Bullet : Body
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if(GameController.GetInstance().IsBorder(other.gameObject))
		{
			GameController.GetInstance().RecycleBullet(this);
		}
	}
}
