using UnityEngine;

public abstract class Item : MonoBehaviour, IStateful<WorldObjectState>
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public abstract void setState(WorldObjectState state);
    public abstract WorldObjectState getState();
    public abstract bool canAccept(WorldObjectState state);
}
