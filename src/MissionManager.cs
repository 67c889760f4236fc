using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission mode switch, the task types missions may generate, and the task text on screen.
/// </summary>
public class MissionManager : MonoBehaviour
{
    static MissionManager instance;

    public static MissionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MissionManager>();
            }
            return instance;
        }
    }

    public bool missionMode;
    public TaskType[] availableTasks;
    public Text taskNameText;
    public Text taskProgressText;

    public void SetProgress(string taskName, string progress)
    {
        taskNameText.text = taskName;
        taskProgressText.text = progress;
    }

    /// <summary>
    /// Clears the progress of every task of the mission.
    /// </summary>
    public void Reset()
    {
        foreach (Task task in Mission.Instance.tasks)
        {
            task.ResetProgress();
        }
    }

    /// <summary>
    /// Starts the mission again from its first task.
    /// </summary>
    public void Restart()
    {
        Mission.Instance.Restart();
        Mission.Instance.currentTask = 0;
        Mission.Instance.tasks[0].Activate();
    }
}
