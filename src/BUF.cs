/*
 * A component that only holds a sprite array set in the Inspector.
 */
using UnityEngine;

public class BUF : MonoBehaviour {
    public Sprite[] _cache;
}
