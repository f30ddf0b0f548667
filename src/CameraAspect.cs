#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Reflection;
using System;

public class CameraAspect : MonoBehaviour
{

   


    private Camera myCam;

    public float aspectRatio = 1.33f;

    void Start()
    {
        myCam = GetComponent<Camera>();
        
        myCam.aspect = aspectRatio;
    }

    public void SetAspect(float aspectRatio)
    {
        this.aspectRatio = aspectRatio;
        myCam = GetComponent<Camera>();
        myCam.aspect = aspectRatio;
    }

    public static Vector2 GetMainGameViewSize() {
        Type T = Type.GetType("UnityEditor.GameView,UnityEditor");
        MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
        return (Vector2)Res;
    }

    void Update()
    {

    }

}
