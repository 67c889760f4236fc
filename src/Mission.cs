/*
 * Keeps the mission's list of tasks and the index of the active one, saved in PlayerPrefs under a
 * key built from the GameObject's name. Start, in mission mode, restores the saved index and
 * generates a task when it lies past the list, then spawns five bosses in any mode. Other code
 * reports events through Progress, which hands them to the active Task; a completed Task calls
 * NextTask, which saves the new index and activates the next task or generates one.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Mission : MonoBehaviour
{
    private static Mission instance;
    public static Mission Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Mission>();
            }

            return instance;
        }
    }
    public bool generate;
    public List<Task> tasks;
    public int currentTask;
    GamePrefabs gamePrefabs;
    TaskType previousTask = TaskType.None;

    public static bool Progress(TaskType progressType, int count)
    {
        if (!MissionManager.Instance.missionMode)
            return false;

        if (Instance.currentTask < Instance.tasks.Count)
        {
            return Instance.tasks[Instance.currentTask].SetProgress(progressType, count);
        }
        else
        {
            // instance is already set here, because the Instance getter in the condition above
            // looked it up.
            instance.NextTask();
        }

        return false;
    }

    private void Start()
    {
        if (MissionManager.Instance.missionMode)
        {
            gamePrefabs = GamePrefabs.Instance;
            if (generate)
                Generate();

            currentTask = PlayerPrefs.GetInt("Mission_" + name + "_progress");

            if (currentTask >= tasks.Count)
            {
                // One time in five, resume at index 1 and save that index, when the list has one.
                if (UnityEngine.Random.value < 0.2f && tasks.Count > 1)
                {
                    currentTask = 1;
                    PlayerPrefs.SetInt("Mission_" + name + "_progress", 1);
                }
                else
                {
                    // Generate sets currentTask to the new last index, so this loop runs once.
                    while (currentTask >= tasks.Count)
                    {
                        Generate();
                    }
                }
            }

            tasks[currentTask].Activate();
        }

        SpawnBosses();
    }

    public void Restart()
    {
        // Only the saved index is cleared; the tasks in memory and currentTask stay as they are.
        PlayerPrefs.SetInt("Mission_" + name + "_progress", 0);
    }
    void SpawnBosses()
    {
        List<Transform> usedPositions = new List<Transform>();
        // Each boss gets a spawn point not used yet, so bossSpawns needs at least five entries for
        // this loop to finish.
        for (int i = 0; i < 5; i++)
        {
            Transform spawnPoint = GamePointsManager.Instance.bossSpawns.RandomItem();
            while(usedPositions.Contains(spawnPoint))
            {
                spawnPoint = GamePointsManager.Instance.bossSpawns.RandomItem();
            }
            usedPositions.Add(spawnPoint);
            Instantiate(GamePrefabs.Instance.bosses.RandomItem(), spawnPoint.position, Quaternion.identity);
        }

    }
    void Generate()
    {
        // The stored difficulty becomes the task difficulty through a truncated square root: 1
        // gives 1, 10 gives 3.
        float difficulty = PlayerPrefs.GetInt("difficulty", 1);

        TaskType taskType = TaskType.None;
        // Rerolls None and the type generated last. availableTasks must hold two other types or
        // this never exits.
        while (taskType == TaskType.None || taskType == previousTask)
        {
            taskType = MissionManager.Instance.availableTasks.RandomItem();
        }
        tasks.Add(new Task(taskType, (int)Mathf.Sqrt(difficulty)));

        currentTask = tasks.Count - 1;
        tasks[currentTask].Activate();
        previousTask = taskType;
        
    }

    public void NextTask()
    {
        currentTask++;
        PlayerPrefs.SetInt("Mission_" + name + "_progress", currentTask);

        if (currentTask >= tasks.Count)
        {
            Generate();
        }
        else
        {
            tasks[currentTask].Activate();
        }
    }
}
