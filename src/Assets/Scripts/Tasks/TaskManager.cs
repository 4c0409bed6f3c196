/*
 * Keeps a list of tasks and a list of executant wrappers around actors, and matches them by
 * priority. A new task goes to an idle executant or preempts one busy with a strictly lower
 * priority. When the episode messages report that an executant finished or was interrupted, it
 * takes the highest-priority pending task, or else a fallback LeaveSceneTask. A death hands the
 * dead executant's task to someone else, while a removal only drops the executant. The constructor
 * subscribes to the episode messenger, and ClearSubscriptions undoes that.
 */
using System.Collections.Generic;
using System.Linq;
using TinyMessenger.Messages;
using UnityEngine;

public class TaskManager
    {
        /// <summary>
        /// Tasks stay in this list after being handed out; only CancelAllTasks empties it, and
        /// TaskCompletionState decides whether a task can be picked up again.
        /// </summary>
        private List<TaskBase> tasks;
        private List<TaskExecutant> executants;

        /// <summary>
        /// Subscription tokens, kept so ClearSubscriptions can unsubscribe each handler.
        /// </summary>
        private TinyMessenger.TinyMessageSubscriptionToken token;
        private TinyMessenger.TinyMessageSubscriptionToken deathToken;
        private TinyMessenger.TinyMessageSubscriptionToken removalToken;
        private int leavingHomeCount;

        // events map
        public delegate void OnFinishTask();
        /// <summary>
        /// Invoked after every finished task, before the freed executant gets new work.
        /// </summary>
        public OnFinishTask onFinishTask;
        public delegate void OnInteruptTask();
        public OnInteruptTask onInteruptTask;

        public TaskManager()
        {
            tasks = new List<TaskBase>();
            executants = new List<TaskExecutant>();

            token = Messenger.episode.Subscribe<TaskStateMessage>(OnTaskStateUpdated);
            deathToken = Messenger.episode.Subscribe<ActorDeathMessage>(OnExecutantDeath);
            removalToken = Messenger.episode.Subscribe<ActorRemovedFromGameMessage>(OnExecutantRemoval);
        }

        /// <summary>
        /// Stores the task first, so even with no executants it waits in the list for
        /// FindNewTaskForExecutant.
        /// </summary>
        public void AddTask(TaskBase newTask, Actor reportSender = null)
        {
            tasks.Add(newTask);

            if (!executants.Any())
            {
                return;
            }

            // this task were just reported by someone
            // so we can assign him this task
            if (reportSender != null)
            {
                // The reporter takes the task when it is idle or busy with a lower priority.
                // Otherwise, or when the reporter has no executant, the usual search runs.
                if (!DirectAssignTask(newTask, GetExecutantByActor(reportSender)))
                {
                    FindNewExecutantForTask(newTask);
                }
            }
            // otherwise reroute it to someone else
            else
            {
                FindNewExecutantForTask(newTask);
            }
        }

        /// <summary>
        /// Unlike AddTask, this never stores the task, so the task is dropped when no executant is
        /// free or can be preempted.
        /// </summary>
        public void AddTaskWithoutLine(TaskBase newTask)
        {
            if (!executants.Any())
            {
                return;
            }

            FindNewExecutantForTask(newTask);
        }

        public void AddExecutants(List<Actor> newExecutants)
        {
            newExecutants.ForEach
            (e =>
                {
                    var newExecutant = new TaskExecutant(e);
                    executants.Add(newExecutant);
                });
        }

        public void AddExecutant(Actor newExecutant)
        {
            var newTaskExecutant = new TaskExecutant(newExecutant);
            executants.Add(newTaskExecutant);
        }

        /// <summary>
        /// Clears the pending tasks too, whereas CancelTasksForExecutants only stops current work
        /// and keeps the list.
        /// </summary>
        public void CancelAllTasks()
        {
            Debug.Log("CancelAllTasks");

            tasks.Clear();
            executants.ForEach
            (e =>
                {
                    e.CancelTask();
                });
        }
        public void CancelTasksForExecutants()
        {
            executants.ForEach
            (e =>
                {
                    e.CancelTask();
                });
        }

        public void DebugShowTasks()
        {
            Debug.Log("DebugShowTasks");
            tasks.ForEach
            (t =>
                {
                    Debug.Log(t.name + " " + t.state + " " + t.priority);
                });
        }

        /// <summary>
        /// Gives the task to the executant when it is available or its current task has a strictly
        /// lower priority. For example, a reporter on a priority-2 body check takes a priority-3
        /// catch task but keeps its work when offered another priority-2 task. Any current task is
        /// cancelled before the new one starts.
        /// </summary>
        private bool DirectAssignTask(TaskBase task, TaskExecutant executant)
        {
            if (executant == null)
            {
                return false;
            }

            // process condition
            // check if is idle or executant has lower priority task
            if (!executant.Available() && executant.currentTask.priority >= task.priority)
            {
                return false;
            }

            executant.CancelTask();
            executant.StartTask(task);


            return true;
        }

        /// <summary>
        /// Matches by GameObject and returns null when the actor has no executant.
        /// </summary>
        private TaskExecutant GetExecutantByActor(Actor actor)
        {
            foreach (TaskExecutant executant in executants)
            {
                if (executant.executant.gameObject == actor.gameObject)
                {
                    return executant;
                }
            }

            return null;
        }

        /// <summary>
        /// Prefers the first available executant in list order. Otherwise it sorts executants by
        /// current priority, lowest first, and preempts the first one below the new task's
        /// priority. With current priorities 5, 2 and 4 and a new priority-3 task, the priority-2
        /// executant switches. When none ranks lower, nothing is assigned.
        /// </summary>
        public void FindNewExecutantForTask(TaskBase task)
        {
            var availableExecutant = executants.FirstOrDefault(a => a.Available());

            if (availableExecutant != null)
            {
                availableExecutant.StartTask(task);
            }
            else
            {
                var sortedExecutants = executants.OrderBy(e => e.currentTask.priority).ToList();

                for (int i = 0; i < sortedExecutants.Count(); i++)
                {
                    if (sortedExecutants[i].currentTask.priority < task.priority)
                    {
                        sortedExecutants[i].CancelTask();
                        sortedExecutants[i].StartTask(task);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removed actors get nothing. Others take the first pending task after the list is sorted
        /// by descending priority; List.Sort is not stable, so the choice among equal priorities is
        /// not fixed.
        /// </summary>
        public void FindNewTaskForExecutant(TaskExecutant executant)
        {
            if (executant.executant.removedFromGame)
            {
                return;
            }

            PrioritizeTasks();

            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].state == TaskCompletionState.PENDING)
                {
                    executant.StartTask(tasks[i]);

                    return;
                }
            }

            AssignFallbackTask(executant);
        }

        /// <summary>
        /// The LeaveSceneTask is not added to the task list, so OnTaskStateUpdated, which only
        /// scans that list, does not react to it. The retreat UI appears only when every
        /// executant's current task is named LEAVE_SCENE; the first executant with no task or a
        /// different task ends the check.
        /// </summary>
        private void AssignFallbackTask(TaskExecutant executant)
        {
            Debug.Log("FALLBACK_TASK: " + executant.name + " assigned LEAVE_SCENE_TASK");
            executant.StartTask(new LeaveSceneTask());

            foreach (TaskExecutant taskExecutant in executants)
            {
                if (taskExecutant.currentTask == null)
                {
                    return;
                }
                if (taskExecutant.currentTask.name != "LEAVE_SCENE")
                {
                    return;
                }
            }

            Ui.Ingame.IngameUi.instance.policeEventUi.ShowRetreat();
        }

        /// <summary>
        /// Drops the executant without reassigning its task, unlike a death.
        /// </summary>
        private void OnExecutantRemoval(ActorRemovedFromGameMessage message)
        {
            TaskExecutant taskExecutant = null;
            foreach (TaskExecutant executant in executants)
            {
                if (message.actor.gameObject == executant.executant.gameObject)
                {
                    taskExecutant = executant;
                    break;
                }
            }
            if (taskExecutant != null)
            {
                executants.Remove(taskExecutant);
            }
        }

        /// <summary>
        /// Clears the BUSTED and PICKED_BY_COP tags on the dead executant's suspect, cancels and
        /// removes the executant, then offers its previous task to the remaining executants.
        /// </summary>
        private void OnExecutantDeath(ActorDeathMessage message)
        {
            TaskExecutant targetExecutant = null;

            foreach (TaskExecutant executant in executants)
            {
                if (message.actor.gameObject == executant.executant.gameObject)
                {
                    var variable = executant.executant.GetComponent<NodeCanvas.StateMachines.FSMOwner>().blackboard.GetVariable<CharacterBase>("suspectedCharacter");

                    if (variable.value != null)
                    {
                        PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.RemoveTag(variable.value.gameObject, "BUSTED");
                        PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.RemoveTag(variable.value.gameObject, "PICKED_BY_COP");
                    }

                    TaskBase oldTask = executant.currentTask;
                    executant.CancelTask();

                    targetExecutant = executant;

                    // The break below keeps the foreach from continuing over the list just
                    // changed.
                    executants.Remove(executant);
                    FindNewExecutantForTask(oldTask);

                    break;
                }
            }

            if (targetExecutant != null)
            {
                executants.Remove(targetExecutant);
            }
        }

        /// <summary>
        /// Finds the tasks owned by the reporting actor and updates that actor's executant on
        /// FINISHED or INTERRUPTED; STARTED changes nothing. The search for a new task waits until
        /// after the loop because it re-sorts the list being iterated.
        /// </summary>
        private void OnTaskStateUpdated(TaskStateMessage message)
        {
            TaskExecutant justFreeExecutant = null;

            foreach (var task in tasks)
            {
                if (task.BelongsToActor(message.Executant))
                {
                    TaskExecutant targetExecutant = executants.Find
                                                        (e =>
                                                        {
                                                            return e.executant.gameObject == message.Executant.gameObject;
                                                        });

                    switch (message.Content)
                    {
                        case TaskProgressState.STARTED:

                        break;

                        case TaskProgressState.FINISHED:
                            targetExecutant.CompleteTask();
                            justFreeExecutant = targetExecutant;
                            Debug.Log("TASK_STATE_UPDATE: task finished: " + task.name + " by " + message.Executant.name);

                            if (onFinishTask != null)
                            {
                                onFinishTask();
                            }

                        break;

                        case TaskProgressState.INTERRUPTED:
                            targetExecutant.CancelTask();
                            justFreeExecutant = targetExecutant;
                            if (onInteruptTask != null)
                            {
                                onInteruptTask();
                            }
                        break;
                    }
                }
            }

            if (justFreeExecutant != null)
            {
                Debug.Log("TASK_STATE_UPDATE: lets find new task for freed executant");
                DebugShowTasks();
                FindNewTaskForExecutant(justFreeExecutant);
            }
        }

        /// <summary>
        /// True when every executant's task is named LEAVE_SCENE, and also true when there are no
        /// executants, since 0 equals 0.
        /// </summary>
        public bool AreAllExecutantsLeavingScene()
        {
            return executants.Count(e => e.currentTask != null && e.currentTask.name == "LEAVE_SCENE") == executants.Count;
        }

        public void ClearSubscriptions()
        {
            Messenger.episode.Unsubscribe<TaskStateMessage>(token);
            Messenger.episode.Unsubscribe<ActorDeathMessage>(deathToken);
            Messenger.episode.Unsubscribe<ActorRemovedFromGameMessage>(removalToken);
        }

        private void PrioritizeTasks()
        {
            // Sorts in descending order: comparing b with a puts priority 5 before 2.
            tasks.Sort((TaskBase a, TaskBase b) => { return b.priority.CompareTo(a.priority); });
        }

        public void CheckExecutents()
        {
            Debug.Log("CheckExecutents");
            executants.ForEach(e => Debug.Log("CheckExecutents " + e.executant.gameObject.name));
        }

        /// <summary>
        /// Runs the search for each executant in list order, whether or not the executant is busy.
        /// </summary>
        public void FindNewTaskForExecutants()
        {
            executants.ForEach(e => FindNewTaskForExecutant(e));
        }


    }
