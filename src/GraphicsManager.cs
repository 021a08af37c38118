/*
 * Switches rendering quality and lighting at runtime through a static instance set in Awake. A
 * quality preset picks an index into each material preset's levels, and that level's shader, main
 * texture and _Color are copied onto the shared original material. A light preset sets flat
 * ambient light and fog, recolours its listed lights, and swaps which exclusive objects are
 * active: the previous preset's objects are turned off before the new preset's objects are turned
 * on.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class GraphicsManager : MonoBehaviour {

    public enum Quality { Low, Mid, High }

    [System.Serializable]
    public class QualityPreset
    {
        public Quality level;
        public int materialsLevelIndex;
    }

    [System.Serializable]
    public class LightPreset
    {
        public string key;

        [Space]
        public Color ambientColor;
        public float ambientIntensity;

        [Space]
        public bool             fog;
        public Color            fogColor = Color.white;
        public float            fogStartDistance;
        public float            fogEndDistance = 10;

        [Space]
        public LightObjectSettings[] changingLights;

        [Space]
        public GameObject[] exclusiveObjects;
       
    }

    [System.Serializable]
    public class LightObjectSettings
    {
        public Light    light;
        public Color    color;
        public float    intensity;
        
        public LightObjectSettings ()
	    {
	    }

    }

    [System.Serializable]
    public class MaterialPreset
    {
       public Material      originalMaterial;
       public Material[]    levels;
    }

    /// <summary>
    /// Assigned in Awake, so the last GraphicsManager to awake is the one reached here.
    /// </summary>
    public static GraphicsManager       instance;

    public QualityPreset    currentQuality;

    public QualityPreset[]    qualityPresets;

    [Space]
    public LightPreset      currentLightPreset;

    public LightPreset[]    lightPresets;

    [Space]
    public MaterialPreset[] materialPresets;       


    void Awake()
    {
        instance = this;
    }

    public void SetQuality(int level)
    {
        // level indexes the presets array, not the Quality enum; the chosen preset's
        // materialsLevelIndex then selects the material tier.
        currentQuality = qualityPresets[level];

        // apply settings
        SetMaterials(currentQuality.materialsLevelIndex);
    }

    public void SetLight(int preset)
    {
        // The outgoing preset's objects are turned off first, so an object listed in both presets
        // ends up active.
        if (currentLightPreset.exclusiveObjects != null)
        { 
            for (int i = 0; i < currentLightPreset.exclusiveObjects.Length; i++)
            {
                currentLightPreset.exclusiveObjects[i].SetActive(false);
            }
        }

        currentLightPreset = lightPresets[preset];

        // Flat mode makes the single ambientLight colour apply uniformly.
        RenderSettings.ambientMode          = AmbientMode.Flat;

        RenderSettings.ambientLight         = currentLightPreset.ambientColor;
        RenderSettings.ambientIntensity     = currentLightPreset.ambientIntensity;

        RenderSettings.fog                  = currentLightPreset.fog;

        // When fog is off, the fog colour and distances keep their previous values.
        if (currentLightPreset.fog)
        {
            RenderSettings.fogColor         = currentLightPreset.fogColor;
            RenderSettings.fogStartDistance = currentLightPreset.fogStartDistance;
            RenderSettings.fogEndDistance   = currentLightPreset.fogEndDistance;
        }

        if (currentLightPreset.changingLights != null)
        {
            for (int i = 0; i < currentLightPreset.changingLights.Length; i++)
            {
                currentLightPreset.changingLights[i].light.color            = currentLightPreset.changingLights[i].color;
                currentLightPreset.changingLights[i].light.intensity        = currentLightPreset.changingLights[i].intensity;
            }
        }
        if (currentLightPreset.exclusiveObjects != null)
        {
            for (int i = 0; i < currentLightPreset.exclusiveObjects.Length; i++)
            {
                currentLightPreset.exclusiveObjects[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Kept between loop iterations, so a level material without _Color leaves the previous value
    /// in place for the next SetColor.
    /// </summary>
    Color col;
    public void SetMaterials(int _lvl)
    {
        for (int i = 0; i < materialPresets.Length; i++)
        {
            // This edits the original material itself, so every renderer sharing it updates; _lvl
            // must be a valid index into each preset's levels array.
            materialPresets[i].originalMaterial.shader      = materialPresets[i].levels[_lvl].shader;
            materialPresets[i].originalMaterial.mainTexture = materialPresets[i].levels[_lvl].mainTexture;

            if (materialPresets[i].levels[_lvl].HasProperty("_Color"))
            {
                col = materialPresets[i].levels[_lvl].GetColor("_Color");
            }

            if (materialPresets[i].originalMaterial.HasProperty("_Color"))
            {
                materialPresets[i].originalMaterial.SetColor("_Color", col);
            }
        }
    }



}
