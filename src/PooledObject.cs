/*
 * Marker added to pooled instances, recording which SimpleObjectPool created them.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour {

    public SimpleObjectPool pool;
}
