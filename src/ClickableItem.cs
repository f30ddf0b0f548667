using UnityEngine;
using UniRx;

public class ClickableItem : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void ClickedOn()
    {

    }
}
