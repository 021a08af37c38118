/*
 * Renders sourceCamera's view into the assigned cubemap each time setCubemap is called; nothing
 * here runs on its own.
 */
using UnityEngine;

public class Cubemapper : MonoBehaviour {

    public Camera sourceCamera;
    public Cubemap cubemap;

    public void setCubemap()
    {
        sourceCamera.RenderToCubemap(cubemap);
    }
}
