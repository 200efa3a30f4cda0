/*
 * Behavior tree action that sets the animal's state to the configured State on each update and
 * returns the configured status in that same tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("AnimalAi")]
public class ChangeAnimalState : Action
{
	AnimalAi _animalAi;
	public AnimalState State;

	/// <summary>
	/// 返回任务状态值
	/// </summary>
	public TaskStatus ReturnTaskStatus = TaskStatus.Success;


	public override void OnAwake()
	{
		_animalAi = transform.GetComponent<AnimalAi>();
	}

	public override TaskStatus OnUpdate()
	{

		_animalAi.ChangeAnimalState(State);

		return ReturnTaskStatus;
	}

}
