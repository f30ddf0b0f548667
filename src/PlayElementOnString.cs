/*
 * Calls Play on the element whenever the string event str is raised, listening only while enabled;
 * with no element assigned, Awake uses one on this object.
 */
using UnityEngine;

public class PlayElementOnString : MonoBehaviour
{
    public Element element;
    public string str;

	void Awake()
    {
	    if(element == null)
        {
            element = GetComponent<Element>();
        }
	}

    void OnEnable()
    {
        StringEvents.instance.AddListener(str, OnString);
    }

    void OnDisable()
    {
        StringEvents.instance.RemoveListener(str, OnString);
    }

    void OnString(object args)
    {
        element.Play();
    }
}
