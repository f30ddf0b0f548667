/*
 * Runs in edit mode as well as play mode and calls the virtual Init once, from Awake or Start
 * depending on initOnAwake. Update keeps retrying Init until inited is true.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditModeBase : MonoBehaviour 
{
	public bool inited= false;
	public bool initOnAwake= false;

    public virtual void Awake ()
    {
		if(initOnAwake)
	    	Init();
	}

	public virtual void Start()
	{
		if(!initOnAwake)
	    	Init();
	}



    // Update is called once per frame
    public virtual void Update ()
    {
	    // An override of Init that never sets inited, for example by not calling base.Init, is
	    // called again every frame.
	    if (!inited)
	    	Init();
	}

	public virtual void Init()
	{
		inited= true;
	}

	public virtual  void ExclusiveInit()
	{
		
	}


}
