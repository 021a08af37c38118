/*
 * Menu button handlers. They save the chosen controller bridge, start chapter loading on the game
 * home object, open store pages, and toggle the character between walking and standing.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuButtons : MonoBehaviour
{

    public tk2dTextMesh laptopTextMesh;

    void Start()
    {  
    }

    void Init()
    {
        controller.btn_a += ToggleWalk;
    }

    public void changeBridge(int index)
    {
        // Each bridge change is written to disk at once.
        DataManager.persistentData.controllerBridge = index;
        DataManager.save();
    }

    public void load_chapter( int _index)
    {
        // loadChapter runs as a coroutine on this component, so it stops if this object is
        // disabled.
        StartCoroutine(Root.ins.gameHome.loadChapter(_index));
    }


    public void ToggleWalk()
    {
        // OnChair and Standing both switch to Walking, Walking switches to Standing, and any other
        // state is left as is.
        if(Root.ins.character.stateMachine.currentState.key.Equals("OnChair"))
        {
            Root.ins.character.stateMachine.ChangeState("Walking");
        }
        else
        {
            if(Root.ins.character.stateMachine.currentState.key.Equals("Standing"))
            {
                Root.ins.character.stateMachine.ChangeState("Walking");
            }
            else
            {
                if(Root.ins.character.stateMachine.currentState.key.Equals("Walking"))
                {
                    Root.ins.character.stateMachine.ChangeState("Standing");
                }
            }
        }
    }
    public void redirectToMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenraRix");
    }
    public void redirectToRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenrarix.vrsilenthome&hl=en");
    }

    
}
