/*
 * Start closes every panel and then opens panel 2; switchPanel closes the current panel before
 * opening the one at panelID and making it current.
 */
using UnityEngine;

public class GUIPanelManager : MonoBehaviour {

    public GUIPanel[] panels;
    public GUIPanel currentPanel;
    
	// Use this for initialization
	void Start () {

        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].close();
        }

        currentPanel = panels[0];

        switchPanel(2);
	}
	
    public void switchPanel(int panelID)
    {

        currentPanel.close();
        panels[panelID].open();
        currentPanel = panels[panelID];
    }
}
