/*
 * Forwards each trigger-enter collision on this object to the onTrigger callback, passing itself
 * and the other collider.
 */
using System;
using UnityEngine;

namespace Valmevia
{
public class ATrigger : MonoBehaviour
{
    public uint ID { get; set; }
    public Action<ATrigger,Collider> onTrigger;
    public TriggerType triggerType;

    public void OnTriggerEnter(Collider other)
    {
        if(onTrigger!=null)
        {
            onTrigger(this, other);
        }
    }
}
}
