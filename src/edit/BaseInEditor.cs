/*
 * Runs Initialize in Awake when initOnAwake is set, else in Start, and from Update, in the editor
 * too, whenever inited is still false; overrides must set inited or Initialize reruns each frame.
 */
using UnityEngine;
using Invert.Data;

namespace edit
{
	[ExecuteInEditMode]
	public class BaseInEditor : MonoBehaviour
	{
		public bool initOnAwake;
		public bool inited;
		
		public virtual void Awake()
		{
			if(initOnAwake)
			{
				Initialize();
			}
		}
		
		public virtual void Start()
		{
			if(!initOnAwake)
			{
				Initialize();
			}
		}
		
		public virtual void Update()
		{
			if(!inited)
			{
				Initialize();
			}
		}
		
		public virtual void Initialize()
		{
			inited = true;
		}
		
	}

}
