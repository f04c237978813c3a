// Stand-in for the NGUI widgets the scripts use (UILabel, UISlider, UIPopupList, UICheckbox,
// UICamera, TweenAlpha): each keeps the value the scripts set and read. Nothing is drawn; the
// host's `send` and `set` play the part of a user's clicks (sliders, popups and checkboxes send
// their own messages, as NGUI's do).
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    float value = 1f;
    // As NGUI does, functionName(value) goes to eventReceiver on a change and once at Start.
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public float sliderValue
    {
        get { return value; }
        set { float old = this.value; this.value = Mathf.Clamp01(value); if (old != this.value) Notify(); }
    }
    void Start() { Notify(); }
    void Notify() { Notify(eventReceiver, functionName, value); }
    // Health bars are sent SetValueF(fraction).
    public void SetValueF(float fraction) { sliderValue = fraction; }

    internal static void Notify(GameObject receiver, string function, object value)
    {
        if (receiver != null && !string.IsNullOrEmpty(function))
            receiver.SendMessage(function, value, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    string picked;
    // As NGUI does, functionName(selection) goes to eventReceiver whenever the selection changes.
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    public string selection
    {
        get { return picked; }
        set { if (picked == value) return; picked = value; UISlider.Notify(eventReceiver, functionName, value); }
    }
}

public class UICheckbox : MonoBehaviour
{
    bool state = true;
    // As NGUI does, functionName(isChecked) goes to eventReceiver when it changes after Start.
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public bool isChecked
    {
        get { return state; }
        set { if (state == value) return; state = value; if (started) UISlider.Notify(eventReceiver, functionName, value); }
    }
}

public class UICamera : MonoBehaviour
{
    public bool useMouse = true, useController = true;
}

// Fades the object's alpha (its renderer's material, else its own value) over real time.
public class TweenAlpha : MonoBehaviour
{
    float ownAlpha = 1f, from, to, duration, elapsed;
    bool running;

    public float alpha
    {
        get { return renderer != null ? renderer.material.color.a : ownAlpha; }
        set
        {
            if (renderer == null) { ownAlpha = value; return; }
            var c = renderer.material.color; c.a = value; renderer.material.color = c;
        }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.alpha;
        tween.to = alpha;
        tween.duration = duration;
        tween.elapsed = 0;
        tween.running = true;
        tween.enabled = true;
        if (duration <= 0) tween.Sample(1f);
        return tween;
    }

    void Update()
    {
        if (!running) return;
        elapsed += Time.FrameLength;
        Sample(duration > 0 ? elapsed / duration : 1f);
    }

    void Sample(float factor)
    {
        alpha = Mathf.Lerp(from, to, factor);
        if (factor >= 1f) running = false;
    }
}
