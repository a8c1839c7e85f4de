/*
 * Acts on the object InteractableHandler last reported: at a tool, E picks up the matching part
 * and shows its sprite on the second child; at an elevator, W and S move the player a floor up or
 * down; at a worker, E fixes the problem when the held part matches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInteractionHandler : MonoBehaviour
{
    /// <summary>
    /// The order must match WorkerProblemHandler.Problems, because a held part index is compared
    /// directly with a worker's problem index.
    /// </summary>
    public enum Solutions
    {
        Computer,
        Keyboard,
        Mouse,
        Monitor
    }

    public string PossibleInteractionObject;
    public string InteractionObjectType;

    public GameObject InteractedWorker;
    public int HoldedObjectIndex = -1;   // -1: no part held
    public List<Sprite> ItemSprites;
    void Start()
    {
    }

    void Update()
    {
        switch(InteractionObjectType)
        {
            case "Tool":
                if(PossibleInteractionObject!=null && Input.GetKeyUp(KeyCode.E))
                {
                     switch(PossibleInteractionObject)
                     {
                        case "Computer":
                            HoldedObjectIndex = (int)Solutions.Computer;
                        break;
                        case "Keyboard":
                            HoldedObjectIndex = (int)Solutions.Keyboard;
                        break;
                        case "Mouse":
                            HoldedObjectIndex = (int)Solutions.Mouse;
                        break;
                        case "Monitor":
                            HoldedObjectIndex = (int)Solutions.Monitor;
                        break;

                     }
                     transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = ItemSprites[HoldedObjectIndex];           
                }
                break;
            case "Elevator":
                // A floor is 2.5 units high; names starting with "Top" block going up, and names
                // starting with "Ground" block going down.
                if(PossibleInteractionObject!=null && Input.GetKeyUp(KeyCode.W) && PossibleInteractionObject.Substring(0,3)!="Top")
                {
                    transform.position = new Vector3(transform.position.x,transform.position.y+2.5f,transform.position.z);
                }
                else if(PossibleInteractionObject!=null && Input.GetKeyUp(KeyCode.S) && PossibleInteractionObject.Substring(0,6)!="Ground")
                {
                    transform.position = new Vector3(transform.position.x,transform.position.y-2.5f,transform.position.z);
                }
                break;
            case "Worker":
                // The held part is kept after a fix, so it can fix further workers with the same
                // problem.
                if(PossibleInteractionObject!=null && Input.GetKeyUp(KeyCode.E) && 
                    InteractedWorker.GetComponent<WorkerProblemHandler>().ActiveProblemIndex == HoldedObjectIndex)
                    InteractedWorker.GetComponent<WorkerProblemHandler>().CloseProblemPopUp();
                break;
        }
    }
}
