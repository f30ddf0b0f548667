/*
 * Applies the fill and outline colours once at Start to the required OverrideTextBoxColor, which
 * Awake fetches beforehand.
 */
using UnityEngine;

[RequireComponent(typeof(OverrideTextBoxColor))]
public class SimpleColorSwitch : MonoBehaviour
{
    private OverrideTextBoxColor textColor;
    public bool hasOutline = true;

    public Color outlineColorOverride = new Color(1, 1, 1, 1);
    public Color internalColorOverride = new Color(1, 1, 1, 1);

    void Awake()
    {
        textColor = GetComponent<OverrideTextBoxColor>();
    }


    void Start()
    {
        textColor.SetColor(internalColorOverride, outlineColorOverride);
    }

}
