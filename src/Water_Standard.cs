/*
 * Animates water materials. While flowing, each layer's main texture offset scrolls every 0.02 s,
 * and the first layer's _BumpScale swings up and down around its starting value. StartFlow and
 * StopFlow control both coroutines together and use flowing to ignore repeated calls. OnEnable
 * starts them when flowOnEnable is set, and OnDisable always stops them.
 */
using UnityEngine;
using System.Collections;

public class Water_Standard : MonoBehaviour {

    [System.Serializable]
    public class Layer
    {
        public Material material;
        public float normals;
        public Vector2 speedFactor = new Vector2(1.0f, 1.0f);

        [HideInInspector]
        public float cNorm, sNorm, tNorm;
    }

    public Layer[] layers = new Layer[0];

    public Vector2 speed;

    public bool flowOnEnable;
    public bool flowing;

    float d = 1.0f, r, l;

    void OnEnable()
    {
        if (flowOnEnable)
        {
            StartFlow();
        }
    }

    void OnDisable()
    {
        StopFlow();
    }

	public void StartFlow()
    {
        if(layers.Length == 0) { return; }

        if(flowing) { return; }
        flowing = true;
        StartCoroutine("flow");
        
        StartCoroutine("animateNormalScale", layers[0]);
    }

    IEnumerator flow()
    {
        while (true)
        {            
            for (int i = 0; i < layers.Length; ++i)
            {
                // The offset grows each tick by speed scaled component-wise by speedFactor, so
                // speed (0.01, 0) with speedFactor (2, 1) moves 0.02 in u.
                layers[i].material.mainTextureOffset += new Vector2(layers[i].speedFactor.x * speed.x, layers[i].speedFactor.y * speed.y);
                
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator animateNormalScale(Water_Standard.Layer layer)
    {
        // The base value is read when the coroutine starts, and every target is measured from it,
        // not from the previous target.
        layer.cNorm = layer.material.GetFloat("_BumpScale");        
        layer.sNorm = layer.cNorm;
        while(true)
        {
            // d flips before each swing; from its initial 1, the first swing goes down.
            d = -d;
            r = Random.Range(0.5f, 1.0f);               
            layer.tNorm = layer.cNorm + (layer.normals * r) * d;           
            
            l = 200.0f * r;

            if (d < 0.0f)
            {
                // Example: r 0.75 gives 150 steps (about 3 s) for an upward swing and 300 steps
                // (about 6 s) for a downward one.
                l = l * 2;
            }

            for (int i = 0; i < l; i++)
            {
                layer.material.SetFloat("_BumpScale", Mathf.Lerp(layer.sNorm, layer.tNorm, (float)i / l));
                yield return new WaitForSeconds(0.02f);
            }

            layer.sNorm = layer.tNorm;
            
            yield return new WaitForSeconds(0.02f);
        }        
    }

    /// <summary>
    /// Stops the scroll and the normal-scale coroutines started in StartFlow.
    /// </summary>
    public void StopFlow()
    {
        if (!flowing) { return; }
        StopCoroutine("flow");
        StopCoroutine("animateNormalScale");
        flowing = false;
    }

}
