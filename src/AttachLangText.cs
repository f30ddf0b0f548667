/*
 * Runs in edit mode too: ticking the flag adds a LangTextUI to every scene Text that lacks one on
 * the next Update, then clears it.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class AttachLangText : MonoBehaviour {

	public bool attachLangTextUpdaterToScene;
	
	public void Update()
	{
		if(attachLangTextUpdaterToScene)
		{
			Text[] texts = FindObjectsOfType<Text>();
			foreach(Text t in texts)
			{
				LangTextUI ltui = t.GetComponent<LangTextUI>();
				if(ltui == null)
				{
					ltui = t.gameObject.AddComponent<LangTextUI>();
				}
			}
			
			attachLangTextUpdaterToScene = false;
			
		}
	}
	
}
