/*
 * Behavior tree action that defers awake, start and update to the base Action and does nothing
 * when it ends.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("AnimalAi")]
public class BeHitEnd : Action
{
	public override void OnAwake()
	{
		base.OnAwake();
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	public override TaskStatus OnUpdate()
	{
		return base.OnUpdate();
	}

	public override void OnEnd()
	{

	}
}
