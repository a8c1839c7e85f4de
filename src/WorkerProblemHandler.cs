/*
 * Runs one worker's problem: DisplayProblemPopUp shows a random fault sprite on the first child
 * and starts the timer slider, Update fills it from blue to red and, once it is full, adds to the
 * shared stress until CloseProblemPopUp resets and hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorkerProblemHandler : MonoBehaviour
{
    
    public enum Problems
    {
        ComputerProblem,
        KeyboardProblem,
        MouseProblem,
        MonitorProblem
    }

    private bool _isProblemOccured=false;
    public List<Sprite> ErrorSprites;
    public Slider ProblemTime;
    /// <summary>
    /// Fill per second: 0.1 fills the slider in 10 seconds, and the default 0 never fills it.
    /// </summary>
    public float ProblemTimeMultiplier=0;
    public Image SliderFill;

    public int ActiveProblemIndex=0;
    void Start()
    {
        
    }
    void Update()
    {
        if(_isProblemOccured && ProblemTime.value<1)
        {
            ProblemTime.value += Time.deltaTime*ProblemTimeMultiplier;
            SliderFill.color = Color.Lerp(Color.blue,Color.red,ProblemTime.value/1);
        }
        else if(_isProblemOccured && ProblemTime.value>=1)
        {
            // An expired fault adds 0.6 stress a second (0.01 a frame at 60 frames a second) until
            // fixed, and none while paused.
            PlayerPrefs.SetFloat("Stress", PlayerPrefs.GetFloat("Stress")+0.6f*Time.deltaTime);
        }
    }

    public void DisplayProblemPopUp()
    {
        // A call while a problem is open changes nothing.
        if(!_isProblemOccured)
        {
            ProblemTime.gameObject.SetActive(true);
            // The integer Range excludes its upper bound, so a non-empty list gives an index below
            // ErrorSprites.Count.
            ActiveProblemIndex = Random.Range(0,ErrorSprites.Count);
            Debug.Log($"{(Problems)ActiveProblemIndex} has been occured");
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ErrorSprites[ActiveProblemIndex];
            _isProblemOccured=true;      
        }
    }
    public void CloseProblemPopUp()
    {
        _isProblemOccured = false;
        // Resetting to zero makes the next problem start with an empty timer.
        ProblemTime.value = 0;
        ProblemTime.gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(false);
    }

}
