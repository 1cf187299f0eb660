/*
 * Base component that turns Unity callbacks into overridable hooks. OnInit runs on Awake and
 * OnStart runs once in Start. OnEnter runs on every enable, but the first enable is deferred to
 * Start, and OnExit runs on every disable.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    public bool autoRefresh;

    private bool mStarted;

    protected virtual void Awake()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void Start()
    {
        mStarted = true;
        OnStart();
        OnEnable();
    }

    protected virtual void OnEnable()
    {
        if (!mStarted) return;

        OnEnter();

        // With autoRefresh set, each entry also redraws through Refresh.
        if (autoRefresh)
            Refresh();
    }

    protected virtual void OnEnter()
    {
    }

    protected virtual void OnDisable()
    {
        OnExit();
    }

    protected virtual void OnExit()
    {
    }

    public virtual void Refresh()
    {
    }

    public void Close()
    {
        PanelManager.Close(name);
    }
}
