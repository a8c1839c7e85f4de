/*
 * Sits on tools, elevators and workers and tells the player's PlayerInteractionHandler which
 * object the player is at, passing this object's name and tag on trigger enter and clearing them
 * on exit. Tools also show their first child, elevators play their open and close triggers, and
 * workers register as the interacted worker.
 */
using UnityEngine;

public class InteractableHandler : MonoBehaviour
{
    private GameObject _player;
    private PlayerInteractionHandler _mainPlayerInteractionHandler;
    public Animator ElevatorAnimator;

    private void Awake()
    {
        // Found by the object name "Player"; if no such object exists, the handler reference stays
        // unset.
        _player = GameObject.Find("Player");
    }
    void Start()
    {
        if(_player==null)
        {
            Debug.LogWarning("Player is not setted");
            return;
        }
        _mainPlayerInteractionHandler = _player.GetComponent<PlayerInteractionHandler>();
    }

    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Branches on this object's own tag, not the entering collider's, so any collider entering
        // the trigger counts.
        if(tag=="Tool")
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else if(tag=="Elevator")
        {
            ElevatorAnimator.SetTrigger("ElevatorOpen");
        }
        else if(tag=="Worker")
        {
            _mainPlayerInteractionHandler.InteractedWorker = this.gameObject;
        }

        _mainPlayerInteractionHandler.PossibleInteractionObject = name;
        _mainPlayerInteractionHandler.InteractionObjectType = tag;
    }
     private void OnTriggerExit2D(Collider2D collision)
    {
        if (tag == "Tool")
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else if (tag == "Elevator")
        {
            ElevatorAnimator.SetTrigger("ElevatorClose");
        }
        else if(tag =="Worker")
        {
            _mainPlayerInteractionHandler.InteractedWorker = null;
        }
        _mainPlayerInteractionHandler.PossibleInteractionObject = null;
        _mainPlayerInteractionHandler.InteractionObjectType = null;
    }

}
