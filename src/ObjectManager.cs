/*
 * Builds one pool per kind of level piece: gates, throughs, transform sets, doors, jump sets,
 * speed-up sets, channels and single buildings. Init gives each SimplePool a factory that clones a
 * prefab held by ResourceManager and a destroyer that removes the clone's GameObject. Init must
 * run before any pool is used, and ResourceManager.Instance must already hold the prefabs by the
 * time a pool calls a factory.
 */
using UnityEngine;

public class ObjectManager : MonoSingleton<ObjectManager>
{
    /// <summary>
    /// Every pool field stays null until Init runs, and each call to Init replaces all of them with
    /// new pools.
    /// </summary>
    public SimplePool<Gate> gatePool;
    public SimplePool<GameObject> throughPool;
    public SimplePool<TransformSet> transformSetPool;
    public SimplePool<Door> doorPool;
    public SimplePool<JumpSet> jumpSetPool;
    public SimplePool<SpeedUpSet> speedUpSetPool;
    public SimplePool<GameObject> channelPool;
    public SimplePool<GameObject> singleBuildingPool;


    public void Init()
    {
        
        gatePool = new SimplePool<Gate>();
        // Each Reset call passes the factory, the destroyer and a per-pool number. The number
        // ranges from 5 for jump sets and channels to 600 for single buildings, and SimplePool
        // decides what it means.
        gatePool.Reset(createGate, destroyGate,200);
        

        throughPool = new SimplePool<GameObject>();
        throughPool.Reset(createThrough, destroyThrough,100);

        transformSetPool = new SimplePool<TransformSet>();
        transformSetPool.Reset(createTransformSet, destroyTransformSet,100);

        doorPool = new SimplePool<Door>();
        doorPool.Reset(createDoor, destroyDoor,20);

        jumpSetPool = new SimplePool<JumpSet>();
        jumpSetPool.Reset(createJumpSet, destroyJumpSet,5);

        speedUpSetPool = new SimplePool<SpeedUpSet>();
        speedUpSetPool.Reset(createSpeedUpSet, destroySpeedUpSet, 200);

        channelPool = new SimplePool<GameObject>();
        channelPool.Reset(createChannel, destroyChannel, 5);

        singleBuildingPool = new SimplePool<GameObject>();
        singleBuildingPool.Reset(createSingleBuilding, destroySingleBuilding, 600);
    }

    //关口
    Gate createGate(object data)
    {
        // The data argument is ignored by this factory and every other one here, so every gate is
        // a plain clone of the same prefab.
        GameObject go = Instantiate(ResourceManager.Instance.gate) as GameObject;
        // GetComponent returns null if the prefab carries no Gate, and the pool would then hold
        // null.
        return go.GetComponent<Gate>();
    }

    void destroyGate(Gate gate)
    {
        // This destroys the whole GameObject rather than only the component, and Unity carries out
        // the destruction at the end of the frame.
        Destroy(gate.gameObject);
        gate = null;
    }

    //通道
    GameObject createThrough(object data)
    {
        // Throughs, channels and single buildings are pooled as bare GameObjects, so no component
        // lookup is needed.
        return Instantiate(ResourceManager.Instance.through) as GameObject;
    }

    void destroyThrough(GameObject through)
    {
        Destroy(through);
    }

    TransformSet createTransformSet(object data)
    {
        GameObject go = Instantiate(ResourceManager.Instance.transform_set) as GameObject;
        return go.GetComponent<TransformSet>();
    }

    void destroyTransformSet(TransformSet transformSet)
    {
        Destroy(transformSet.gameObject);
        transformSet = null;
    }

    Door createDoor(object data)
    {
        GameObject go = Instantiate(ResourceManager.Instance.door) as GameObject;
        return go.GetComponent<Door>();
    }

    void destroyDoor(Door door)
    {
        Destroy(door.gameObject);
        door = null;
    }

    JumpSet createJumpSet(object data)
    {
        GameObject go = Instantiate(ResourceManager.Instance.jump_set) as GameObject;
        return go.GetComponent<JumpSet>();
    }

    void destroyJumpSet(JumpSet jumpSet)
    {
        Destroy(jumpSet.gameObject);
        jumpSet = null;
    }

    SpeedUpSet createSpeedUpSet(object data)
    {
        GameObject go = Instantiate(ResourceManager.Instance.speed_up_set) as GameObject;
        return go.GetComponent<SpeedUpSet>();
    }

    void destroySpeedUpSet(SpeedUpSet speedUpSet)
    {
        Destroy(speedUpSet.gameObject);
        speedUpSet = null;
    }

    GameObject createChannel(object data)
    {
        return Instantiate(ResourceManager.Instance.channel) as GameObject;
    }

    void destroyChannel(GameObject channel)
    {
        Destroy(channel);
    }


    GameObject createSingleBuilding(object data)
    {
        return Instantiate(ResourceManager.Instance.single_building) as GameObject;
    }

    void destroySingleBuilding(GameObject building)
    {
        Destroy(building);
    }




}
