/*
 * Animated integer display that moves a float value toward a target at a constant rate, so each
 * change takes about duration seconds. It writes the rounded value through format every frame and
 * fires onChanged on arrival.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class NumberChangedEvent:UnityEngine.Events.UnityEvent { }

public class NumberText : MonoBehaviour
{

    public string format = "{0}";
    public float duration = 1f;

    public string text {
        get { return _text.text; }
        set { _text.text = value; }
    }

    public int number {
        get { return Mathf.RoundToInt(_number); }
        set { _number = value; }
    }

    public int target {
        get { return _target; }
        set {
            _target = value;
            // The rate is fixed when the target is set: going from 0 to 50 with duration 1 gives
            // 50 per second.
            delta = (_target - number) / duration;
        }
    }

    private float _number;
    private int _target;

    public NumberChangedEvent onChanged;

    private Text _text;
    private float delta;

    void Awake()
    {
        _text = GetComponent<Text>();

        Reset();
    }

    void Update()
    {
        // Compares the raw float with the target, so movement stops only after the snap below sets
        // it exactly.
        if (_number != target){
            _number += delta * Time.deltaTime;

            // Snaps when a step overshoots, e.g. 49.6 plus 0.8 gives 50.4, which is set to 50, and
            // onChanged fires once.
            if(delta > 0 && _number >= target){
                number = target;

                if(onChanged != null){
                    onChanged.Invoke();
                }
            }
            else if(delta < 0 && _number <= target){
                number = target;

                if(onChanged != null){
                    onChanged.Invoke();
                }
            }
        }

        text = string.Format(format, number);
    }

    public void Reset(int v = 0){
        // Number is assigned first, so delta works out to zero and nothing animates.
        target = number = v;
    }

    public void Tween(int to){
        // When the value is already there, onChanged fires at once, because Update would never
        // reach its arrival branch.
        if(number == to){
            if(onChanged != null){
                onChanged.Invoke();
            }
        }else{
            target = to;
        }
    }

    public void Tween(int from, int to){
        Reset(from);
        Tween(to);
    }
}
