// Pool of components: Get takes an idle item out (or makes one from the prefab), Return puts it back idle.
using System.Collections.Generic;
using UnityEngine;

public class ComponentPool<T> where T : Component
{
    private readonly T prefab;
    private readonly Transform parent;
    private readonly Stack<T> idle = new Stack<T>();

    public ComponentPool(T prefab, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    public T Get()
    {
        T item = idle.Count > 0 ? idle.Pop() : Object.Instantiate(prefab, parent);
        item.gameObject.SetActive(true);
        return item;
    }

    public void Return(T item)
    {
        if (idle.Contains(item))
        {
            return;
        }
        item.gameObject.SetActive(false);
        idle.Push(item);
    }
}
