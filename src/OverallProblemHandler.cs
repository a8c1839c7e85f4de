/*
 * Now and then gives a random worker, found by the Worker tag at start, a problem.
 */
using UnityEngine;

public class OverallProblemHandler : MonoBehaviour
{
    public int ProblemFrequency = 10;
    public int ProblemPossibility = 5;
    public GameObject[] ActiveWorkers;
    private float LastProblemTime;
    void Start()
    {
        ActiveWorkers = GameObject.FindGameObjectsWithTag("Worker");
    }

    void Update()
    {
        // Random.Range(0, 10) gives 0 to 9, so with ProblemPossibility 5 each frame has a 4 in 10
        // chance once the wait has passed.
        if (Time.time - LastProblemTime > ProblemFrequency && Random.Range(0, 10) > ProblemPossibility)
        {
            LastProblemTime = Time.time;
            ActiveWorkers[Random.Range(0, ActiveWorkers.Length)].GetComponent<WorkerProblemHandler>().DisplayProblemPopUp();
        }
    }
}
