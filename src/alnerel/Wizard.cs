/*
 * Declares a Wizard body type that adds nothing to AIBody.
 */
using UnityEngine;
using GameBasics;
using UniRx;

namespace alnerel
{
    public class Wizard : AIBody
    {

    }


}
