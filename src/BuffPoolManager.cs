/*
 * Keeps despawned Buff objects on a stack and hands them back from Spawn, creating a new Buff only
 * when the stack is empty.
 */
using System.Collections.Generic;

public class BuffPoolManager : Singleton<BuffPoolManager>
{
    private Stack<Buff> mInstances = new Stack<Buff>();

    public Buff Spawn()
    {
        if (mInstances.Count > 0)
        {
            return mInstances.Pop();
        }
        return new Buff();
    }

    public void Despawn(Buff buff)
    {
        mInstances.Push(buff);
    }

    public void Clear()
    {
        mInstances.Clear();
    }

}
