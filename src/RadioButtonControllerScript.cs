/*
 * Acts as a radio group: toggle enables only the chosen button and stores its object name in a
 * static field. A later instance in the same run starts on that button again. Start finds it with
 * GameObject.Find and falls back to defaultTarget when no name is stored or no object has it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioButtonControllerScript : MonoBehaviour
{
    private static string preEnableTargetGameObjectName;

    public ToggleCanvasEnabledButtonScript defaultTarget;
    public List<ToggleCanvasEnabledButtonScript> buttons;

    void Start()
    {
        if (!string.IsNullOrEmpty(preEnableTargetGameObjectName))
        {
            GameObject enableTargetGameObject = GameObject.Find(preEnableTargetGameObjectName);
            if (enableTargetGameObject)
            {
                ToggleCanvasEnabledButtonScript enableTarget = enableTargetGameObject.GetComponent<ToggleCanvasEnabledButtonScript>();
                toggle(enableTarget);
            }
            else
            {
                toggle(defaultTarget);
            }
        }
        else
        {
            toggle(defaultTarget);
        }
    }

    public void toggle(ToggleCanvasEnabledButtonScript enableTarget)
    {
        foreach (ToggleCanvasEnabledButtonScript button in buttons)
        {
            // A target that is not in buttons leaves every button disabled, but its name is still
            // stored.
            button.Enable = button.Equals(enableTarget);
        }
        preEnableTargetGameObjectName = enableTarget.gameObject.name;
    }
}
