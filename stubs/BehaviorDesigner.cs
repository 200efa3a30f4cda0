// Stand-in for the Behavior Designer runtime: the task base classes and a tree component that runs a list of tasks in sequence.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    public class TaskCategoryAttribute : System.Attribute
    {
        public TaskCategoryAttribute(string category) { }
    }

    public class TaskIconAttribute : System.Attribute
    {
        public TaskIconAttribute(string iconPath) { }
    }

    public abstract class Task
    {
        protected Transform transform;

        internal void SetOwner(GameObject owner)
        {
            transform = owner.transform;
        }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
    }

    public abstract class Action : Task
    {
    }
}

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// The designed trees are assets and are not written: Tasks (set by host code or tests) run in
    /// sequence, each OnStart, OnUpdate every frame while Running, then OnEnd; a Failure stops the tree.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        public List<Task> Tasks = new List<Task>();

        private bool _running;
        private bool _awoken;
        private bool _started;
        private int _index;

        public void EnableBehavior()
        {
            if (!_awoken)
            {
                _awoken = true;
                foreach (Task task in Tasks)
                {
                    task.SetOwner(gameObject);
                    task.OnAwake();
                }
            }
            _running = true;
            _started = false;
            _index = 0;
        }

        private void Update()
        {
            if (!_running || _index >= Tasks.Count) return;
            Task task = Tasks[_index];
            if (!_started)
            {
                _started = true;
                task.OnStart();
            }
            TaskStatus status = task.OnUpdate();
            if (status == TaskStatus.Running) return;
            task.OnEnd();
            _started = false;
            _index++;
            if (status == TaskStatus.Failure) _running = false;
        }
    }
}
