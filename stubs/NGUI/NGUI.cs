// Stand-in for NGUI (outside code, not served here): the widgets, helpers and the tweener the
// client calls. UITweener really advances its factor each frame and samples it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width;

    public int height;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;

    public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIAtlas : MonoBehaviour
{
}

public class EventDelegate
{
}

public static class NGUITools
{
    public static void RemoveComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component != null)
        {
            Object.DestroyImmediate(component);
        }
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    public static void SetActive(Component component, bool state)
    {
        component.gameObject.SetActive(state);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    public float tweenFactor;

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.tweenFactor = 0f;
        comp.enabled = true;
        return comp;
    }

    private void Update()
    {
        tweenFactor = duration > 0f ? System.Math.Min(1f, tweenFactor + Time.deltaTime / duration) : 1f;
        Sample(tweenFactor, tweenFactor >= 1f);
        if (tweenFactor >= 1f)
        {
            enabled = false;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
