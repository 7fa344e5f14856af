/*
 * Base for components that drive a Snake. It finds the Snake and Skill on the same object during
 * Awake, then passes Unity's Awake, Start, Update and FixedUpdate calls on to empty virtual hooks
 * that subclasses override.
 */
using System;
using UnityEngine;

using Random=UnityEngine.Random;

public class SnakeController : MonoBehaviour
{
	protected Snake snake;
	public Skill skill;

	void Awake()
	{
		snake = GetComponent<Snake>();
		skill = GetComponent<Skill>();
		OnAwake();
	}

	// Use this for initialization
	void Start()
	{
		OnStart();
	}

	// Update is called once per frame
	void Update()
	{	
		OnUpdate();
	}

	void FixedUpdate()
	{
		OnFixedUpdate();
	}

	protected virtual void OnAwake() {}
	protected virtual void OnStart() {}
	protected virtual void OnUpdate() {}
	protected virtual void OnFixedUpdate() {}

	/// <summary>
	/// Snake.Track calls this on each track tick before moving segments, and Reborn and Revive call
	/// Reset.
	/// </summary>
	public virtual void Track() {}
    public virtual void Reset() {}
}
