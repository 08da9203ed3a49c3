/*
 * Swaps the enemy sprite among normal, weak and down by the life ratio, with hysteresis so small
 * swings don't flicker: normal turns weak at 0.5 or less, weak turns down below 0.1 or back to
 * normal above 0.9, and down returns to weak above 0.5.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class EnemyMitameScript : MonoBehaviour {

    SpriteRenderer _sr;
    EnemyScript _linkEscript;
    float _lastRatio;
    int _state;

    public Sprite _normal;
    public Sprite _weak;
    public Sprite _down;

    // Use this for initialization
    void Start() {
        _sr = GetComponent<SpriteRenderer>();
        _linkEscript = transform.parent.GetComponent<EnemyScript>();
        _state = 0;
    }



    // Update is called once per frame
    void Update() {
        float nowRatio = _linkEscript.getLifeRatio();
        // Nothing happens unless the ratio changed, and each change moves at most one state.
        if(_lastRatio==nowRatio) {
            return;
        }
        _lastRatio = nowRatio;

        if(_state == 0 && nowRatio<=0.5f ) {
            _state = 1;
            _sr.sprite = _weak;
            return;
        }
        if (_state == 1) {
            if (nowRatio < 0.1f) {
                _state = 2;
                _sr.sprite = _down;
                return;
            }
            if (0.9f < nowRatio) {
                _state = 0;
                _sr.sprite = _normal;
                return;
            }
        }
        if (_state == 2 && 0.5f < nowRatio) {
            _state = 1;
            _sr.sprite = _weak;
            return;
        }
    }
}
