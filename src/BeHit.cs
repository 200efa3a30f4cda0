/*
 * Behavior tree action that stops the NavMeshAgent when it starts and succeeds on its first
 * update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("AnimalAi")]
public class BeHit : Action
{
	AnimalAi _animalAi;

	public override void OnAwake()
	{
		_animalAi = transform.GetComponent<AnimalAi>();
	}

	public override void OnStart()
	{
		_animalAi.NavAgent.isStopped = true;
	}

	public override TaskStatus OnUpdate()
	{
		return TaskStatus.Success;
	}
}
