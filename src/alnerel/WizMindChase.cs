/*
 * An AI mind whose sense response handler does nothing at all.
 */
using GameBasics;
using UniRx;
using UnityEngine;

namespace alnerel
{
    public class WizMindChase : AIMind
    {
        public override void AnalyzeSenseResponse(AISense.SenseResponse response)
        {


        }
    }
}
