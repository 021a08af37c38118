/*
 * Lets inspector-wired events trigger behaviour by name. Each sendMsg variant calls SendMessage
 * with one of three stored method names on every component of this GameObject, and the invoke
 * methods fire the two stored events.
 */
using UnityEngine;
using UnityEngine.Events;

public class MessegeSender : MonoBehaviour {

    public string message;
    public string message1;
    public string message2;
    public UnityEvent ev1;
    public UIEventGOBased ev2;

    public void sendMsg()
    {
        transform.SendMessage(message);
    }

    public void sendMsg1()
    {
        transform.SendMessage(message1);
    }

    public void sendMsg2()
    {
        transform.SendMessage(message2);
    }

    public void invokeEv1()
    {
        ev1.Invoke();
    }

    public void invokeEv2()
    {
        ev2.Invoke();
    }

}
