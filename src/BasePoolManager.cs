/*
 * Pool-manager base over BaseSinglton, exposing its own transform as PoolManagerTran.
 */
using UnityEngine;

public class BasePoolManager<T>:BaseSinglton<T>,IPoolManager where T:BasePoolManager<T>
{
    public Transform PoolManagerTran => transform;
}
