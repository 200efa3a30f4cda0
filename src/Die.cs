/*
 * Behavior tree action that stops and then disables navigation while playing the death animation,
 * succeeds at once, and calls AnimalAi.OnAnimalDie when it ends.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("AnimalAi")]
public class Die : Action
{

	AnimalAi _animalAi;

	AnimalAnimController AnimController
	{
		get
		{
			return _animalAi.AnimController;
		}
	}


	public override void OnAwake()
	{
		_animalAi = transform.GetComponent<AnimalAi>();
	}

	public override void OnStart()
	{
		// The agent is stopped before it is disabled, because isStopped cannot be set on a
		// disabled agent.
		_animalAi.NavAgent.isStopped = true;
		AnimController.Die();
		_animalAi.DisEnableNav();
	}

	public override TaskStatus OnUpdate()
	{
		return TaskStatus.Success;
	}

	public override void OnEnd()
	{
		_animalAi.OnAnimalDie();
	}
}
