/*
 * One mission objective: a type, a count to reach and a display name built from them. Activate
 * raises the count to at least 1 and publishes the progress label; SetProgress adds counts of the
 * matching type, updates the label and, once the count is met, adds 50 money, calls GBNHZshow with
 * its key, moves the Mission on and logs the completion.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


[Serializable]
public class Task
{
    public string name;

    bool completed;

    public bool Completed
    {
        get
        {
            return completed;
        }
    }


    public TaskType type;
    public int difficulty;
    public GameObject targetObject;

    [SerializeField]
    private int progress;
    public int neededProgress = 1;


    public Task(TaskType _type, int _difficulty)
    {
        difficulty = _difficulty;
        type = _type;
        switch (type)
        {
            case TaskType.Eat:
                // The int Random.Range excludes its maximum, so difficulty 3 gives 1 or 2.
                neededProgress = UnityEngine.Random.Range(1, difficulty);
                name = "Eat " + neededProgress + " times";
                break;
            case TaskType.KillPeacefulAnimal:
                neededProgress = UnityEngine.Random.Range(1, difficulty);
                name = "Kill " + neededProgress + " peaceful animals";
                break;
            case TaskType.KillPredator:
                neededProgress = UnityEngine.Random.Range(1, difficulty);
                name = "Kill " + neededProgress + " predators";
                break;
            case TaskType.KillBoss:
                name = "Kill boss";
                this.neededProgress = 1;
                break;
            default:
                break;
        }
    }

    public void ResetProgress()
    {
        progress = 0;
    }


    public bool SetProgress(TaskType progressType, int count)
    {
        if (this.type == progressType)
        {
            progress += count;
        }

        // The label reads progress over the goal, for example 2/3, and is sent even when the type
        // did not match.
        MissionManager.Instance.SetProgress(name, progress.ToString() + "/" + neededProgress.ToString());

        if (progress >= neededProgress)
        {
            LANRIDOR.GameManager.Instance.AddMoney(50);
            GBNHZshow.Instance.Show("missiontrigger2");
            // NextTask activates the next task before this returns, so callers see true after the
            // mission has moved on.
            Mission.Instance.NextTask();
            LANRIDORFlurry.Instance.pSetEventKeyVal("Mission complete", name);
            return true;
        }

        return false;
    }

    public Task Activate()
    {
        if (neededProgress < 1)
        {
            neededProgress = 1;
        }
        SpawnObjects();
        SetProgress(TaskType.None, 0);

        LANRIDORFlurry.Instance.pSetEventKeyVal("Mission", name);
        return this;
    }

    void SpawnObjects()
    {
        switch (type)
        {
            default:
                break;
        }
    }
}
