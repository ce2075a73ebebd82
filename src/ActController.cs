/*
 * Holds one act's reward, colour palettes and child levels. Initialize builds a six-shade palette
 * from the first colour, then registers and initializes each child LevelController; after that,
 * levels are switched on by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActController : MonoBehaviour {

    public string Name;
    public int Reward;
    public CustimizationSet Set = new CustimizationSet();

    public List<LevelController> myLevels = new List<LevelController>();

    public List<Color> ColorBodyPalette = new List<Color>();
    public List<Color> ColorHeadPalette = new List<Color>();

    public Color[] Palatte = new Color[6];

    public void Initialize()
    {
        float h = 0.0f; float s = 0.0f; float value = 0.0f;
        Color.RGBToHSV(Palatte[0], out h, out s, out value);

        // Each later shade keeps the hue of Palatte[0], raises saturation by 0.07 and lowers value
        // by 0.125 per step, so entry 5 ends at saturation 0.35 and value 0.375.
        Palatte[1] = Color.HSVToRGB(h, 0.07f, 0.875f);
        Palatte[2] = Color.HSVToRGB(h, 0.14f, 0.75f);
        Palatte[3] = Color.HSVToRGB(h, 0.21f, 0.625f);
        Palatte[4] = Color.HSVToRGB(h, 0.28f, 0.5f);
        Palatte[5] = Color.HSVToRGB(h, 0.35f, 0.375f);

        int i = 0;
        foreach(Transform tr in transform)
        {
            LevelController level;
            level = tr.GetComponent<LevelController>();
            if(level)
            {
                // i grows only for children that carry a LevelController, so myLevels follows
                // child order.
                myLevels.Insert(i, level);
                level.Initialize();
                i++;
            }
        }
    }

    public void DeactivateAllLevels()
    {
        for(int i = 0; i < myLevels.Count; i++)
        {
            myLevels[i].gameObject.SetActive(false);
        }
    }

    public void ActivateLevel(int index)
    {
        DeactivateAllLevels();
        myLevels[index].gameObject.SetActive(true);
        myLevels[index].ActivateLevel();
    }

    /// <summary>
    /// Unlike ActivateLevel, this neither hides the other levels nor activates the level's object.
    /// </summary>
    public void StartLevel(int index)
    {
        myLevels[index].ActivateLevel();
    }
}
