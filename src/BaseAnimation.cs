/*
 * Abstract animation that is also a Subject; subclasses supply their own Play and Stop.
 */
using UnityEngine;

public abstract class BaseAnimation : Subject
{
    protected BaseAnimation()
    {
    }

    public abstract void Play();
    public abstract void Stop();
}
